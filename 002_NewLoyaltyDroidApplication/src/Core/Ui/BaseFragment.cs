using System;
using AndroidX.Fragment.App;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Droid.Application.Core.Ui
{
    /// <summary>
    /// Base of the app's fragments; request codes match BaseActivity's.
    /// </summary>
    public abstract class BaseFragment : Fragment
    {
        public const int CONFERMA_REQUEST = BaseActivity.CONFERMA_REQUEST;

        /// <summary>
        /// Makes the page the back helper of its activity: when the back stack changes and the page
        /// is on screen again, it is refreshed. The handler returned replaces the previous one on
        /// the next call.
        /// </summary>
        public static EventHandler RefreshOnBackStackChange(FragmentActivity activity, Fragment page, EventHandler previous)
        {
            var manager = activity?.SupportFragmentManager;
            if (manager == null)
            {
                return previous;
            }
            if (previous != null)
            {
                manager.BackStackChanged -= previous;
            }
            EventHandler handler = (sender, e) =>
            {
                if (page.IsVisible)
                {
                    ((IBackHelper)page).RefreshPage();
                }
            };
            manager.BackStackChanged += handler;
            return handler;
        }
    }
}
