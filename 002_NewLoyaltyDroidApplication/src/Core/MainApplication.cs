/*
 * Sets up the Android application process. On start it registers itself for activity lifecycle
 * events, configures networking and TLS support on older platforms, loads the analytics
 * configuration for the chosen environment, registers service factories with Bootstrap, runs a
 * superuser check and creates the notification channel. After that, the lifecycle callbacks keep
 * CrossCurrentActivity pointing at the current activity. When an activity other than
 * SplashActivity is created or resumed, they verify the app configuration through BasePresenter
 * and show an alert that closes the task if the check fails. Pause and resume also pause and
 * collect analytics lifecycle data.
 */
using System;
using System.IO;
using Android.App;
using Android.Gms.Security;
using Android.Graphics;
using Android.OS;
using Com.Adobe.Mobile;
using NewLoyalty.Droid.Application.Core.Network;
using NewLoyalty.Droid.Application.Utility.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Login;
using NewLoyalty.Helper;
using NewLoyalty.ServiceError.Interface;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;
using Plugin.CurrentActivity;
using Application = Android.App.Application;

namespace NewLoyalty.Droid.Application.Core
{
    [Android.App.Application]
    public class MainApplication : Android.App.Application,IActivityLifecycleCallbacks
    {
        /// <summary>
        /// Created in OnCreate before any activity exists, and read by the OnActivityCreated and
        /// OnActivityResumed callbacks, which depend on it being set.
        /// </summary>
        private BasePresenter basePresenter;

        public MainApplication(IntPtr handle, global::Android.Runtime.JniHandleOwnership ownerShip)
            : base(handle, ownerShip)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Registering before any activity starts means the first activity's callbacks are
            // delivered too.
            RegisterActivityLifecycleCallbacks(this);
            CrossCurrentActivity.Current.Init(this);
            ServicePointConfig.DefaultConnectionLimit();
            ServicePointConfig.SetUp();
            SetSupportTLSAndroidBeforeLollipop();
            // Defaults to COLL and switches to PROD only when the service pointer constant equals
            // Prod. The asset name therefore becomes ADBMobileConfigPROD.json or
            // ADBMobileConfigCOLL.json.
            var selectedEnvironment = "COLL";
            if (Constants.TYPE_SERVICE_POINTER.Equals(BasePointerService.Prod))
                    selectedEnvironment ="PROD";
            basePresenter = new BasePresenter();
	            var configFile = $"ADBMobileConfig{selectedEnvironment}.json";
            // If the asset is missing, the error is only logged and startup continues without the
            // overriding configuration stream.
            try
            {
                Config.OverrideConfigStream(Assets.Open(configFile));
            }
            catch (Exception e) when (e is IOException || e is Java.IO.IOException)
	            {
	                Logger.Log(e);
	                Logger.Log("ERROR -> ANALYTICS FILE CONFIG NOT FOUND (make sure the selectedEnvironment is equal to PROD or COLL");
	            }
            Config.SetContext(this);
            // Each Begin call receives a factory lambda rather than a ready instance.
            Bootstrap.BeginDevice(() => new DeviceManager());
            Bootstrap.BeginVersion(() => new VersionManager());
            Bootstrap.BeginAnalytics(() => new AnalyticsManager());
            Bootstrap.BeginShareSettings(()=>new PreferencesManager());
            Bootstrap.BeginStorage(()=>new StorageManager());
            Bootstrap.BeginErrorManager(()=>new ErrorManager());
            Bootstrap.BeginCrashLytics(()=>new CrashLytics());
            var test = new StartApplication();
            test.CheckSuperUser();
            CreateNotificationChanell();
        }

        private void SetSupportTLSAndroidBeforeLollipop()
        {
            /*
             * https://android-developers.googleblog.com/2016/04/protecting-against-ssl-and-tls.html
             */
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                // On devices below Lollipop this updates the security provider through Google Play
                // services so that newer TLS versions are available. At Lollipop and above nothing
                // is done.
                ProviderInstaller.InstallIfNeeded(ApplicationContext);
            }
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            // Reverses the registration made in OnCreate.
            UnregisterActivityLifecycleCallbacks(this);
        }



        #region applicationCallbacks

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            CrossCurrentActivity.Current.Activity = activity;
            // The splash screen is excluded from the configuration check. Result waits on the
            // presenter's task synchronously, so this callback blocks until the check finishes.
            if ((activity.Class.SimpleName != nameof(SplashActivity) && !basePresenter.CheckAppConfig().Result))
            {
                activity.RunOnUiThread(() =>
                {
                    // Confirming the alert calls FinishAffinity, which finishes this activity and
                    // the ones below it in the same task.
                    new ErrorManager().ShowAlert(ErrorModel.ErrorCheckAppConfigIntegrity(), (sender, e) =>
                    {
                        activity.FinishAffinity();
                    }, null, null);
                });
            }
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
            // Works with CollectLifecycleData in OnActivityResumed, so analytics lifecycle data is
            // collected only while an activity is in the foreground.
            Config.PauseCollectingLifecycleData();
        }

        public void OnActivityResumed(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
            // Repeats the creation-time check, so an activity that returns to the foreground is
            // validated again.
            if ((activity.Class.SimpleName != nameof(SplashActivity) && !basePresenter.CheckAppConfig().Result))
            {
                activity.RunOnUiThread(() =>
                {
                    new ErrorManager().ShowAlert(ErrorModel.ErrorCheckAppConfigIntegrity(), (sender, e) =>
                    {
                        activity.FinishAffinity();
                    }, null, null);
                });
            }

            // Runs after the check, whether or not the alert was scheduled.
            Config.CollectLifecycleData(activity);
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
            // Set on create, start and resume, so the reference follows whichever activity most
            // recently reached one of those states.
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStopped(Activity activity)
        {
        }
        #endregion


        /// <summary>
        /// Create the notificatio
        /// Channel
        /// HIGH: Makes a sound and appears as a heads-up notification.
        /// DEFAULT: Makes no sound and doesn't appear as a heads-up notification.
        /// LOW: Appears in the drawer, but makes no sound and doesn't appear as a heads-up notification.
        /// MIN: Does not appear in the status bar, does not make a sound, and is less important than a LOW notification.
        /// </summary>
        private void CreateNotificationChanell()
        {
            // Notification channels exist only from API 26 (O). Older versions skip creating both
            // the group and the channel.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                #region notification1

                NotificationImportance importance = NotificationImportance.Default;
                var notificationChanell = new global::Android.App.NotificationChannel("evvanix_channel_01", "Notifiche", importance)
                {
                    Description = "Notifiche gestionali e commerciali",
                    Group = "evvanix_group_01",
                    LightColor = (int)Color.Magenta
                };
                notificationChanell.EnableLights(true);
                notificationChanell.SetShowBadge(true);
                notificationChanell.LightColor = (int)Color.Magenta;

                var notificationManager = (NotificationManager)GetSystemService(NotificationService);
                // The group comes first because the channel's Group id must match
                // "evvanix_group_01".
                CreateNotificationChannelGroup(notificationManager);
             
                notificationManager.CreateNotificationChannel(notificationChanell);
            }
            #endregion
        }

        private void CreateNotificationChannelGroup(NotificationManager notificationManager)
        {
            var notiEvvanixChannelGroup =
                new NotificationChannelGroup(
                    "evvanix_group_01", "Notifiche Evvanix Energia");
            // Android updates an existing group with the same id instead of adding a second one,
            // so this can run on every launch.
            notificationManager.CreateNotificationChannelGroup(notiEvvanixChannelGroup);
        }
    }
}
