using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Home;
using NewLoyalty.Droid.Application.Login;
using NewLoyalty.Droid.Application.Snodo;
using NewLoyalty.Droid.Application.Tour;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Splash;

namespace NewLoyalty.Droid.Application
{
    /// <summary>
    /// First screen: checks the version and the app configuration, then routes to the tour, the
    /// entry screen or the silent login.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, MainLauncher = true)]
    public class SplashActivity : BaseActivity, ISplashView
    {
        private const string KEY_APP_VERSION = "app_version";

        private SplashPresenter presenter;

        protected override bool SecureActivity => false;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_splash);
            presenter = new SplashPresenter(this);
            await presenter.CallCheckVersion();
        }

        public void GoToTour() => Open(typeof(TourActivity));

        public void GoToSnodo() => Open(typeof(SnodoActivity));

        /// <summary>
        /// The stored token and username are already in the session: the login runs silently.
        /// </summary>
        public void GoToLogin()
        {
            var intent = new Intent(this, typeof(LoginActivity));
            intent.PutExtra(LoginActivity.KEY_SECONDO_ACCESSO, true);
            StartActivity(intent);
            Finish();
        }

        public void GoToHome() => Open(typeof(HomeActivity));

        public void GoToHomeProspect() => NavigationManager.GoToHomeProspect(false);

        /// <summary>
        /// 0 on the first start after installing, 1 on a normal start, 2 after an update; the
        /// version seen is kept for the next start.
        /// </summary>
        public int DetectFirstInstallationOrUpdate()
        {
            var settings = ServiceBoot.Instance.GetShareSettings;
            var previous = settings.GetString(KEY_APP_VERSION, false);
            var current = ServiceBoot.Instance.GetVersionManager.GetVersion();
            settings.Set(KEY_APP_VERSION, current, false);
            return string.IsNullOrEmpty(previous) ? 0 : previous == current ? 1 : 2;
        }

        private void Open(System.Type screen)
        {
            StartActivity(new Intent(this, screen));
            Finish();
        }
    }
}
