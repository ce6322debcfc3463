using Android.Content;
using NewLoyalty.Droid.Application.Dispositive;
using NewLoyalty.Droid.Application.UID.RecuperaUsername;

namespace NewLoyalty.Droid.Application.ClassService
{
    /// <summary>
    /// Helpers of NavigationManager for the recovery flow and the dispositive web component.
    /// </summary>
    public class NavigationManagerService
    {
        /// <summary>
        /// Password recovery starts on the same recovery screen as username recovery; the caller
        /// adds the KEY_LINK_PSW extra that tells the two apart.
        /// </summary>
        public Intent GetUIDPasswordRecoveryIntent(Android.App.Activity activity)
        {
            return new Intent(activity, typeof(UIDUsernameCFActivity));
        }

        /// <summary>
        /// The manager of the dispositive page on screen asks the page to abort its started process
        /// (with the process id); before the start the page is closed at once. Other activities are
        /// left alone.
        /// </summary>
        public void CheckAbortProcess(Android.App.Activity activity)
        {
            if (activity is SalesForceActivity salesForce)
            {
                salesForce.Manager.CheckAbortProcess();
            }
        }
    }
}
