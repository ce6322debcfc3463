using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.Novita.Fragments
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    public class LandingPagaQrFragment : BaseFragment
    {
        public static LandingPagaQrFragment CreateInstance()
        {
            return new LandingPagaQrFragment();
        }
    }
}
