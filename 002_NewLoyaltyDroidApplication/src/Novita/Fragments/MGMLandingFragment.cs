using NewLoyalty.Novita.Promo;
using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.Novita.Fragments
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    public class MGMLandingFragment : BaseFragment
    {
        public static MGMLandingFragment CreateInstance(Promo promo)
        {
            return new MGMLandingFragment();
        }
    }
}
