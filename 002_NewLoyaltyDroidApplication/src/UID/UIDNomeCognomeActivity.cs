/*
 * Runs the first and last name step of registration through a CheckNomeCognomePresenter. Every
 * change in either field sends both current values to CheckNameSurname. The presenter answers
 * through ICheckNomeCognomeView with EnableButton, a confirmation page or navigation. OnResume
 * refills the fields from SessionManager's pending RegisterRequest, revalidates, and then reads
 * the GOTO_NUMBERPHONE preference flag. When that flag is set, the screen closes and the flag is
 * cleared, so it takes effect once. Back, whether from the icon or the system key, goes to the
 * presenter's TapButtonExitPage.
 */
using Android.App;
using Android.OS;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration;
using Newtonsoft.Json;
using Android.Runtime;
using Google.Android.Material.TextField;
using Android.Widget;
using Android.Views;
using Android.Text;
using Android.Content.PM;
using Android.Content;

namespace NewLoyalty.Droid.Application.UID
{
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class UIDNomeCognomeActivity : BaseActivity, ICheckNomeCognomeView, View.IOnClickListener
    {
        private CheckNomeCognomePresenter presenter;
        private ImageView backIv;
        private TextView titleTv, subTitleTv;
        private TextInputLayout nameIl;
        private TextInputEditText nameEt;
        private TextInputLayout surnameIl;
        private TextInputEditText surnameEt;
        private Button ctaBt;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_nome_cognome_uid);

