/*
 * Lets a super user name the customer to act for. The presenter supplies every label, receives
 * each change of the email and upn fields, decides when the button is enabled and, when the button
 * is tapped, chooses where to go. The activity only renders and forwards. Labels are set before
 * the text handlers are attached, and OnViewReady comes last, once every view exists.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Login;
using NewLoyalty.SuperUser;

namespace NewLoyalty.Droid.Application.Login
{
    /// <summary>
    /// Super-user screen, opened after a super user's log-in: the email or upn of the customer to act
    /// for, whose session the presenter asks for.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SuperUserActivity : BaseActivity, InterfaceSuperUser, View.IOnClickListener
    {
        private PresenterSuperUser presenter;
        private TextView titleTv;
        private EditText emailEt, upnEt;
        private Button accediBt;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_super_user);
            presenter = new PresenterSuperUser(this);
            titleTv = FindViewById<TextView>(Resource.Id.activity_super_user_title_tv);
            emailEt = FindViewById<EditText>(Resource.Id.activity_super_user_email_et);
            upnEt = FindViewById<EditText>(Resource.Id.activity_super_user_upn_et);
            accediBt = FindViewById<Button>(Resource.Id.activity_super_user_accedi_btn);
            titleTv.Text = presenter.Title;
            emailEt.Hint = presenter.labelEmail;
            upnEt.Hint = presenter.labelUpn;
            accediBt.Text = presenter.button;
            // Each change passes the field's whole text, so the presenter receives the latest full
            // value of each field.
            emailEt.TextChanged += (sender, e) => presenter.SetEmail(e.Text.ToString());
            upnEt.TextChanged += (sender, e) => presenter.SetUpn(e.Text.ToString());
            accediBt.SetOnClickListener(this);
            presenter.OnViewReady();
        }

        /// <summary>
        /// Only the accedi button registers this listener, so no id check is needed; the keyboard
        /// is closed before the presenter acts.
        /// </summary>
        public void OnClick(View v)
        {
            HideKeyboard();
            presenter.TapButton();
        }

        public void EnableButton(bool enable)
        {
            accediBt.Enabled = enable;
        }

        /// <summary>
        /// The customer's home, with the session the presenter stored; nothing to go back to.
        /// </summary>
        public void GoToHome()
        {
            GoToStatiLegacy(StatiLegacy.Home, true);
            Finish();
        }

        public void GoToProspect()
        {
            // Posted to the UI thread so the presenter may call it from any thread; the screen
            // finishes after the navigation has started.
            RunOnUiThread(() =>
            {
                NavigationManager.GoToHomeProspect(false);
                Finish();
            });
        }

        public void ClosePage()
        {
            // Finish is called without SetResult, so a caller waiting for a result gets Canceled.
            Finish();
        }
    }
}
