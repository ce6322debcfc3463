/*
 * Runs a landing screen that offers account creation, sign-in, a help link, a web link and a
 * floating support button. SnodoPresenter supplies every text and handles each action, while the
 * public Go… methods and SetVersione form the view side it can call. Sign-in runs as an activity
 * started for a result, and OnActivityResult picks the next screen from that result.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Commons;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Home;
using NewLoyalty.Droid.Application.Login;
using NewLoyalty.Droid.Application.Supporto;
using NewLoyalty.Droid.Application.UID;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Login;
using NewLoyalty.Login.Interface;
using NewLoyalty.Utils.Core;
using Plugin.CurrentActivity;

namespace NewLoyalty.Droid.Application.Snodo
{
    [Activity(Theme = "@style/AppTheme",ScreenOrientation = ScreenOrientation.Portrait)]
    public class SnodoActivity : BaseActivity,View.IOnClickListener,ISnodoView
    {
        /// <summary>
        /// Extra key read from the login result. When it is true, the user goes to account creation
        /// instead of home.
        /// </summary>
        private static string KEY_THANK_YOU_SUB_UNDERLINE_CLICKED = "KEY_THANK_YOU_SUBUNDERLINE_CLICKED";
        private SnodoPresenter presenter;

        private TextView versionTv;
        private Button creaAccount;
        private Button accedi;
        private TextView haiAccountTv;
        private TextView nonSeiRegistratoTv;
        private TextView nonRiescoAdAccedere;
        private TextView pIvaTextView;

        private TextView accediWebTv;
        private Button buttonSupport;


        protected override bool SecureActivity => false;

        /// <summary>
        /// The presenter must exist before PopulateView, which reads its texts. The reloadFab extra
        /// is true when LoginActivityService.GoToSnodoActivity opened this screen, and false
        /// otherwise.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_snodo);
            presenter = new SnodoPresenter(this);
            InitUiRefs();
            ConfigUiRefs();
            PopulateView();
            CheckConflictFab(Intent.GetBooleanExtra("reloadFab",false));
        }
        /// <summary>
        /// Re-enables the support button. OnClick disables it on tap, which blocks repeated taps
        /// until this screen resumes.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
                buttonSupport.Enabled = true;
            presenter.OnViewReady();
            CheckFabPreLogin(GetType().FullName);
            CheckVoipIsRunning(true);
        }
        private void InitUiRefs()
        {
            versionTv = FindViewById<TextView>(Resource.Id.activity_snodo_versione_tv);
            creaAccount = FindViewById<Button>(Resource.Id.activity_snodo_creaAccountButton);
            accedi = FindViewById<Button>(Resource.Id.activity_snodo_accediButton);
            haiAccountTv = FindViewById<TextView>(Resource.Id.activity_snodo_haiAccount);
            nonSeiRegistratoTv = FindViewById<TextView>(Resource.Id.activity_snodo_nonSeiRegistrato);
            nonRiescoAdAccedere = FindViewById<TextView>(Resource.Id.activity_snodo_nonRiescoAdAccedere);
            pIvaTextView = FindViewById<TextView>(Resource.Id.activity_snodo_pIVA);
            accediWebTv = FindViewById<TextView>(Resource.Id.activity_snodo_accediWeb);

            buttonSupport = FindViewById<Button>(Resource.Id.activity_snodo_floatingLayout_supportButton);
        }
        /// <summary>
        /// The web link and the support button get their listeners in PopulateView instead.
        /// </summary>
        private void ConfigUiRefs()
        {
            creaAccount.SetOnClickListener(this);
            accedi.SetOnClickListener(this);
            nonRiescoAdAccedere.SetOnClickListener(this);
        }
        private void PopulateView()
        {
            creaAccount.Text = presenter.ButtonCreaAccount;
            accedi.Text = presenter.ButtonAccedi;
            nonSeiRegistratoTv.Text = presenter.labelUpEntra;
            haiAccountTv.Text = presenter.labelUpAccedi;
            nonRiescoAdAccedere.Text = presenter.FooterSupporto;
            nonRiescoAdAccedere.PaintFlags = PaintFlags.UnderlineText;
            pIvaTextView.Text = presenter.labelUnderAccedi;
            accediWebTv.Text = presenter.buttonUnderAccedi;
            accediWebTv.PaintFlags = PaintFlags.UnderlineText;
            accediWebTv.SetOnClickListener(this);

            buttonSupport.SetOnClickListener(this);
            buttonSupport.Enabled = true;

            // The sign-in button keeps the drawable set in its layout only when local
            // authentication is enabled. Otherwise all four compound drawables are cleared.
            if (!CheckLocalAuth())
                accedi.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
        }

        /// <summary>
        /// Reads the flag from the private biometricsAbilitato preferences. A missing key reads as
        /// false.
        /// </summary>
        public Boolean CheckLocalAuth()
        {
            var preferences = base.Application.BaseContext.GetSharedPreferences("biometricsAbilitato", FileCreationMode.Private);

            return preferences.GetBoolean("localauthattivato",false);
        }

        /// <summary>
        /// Routes taps by view id. Only the support case changes view state before delegating: it
        /// disables the button until OnResume.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.activity_snodo_creaAccountButton:
                    presenter.ActionCreaAccount();
                    break;
                case Resource.Id.activity_snodo_accediButton:
                    presenter.ActionAccedi();
                    break;
                case Resource.Id.activity_snodo_nonRiescoAdAccedere:
                    presenter.ActionNonRiescoAdAccedere();
                    break;
                case Resource.Id.activity_snodo_accediWeb:
                    OpenExternalLink(presenter.externalUrlWeb);
                    break;
                case Resource.Id.activity_snodo_floatingLayout_supportButton:
                    buttonSupport.Enabled = false;
                    presenter.ActionOpenSupport();
                    break;
            }
        }

         /// <summary>
         /// Started for a result under the base LOGIN_REQUEST code, so OnActivityResult can branch
         /// on the outcome.
         /// </summary>
         public void GoToLogin()
        {
            Intent intent = new Intent(this, typeof(LoginActivity));
            StartActivityForResult(intent, LOGIN_REQUEST);
            OverridePendingTransitionWithSlide(); 
        }

        public void GoToCreaAccount()
        {
            Intent intent = new Intent(this, typeof(UIDLandingActivity));
            StartActivity(intent);
            OverridePendingTransitionWithSlide();
        }

        

        public void SetVersione(string versionString)
        {
            versionTv.Text = versionString;

        }

        public void GoToSupport()
        {
            Intent intent = new Intent(this, typeof(SupportoLoginActivity));
            StartActivity(intent);
            OverridePendingTransitionWithSlide();
        }
        /// <summary>
        /// Finish removes this screen, so pressing back from home does not return here.
        /// </summary>
        public void GoToHome()
        {
            Intent intent = new Intent(this, typeof(HomeActivity));
            StartActivity(intent);
            OverridePendingTransitionWithSlide();
            Finish();
        }
        /// <summary>
        /// Only an Ok result for LOGIN_REQUEST navigates; any other result leaves this screen
        /// showing. Example: Ok with the extra set to true opens UIDLandingActivity and keeps this
        /// screen. Ok without it opens HomeActivity and finishes this one.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent resultIntent)
        {
            base.OnActivityResult(requestCode, resultCode, resultIntent);
            if (requestCode == LOGIN_REQUEST && resultCode.Equals(Result.Ok))
            {
                if (resultIntent.GetBooleanExtra(KEY_THANK_YOU_SUB_UNDERLINE_CLICKED, false))
                {
                    GoToCreaAccount();
                }
                else
                {
                    GoToHome();
                }       
            }
        }

        /// <summary>
        /// Clears the launcher badge, then cancels all notifications this app has shown, using the
        /// application context from CrossCurrentActivity.
        /// </summary>
        public void ResetIconBadge()
        {
            Tools.RemoveBadge(this);
            NotificationManager notificationManager = (NotificationManager)CrossCurrentActivity.Current.AppContext.GetSystemService(Context.NotificationService);
            notificationManager.CancelAll();
        }



    }
}