            // Must exist before PopulateView, which reads the title, subtitle, hints and button
            // name from it.
            presenter = new CheckNomeCognomePresenter(this);
            InitUiRefs();
            ConfigUiRefs();
            PopulateView();

        }

        protected override void OnResume()
        {
            base.OnResume();
            CheckFabPreLogin(GetType().FullName);
            presenter.OnViewReady();

            var firstNameReg = SessionManager.Instance.RegisterRequest.Content.nome;
            var lastAndFirstNameReg = SessionManager.Instance.RegisterRequest.Content.cognome;

            // Only non-null stored values overwrite the fields; a null leaves whatever the field
            // already holds. Setting a text fires the TextChanged handlers, which already run a
            // check.
            if (firstNameReg != null)
            {
                nameEt.Text = firstNameReg;
            }
            if (lastAndFirstNameReg != null)
            {
                surnameEt.Text = lastAndFirstNameReg;
            }

            // This explicit check covers the case where neither stored value was set. No
            // TextChanged fires then, and the button state would otherwise not be recomputed on
            // resume.
            presenter.CheckNameSurname(nameEt.Text, surnameEt.Text);

            // The flag lives in a private preferences file with the same name as its key.
            // UIDPasswordActivity reads the same flag in its OnResume.
            var prefs = Application.BaseContext.GetSharedPreferences("GOTO_NUMBERPHONE", FileCreationMode.Private);
            if (prefs.GetBoolean("GOTO_NUMBERPHONE", false))
            {
                // Finish does not stop this method, so the flag is still reset and committed after
                // Close.
                Close();
                var prefsEdit = prefs.Edit();
                prefsEdit.PutBoolean("GOTO_NUMBERPHONE", false);
                // Commit writes synchronously, so the cleared flag is stored before the method
                // returns.
                prefsEdit.Commit();
            }
        }

        private void InitUiRefs()
        {
            backIv = FindViewById<ImageView>(Resource.Id.back_btn);
            titleTv = FindViewById<TextView>(Resource.Id.activity_termini_and_conditions_tv_title);
            subTitleTv = FindViewById<TextView>(Resource.Id.activity_termini_and_conditions_tv_subtitle);
            nameIl = FindViewById<TextInputLayout>(Resource.Id.activity_nome_cognome_et_nome_il);
            nameEt = FindViewById<TextInputEditText>(Resource.Id.activity_nome_cognome_et_nome);
            surnameIl = FindViewById<TextInputLayout>(Resource.Id.activity_termini_and_conditions_et_cognome_il);
            surnameEt = FindViewById<TextInputEditText>(Resource.Id.activity_nome_cognome_et_cognome);
            ctaBt = FindViewById<Button>(Resource.Id.cta_btn);
        }

        private void ConfigUiRefs()
        {
            backIv.SetOnClickListener(this);
            Tools.ExpandTouchArea(backIv, Helper.Constants.EXPAND_TOUCH_AREA_PX);
            ctaBt.SetOnClickListener(this);
            nameEt.TextChanged += NameEt_TextChanged;
            surnameEt.TextChanged += SurnameEt_TextChanged;
            Tools.LayoutIfIsTablet(ctaBt);
        }

        private void PopulateView()
        {
            titleTv.Text = presenter.Title;
            subTitleTv.TextFormatted = Tools.GetSpannedFromHtml(presenter.SubTitle);

            nameIl.Hint = presenter.HintName;
            surnameIl.Hint = presenter.HintSurname;

            ctaBt.Text = presenter.ButtonName;
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // An Ok result from the confirmation page finishes this screen as well. Any other
            // result keeps it open.
            if (requestCode == CONFERMA_REQUEST)
            {
                if (resultCode == Result.Ok)
                {
                    Close();
                }
            }
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.back_btn:
                    // The back icon asks the presenter, the same as the system back key in
                    // OnBackPressed.
                    presenter.TapButtonExitPage();
                    break;
                case Resource.Id.cta_btn:
                    CtaClick();
                    break;
            }
        }

        #region Registrazione

        public void ShowConfirmPage(ConfermaModel model)
        {
            var confirmIntent = new Android.Content.Intent(this, typeof(ConfermaActivity));
            confirmIntent.PutExtra("KEY_CONFERMA_EXIT_REGISTRAZIONE", "1");
            confirmIntent.PutExtra("KEY_CONFERMA_MODEL", JsonConvert.SerializeObject(model));
            this.StartActivityForResult(confirmIntent, CONFERMA_REQUEST);
            this.OverridePendingTransition(Resource.Animation.activityOpenTranslate, Resource.Animation.key_activityNoTranslate);
        }

        private void NameEt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Both handlers read the two fields rather than e.Text, so each check sees the full
            // name and surname pair whichever field changed.
            presenter.CheckNameSurname(nameEt.Text, surnameEt.Text);
        }

        private void SurnameEt_TextChanged(object sender, TextChangedEventArgs e)
        {
            presenter.CheckNameSurname(nameEt.Text, surnameEt.Text);
        }

        public void CtaClick()
        {
            HideKeyboard();
            // No field text is passed here. The presenter has only what the earlier
            // CheckNameSurname calls gave it.
            presenter.OnClickContinua();
        }

        public override void OnBackPressed()
        {
            // base.OnBackPressed is not called, so the system back key does not finish the
            // activity by itself. The outcome depends on which callback the presenter calls.
            presenter.TapButtonExitPage();
        }

        #endregion

        public void Close()
        {
            // Unlike UIDEmailActivity, Close here only finishes this activity and slides it out.
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }

        public void EnableButton(bool enable)
        {
            ctaBt.Enabled = enable;
        }


        public void GoToCodiceFiscale()
        {
            // Each GoTo callback hands one StatiLegacy state to the base class with false, while
            // GoToHome passes true.
            GoToStatiLegacy(StatiLegacy.CodFisc, false);
        }

        public void GoToNumeroDiCellulare()
        {
            GoToStatiLegacy(StatiLegacy.PhoneNumber, false);
        }

        public void GoToNomeCognome()
        {
            GoToStatiLegacy(StatiLegacy.Nome, false);

        }

        public void GoToEmail()
        {
            GoToStatiLegacy(StatiLegacy.Email, false);
        }

        public void GoToAccettaTermini()
        {
            GoToStatiLegacy(StatiLegacy.Consents, false);
        }

        public void BackPage()
        {
            // A back request from the presenter ends in Close, which finishes this screen.
            Close();
        }

        public void GoToMerge(string url)
        {
            GoToMergeUID(url);
        }

        /// <summary>
        /// Only HOME navigates; any other street value leaves the user on this screen.
        /// </summary>
        public void GoToHome(TypeGoToLogin street)
        {
            if (street == TypeGoToLogin.HOME)
            {
                GoToStatiLegacy(StatiLegacy.Home, true);
            }
        }

        /// <summary>
        /// These interface callbacks have empty bodies and do nothing on this screen.
        /// </summary>
        public void ThankYouPage(ThankYouModel model)
        {
        }

        public void GoToNewPassOrVerifyOtpThroughEmail()
        {
        }
    }
}
