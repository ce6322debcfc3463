using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    public class ListOreFreeFragment : BaseFragment
    {
        public static ListOreFreeFragment CreateInstance(Card card)
        {
            return new ListOreFreeFragment();
        }
    }
}
