using Android.App;
using Android.Content.PM;
using Android.OS;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Supporto.Fragments;

namespace NewLoyalty.Droid.Application.Supporto
{
    /// <summary>
    /// Support before log-in (entry screen, log-in form, the support button): hosts the support page in
    /// main_container_lo, where its FAQ and chat pages replace it; FAQ answers open in
    /// registrationfragment_placeholder.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SupportoLoginActivity : BaseActivity
    {
        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_supporto_login);
            if (savedInstanceState == null)
            {
                SupportFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.main_container_lo, SupportoFragment.CreateInstance(string.Empty))
                    .Commit();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            CheckFabPreLogin(GetType().FullName);
        }
    }
}
