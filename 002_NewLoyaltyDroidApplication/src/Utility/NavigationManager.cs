/*
 * Static navigation helpers, each of which acts on the foreground activity that
 * CrossCurrentActivity returns, so they must run while an activity is current. Most of them start
 * the target screen, set a transition animation, and then finish the current screen. The
 * home-prospect helpers leave the current screen open. The dial, maps and market helpers check
 * first that something can handle the intent, or catch the failure when nothing can.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using NewLoyalty.Droid.Application.ClassService;
using NewLoyalty.Droid.Application.Home;
using NewLoyalty.Droid.Application.HomeProspect;
using NewLoyalty.Droid.Application.Login;
using NewLoyalty.Droid.Application.Snodo;
using NewLoyalty.Droid.Application.UID.RecuperaUsername;
using NewLoyalty.Helper;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using Uri = Android.Net.Uri;

namespace NewLoyalty.Droid.Application.Utility
{
    public class NavigationManager
    {
        /// <summary>
        /// Tries the market: scheme first and falls back to the web store page for this app's
        /// package when no app handles it.
        /// </summary>
        public static void GoToStore()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var packageName = activity.PackageName;
            try
            {
                activity.StartActivity(new Intent(Intent.ActionView, Uri.Parse($"market://details?id={packageName}")));
            }
            catch (ActivityNotFoundException ex)
            {
                Logger.Log(ex);
                activity.StartActivity(new Intent(Intent.ActionView, Uri.Parse($"https://play.google.com/store/apps/details?id={packageName}")));
            }
        }

        public static void NavigateAfterLogout()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            // ClearTop removes any activities above an existing SnodoActivity in the task instead
            // of stacking a new screen on top of them.
            var intent = new Intent(activity, typeof(SnodoActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            activity.StartActivity(intent);
            activity.Finish();
            // In this method the transition is set after Finish, while GoToSnodo sets it before.
            activity.OverridePendingTransition(Resource.Animation.enter_left, Resource.Animation.exit_left);
        }

        public static void GoToSnodo()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var intent = new Intent(activity, typeof(SnodoActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            activity.StartActivity(intent);
            activity.OverridePendingTransition(Resource.Animation.enter_rigth, Resource.Animation.enter_left);
            activity.Finish();
        }

        public static void GoToRecoveryPassword()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var navigationService = new NavigationManagerService();
            // The password-recovery intent is built by NavigationManagerService rather than here.
            var intent = navigationService.GetUIDPasswordRecoveryIntent(activity);
            intent.PutExtra("KEY_LINK_PSW", "http://www.PWD.com"); 
            activity.StartActivity(intent);
            activity.OverridePendingTransition(Resource.Animation.enter_right_fade, Resource.Animation.enter_left);
            activity.Finish();
        }


        public static void GoToRecoveryUsername(AndroidX.AppCompat.App.AppCompatActivity context = null)
        {
            var recoveryUsernameDisservice = Functionality.DisserviceRecoveryObj("recuperaUsernameAndroid");
            // When the "recuperaUsernameAndroid" service entry is marked closed, the recovery
            // screen is not opened. Instead, the optional caller screen is finished and an info
            // alert with the entry's title and body is shown.
            if (recoveryUsernameDisservice != null && recoveryUsernameDisservice.isClosed == true)
            {
                
                if(context != null)
                {
                    context.Finish();
                    context.OverridePendingTransition(Resource.Animation.enter_left, Resource.Animation.exit_left);
                }
           
                // new Handler() with no arguments binds to the calling thread's looper, so this
                // method must be called from a thread that has one, usually the UI thread. The
                // alert then appears 500 ms later.
                var handler = new Android.OS.Handler();
                Action runnable = () =>
                {
                    Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(new ErrorModel(recoveryUsernameDisservice.titleMessage,recoveryUsernameDisservice.bodyMessage,"ok", "", "",CodServiceError.INFO));
                };
                handler.PostDelayed(runnable, 500);

                return;
            }

            // In the normal case, opens the username recovery screen and finishes the current one.
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var intent = new Intent(activity, typeof(UIDUsernameCFActivity));
            intent.PutExtra("KEY_LINK_USN", "http://www.USN.com");
            activity.StartActivity(intent);
            activity.OverridePendingTransition(Resource.Animation.enter_right_fade, Resource.Animation.enter_left);
            activity.Finish();
        }

        public static void GoToLogin()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var intent = new Intent(activity, typeof(LoginActivity));
            // SetFlags replaces all flags with ClearTop; on a new intent this has the same effect
            // as the AddFlags calls used elsewhere.
            intent.SetFlags(ActivityFlags.ClearTop);
            activity.StartActivity(intent);
            activity.OverridePendingTransition(Resource.Animation.enter_left_fade, Resource.Animation.enter_left);
            activity.Finish();
        }

        public static void CloseApp()
        {
            // FinishAffinity finishes the current activity and those below it in the task that
            // share its affinity.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.FinishAffinity();
        }

        public static void DispositivaClose()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var navigationService = new NavigationManagerService();
            // CheckAbortProcess runs on the current screen before that screen is finished.
            navigationService.CheckAbortProcess(activity);
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Finish();
        }

        public static void GoToHomeProspect(bool prov)
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var intent = new Intent(activity, typeof(HomeProspectActivity));
            // When prov is true, the extra "provenience_merge" = "type_merge" is added. Unlike
            // most helpers, this one does not finish the current screen.
            if (prov)
            {
                intent.PutExtra("provenience_merge", "type_merge");
            }
            intent.AddFlags(ActivityFlags.ClearTop);
            activity.StartActivity(intent);
            activity.OverridePendingTransition(Resource.Animation.enter_rigth, Resource.Animation.enter_left);
        }


        /// <summary>
        /// Same as GoToHomeProspect(false).
        /// </summary>
        public static void GoToHomeProspectMerge()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var intent = new Intent(activity, typeof(HomeProspectActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            activity.StartActivity(intent);
            activity.OverridePendingTransition(Resource.Animation.enter_rigth, Resource.Animation.enter_left);
        }

        public static void CallTelephoneNumber(string number)
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

            // Adds the tel: prefix, so "0612345678" becomes "tel:0612345678". ActionDial opens the
            // dialer with the number filled in and does not place the call.
            var uri = Android.Net.Uri.Parse("tel:" + number);
            var intent = new Intent(Intent.ActionDial, uri);
            // When no app can resolve the intent, nothing happens, which avoids an
            // ActivityNotFoundException.
            if (intent.ResolveActivity(activity.PackageManager) != null)
            {
                activity.StartActivity(intent);
            }
        }

        public static void GoToHomeLoyalty()
        {
            // Does nothing unless the foreground activity is a HomeActivity.
            if (Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity is HomeActivity home)
            {
                home.GoToTab(NewLoyalty.Home.Enums.Tabs.LOYALTY);
            }
        }

        public static void OpenDial(string number)
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

            // No prefix is added here, so the caller must pass a full URI such as
            // "tel:0612345678".
            var uri = Android.Net.Uri.Parse(number);
            var intent = new Intent(Intent.ActionDial, uri);
            if (intent.ResolveActivity(activity.PackageManager) != null)
            {
                activity.StartActivity(intent);
            }
        }

        public static void OpenMaps(string geo)
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var intent = new Intent(Intent.ActionView, Uri.Parse(geo));
            // Limited to the Google Maps package, so without that app ResolveActivity returns null
            // and no screen opens.
            intent.SetPackage("com.google.android.apps.maps");
            if (intent.ResolveActivity(activity.PackageManager) != null)
            {
                activity.StartActivity(intent);
            }
        }

        public static void OpenMarket(string market)
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            try
            {
                activity.StartActivity(new Intent(Intent.ActionView, Uri.Parse(market)));
            }
            catch (ActivityNotFoundException ex)
            {
                Logger.Log(ex);
                // The fallback opens the store page for this app's own package, not the one the
                // failed URI asked for.
                activity.StartActivity(new Intent(Intent.ActionView, Uri.Parse($"https://play.google.com/store/apps/details?id={activity.PackageName}")));
            }
        }

    }
}
