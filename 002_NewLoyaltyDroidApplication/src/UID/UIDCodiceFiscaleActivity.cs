/*
 * Shows the tax-code field and hands each edit and the button tap to the presenter, which answers
 * through the ICheckCFView methods. Those answers enable the button, refill the field, move to
 * another registration step through GoToStatiLegacy, or open a confirmation or thank-you page.
 * OnViewReady and ReloadPage run on every resume, not once, so a code computed on
 * UIDCalcolaCFActivity shows up on return. The step closes through BackPage, either when the
 * phone-number flag is found on resume or when a confirmation page asks to close on result.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.UID
{
    /// <summary>
    /// Tax-code step of the registration (CheckCFPresenter): the code typed, or computed on
    /// UIDCalcolaCFActivity ("Non ricordo il mio codice fiscale"), is checked against the name before
    /// the password step.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class UIDCodiceFiscaleActivity : BaseActivity, ICheckCFView
    {
        private CheckCFPresenter presenter;
        private TextInputEditText cfEt;
        private Button ctaBt;
        private ConfermaModel confermaModel;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_codice_fiscale_uid);

            presenter = new CheckCFPresenter(this);
            FindViewById<TextView>(Resource.Id.activity_termini_and_conditions_tv_title).Text = presenter.Title;
            FindViewById<TextView>(Resource.Id.activity_termini_and_conditions_tv_subtitle).TextFormatted = Tools.GetSpannedFromHtml(presenter.Desc);
            FindViewById<TextInputLayout>(Resource.Id.activity_codice_fiscale_et_cf_il).Hint = presenter.Hint;
            cfEt = FindViewById<TextInputEditText>(Resource.Id.activity_codice_fiscale_et_cf);
            // Every text change is sent for checking, including the change ReloadPage causes when
            // it refills the field.
            cfEt.TextChanged += (sender, e) => presenter.CheckCF(cfEt.Text);
            var footerTv = FindViewById<TextView>(Resource.Id.activity_codice_fiscale_tv_footer);
            footerTv.Text = presenter.FooterName;
            // PaintFlags is assigned, not combined, so the footer ends up with the underline flag
            // alone.
            footerTv.PaintFlags = PaintFlags.UnderlineText;
            footerTv.Click += (sender, e) => presenter.NonRicordoCFClick();
            ctaBt = FindViewById<Button>(Resource.Id.cta_btn);
            ctaBt.Text = presenter.ButtonName;
            ctaBt.Click += (sender, e) =>
            {
                HideKeyboard();
                presenter.TapContinua(cfEt.Text);
            };
            var backIv = FindViewById<ImageView>(Resource.Id.back_btn);
            // Both the back icon and the system back go to TapButtonExitPage, so leaving this step
            // is always up to the presenter.
            backIv.Click += (sender, e) => presenter.TapButtonExitPage();
            Tools.ExpandTouchArea(backIv, Helper.Constants.EXPAND_TOUCH_AREA_PX);
            Tools.LayoutIfIsTablet(ctaBt);
        }

        protected override void OnResume()
        {
            base.OnResume();
            CheckFabPreLogin(GetType().FullName);
            presenter.OnViewReady();
            // The code stored in the request (typed before, or just computed) is shown again.
            ReloadPage();

            // Going back from the OTP screen to the phone number passes through here: the name
            // screen below consumes and resets the flag.
            if (Application.BaseContext.GetSharedPreferences("GOTO_NUMBERPHONE", FileCreationMode.Private).GetBoolean("GOTO_NUMBERPHONE", false))
            {
                BackPage();
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The step closes only when the confirmation page returned Ok and its model asks to
            // close on result. A null model, a cancel or another request code keep the user here.
            if (requestCode == CONFERMA_REQUEST && resultCode == Result.Ok && confermaModel != null && confermaModel.CloseOnResult)
            {
                BackPage();
            }
        }

        public override void OnBackPressed()
        {
            presenter.TapButtonExitPage();
        }

        #region ICheckCFView

        public void GoToCreaCF()
        {
            StartActivity(new Intent(this, typeof(UIDCalcolaCFActivity)));
            OverridePendingTransitionWithSlide();
        }

        /// <summary>
        /// Each GoTo maps to one StatiLegacy value. Which step to open is up to the presenter; this
        /// class only passes the value to the base GoToStatiLegacy.
        /// </summary>
        public void GoToScegliPassword()
        {
            GoToStatiLegacy(StatiLegacy.Password);
        }

        public void ReloadPage()
        {
            // A null code from the presenter shows as an empty field.
            cfEt.Text = presenter.GetCF() ?? "";
        }

        public void EnableButton(bool isEnable)
        {
            ctaBt.Enabled = isEnable;
        }

        public void GoToCodiceFiscale()
        {
            GoToStatiLegacy(StatiLegacy.CodFisc);
        }

        public void GoToNumeroDiCellulare()
        {
            GoToStatiLegacy(StatiLegacy.PhoneNumber);
        }

        public void GoToNomeCognome()
        {
            GoToStatiLegacy(StatiLegacy.Nome);
        }

        public void GoToEmail()
        {
            GoToStatiLegacy(StatiLegacy.Email);
        }

        public void BackPage()
        {
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }

        public void GoToMerge(string url)
        {
            GoToMergeUID(url);
        }

        public void GoToHome(TypeGoToLogin street)
        {
            GoToStatiLegacy(StatiLegacy.Home, true);
        }

        /// <summary>
        /// The exit confirmation closes this step on its first button; the "code not consistent"
        /// pages (CloseOnResult false) leave the user here to correct it.
        /// </summary>
        public void ShowConfirmPage(ConfermaModel model)
        {
            // The model is kept so that OnActivityResult can read CloseOnResult when the page
            // returns. It travels as JSON because intent extras hold strings and primitives.
            confermaModel = model;
            var intent = new Intent(this, typeof(ConfermaActivity));
            intent.PutExtra("KEY_CONFERMA_EXIT_REGISTRAZIONE", "1");
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(model));
            StartActivityForResult(intent, CONFERMA_REQUEST);
            // Opens with the translate animation while this screen stays still.
            OverridePendingTransition(Resource.Animation.activityOpenTranslate, Resource.Animation.key_activityNoTranslate);
        }

        public void ThankYouPage(ThankYouModel model)
        {
            ShowThankYouWhiteActivity(model);
        }

        public void GoToNewPassOrVerifyOtpThroughEmail()
        {
        }

        #endregion
    }
}
