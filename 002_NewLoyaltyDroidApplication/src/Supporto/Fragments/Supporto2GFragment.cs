using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.Supporto.Fragments
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    public class Supporto2GFragment : BaseFragment
    {
        public static Supporto2GFragment CreateInstance()
        {
            return new Supporto2GFragment();
        }
    }
}
