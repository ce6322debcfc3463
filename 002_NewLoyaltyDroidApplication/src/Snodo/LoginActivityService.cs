/*
 * Wraps navigation out of the login flow. Methods that take an activity start the target screen
 * from it and do nothing when it is null. The two Get…Intent methods only build intents for the
 * caller to start, and GoToHomeProspect forwards its flag to NavigationManager.
 */
using System;
using Android.Content;
using AndroidX.AppCompat.App;
using NewLoyalty.Login.Model;

namespace NewLoyalty.Droid.Application.Snodo
{
    public class LoginActivityService
    {
        public LoginActivityService()
        {
        }

        /// <summary>
        /// ClearTop closes any activities above an existing SnodoActivity in the task instead of
        /// stacking a new one. The reloadFab extra is read in SnodoActivity.OnCreate and passed to
        /// CheckConflictFab.
        /// </summary>
        public void GoToSnodoActivity(AppCompatActivity activity)
        {
            if (activity != null)
            {
                Intent intent = new Intent(activity, typeof(SnodoActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.PutExtra("reloadFab",true);
                activity.StartActivity(intent);
            }
        }

        public void GoToHomeProspect(Boolean v)
        {
            Utility.NavigationManager.GoToHomeProspect(v);
        }

        /// <summary>
        /// Adds the provenience_login extra with value type_login, starts the screen, and then
        /// replaces the transition with a bottom slide-in.
        /// </summary>
        public void GoToAutenticazioneForte(AppCompatActivity activity)
        {
            if (activity != null)
            {
                Intent intent = new Intent(activity, typeof(Droid.Application.Login.StrongAuthenticationActivity));
                intent.PutExtra("provenience_login", "type_login");
                activity.StartActivity(intent);
                activity.OverridePendingTransition(Resource.Animation.SlideInBottom, Resource.Animation.SlideOutUp);
            }
        }

        public Intent GetUIDUsernameCFActivityIntent(Core.Ui.BaseActivity loginActivity)
        {
            return new Intent(loginActivity, typeof(UID.RecuperaUsername.UIDUsernameCFActivity));
        }

        public Intent GetStartFlowCompleteProfileActivityIntent(Core.Ui.BaseActivity loginActivity)
        {
            return new Intent(loginActivity, typeof(UID.RecuperaUsername.StartFlowCompleteProfileActivity));
        }
    }
}
