using AndroidX.Fragment.App;

namespace NewLoyalty.Droid.Application.Core.Ui
{
    /// <summary>
    /// Base of the app's fragments; request codes match BaseActivity's.
    /// </summary>
    public abstract class BaseFragment : Fragment
    {
        public const int CONFERMA_REQUEST = BaseActivity.CONFERMA_REQUEST;
    }
}
