/*
 * Collects a phone number as a prefix plus a local number and hands each edit and the final tap to
 * NumberPresenter, which drives the screen back through the ICheckNumber callbacks this activity
 * implements. OnCreate inflates the layout, binds the views, creates the presenter, wires the
 * handlers and fills the texts, in that order, because each step uses fields set by the one
 * before. OnResume refills the number field from the session's register request. The callbacks
 * open the OTP screen, a legacy registration state, the merge flow or a confirmation page launched
 * for a result. The confirmation model is kept across recreation as JSON.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Widget;
using Google.Android.Material.TextField;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration;
using Newtonsoft.Json;

using System;

namespace NewLoyalty.Droid.Application.UID
{
    /// <summary>
    /// Fixed to portrait, and AdjustResize shrinks the layout when the keyboard opens so the fields
    /// and the button stay reachable.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class UIDNumeroTelefonoActivity : BaseActivity, ICheckNumber
    {
        /// <summary>
        /// Created in ConfigUiRefs, so every handler and OnResume depend on OnCreate having run
        /// first.
        /// </summary>
        private NumberPresenter Presenter;

        private ImageView backIv;
        private TextView titleTv;
        private TextView subTitleTv;
        private TextView underlineTv;
        private TextInputLayout telefonoIl;
        private TextInputEditText telefonoEt;
        private TextInputLayout prefissoIl;
        private TextInputEditText prefissoEt;
        private Button ctaBt;
        private ConfermaModel ConfermaModel;
        /// <summary>
        /// Extra key under which GoToOTP passes the token to UIDOTPActivity.
        /// </summary>
        private static string TOKEN = "TOKEN";
        protected override bool SecureActivity { get => false; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Reads the same key that OnSaveInstanceState writes, so a model set by
            // ShowConfirmPage survives recreation of the activity.
            string savedModel = savedInstanceState?.GetString("KEY_CONFERMA_MODEL");
            if (savedModel != null)
                ConfermaModel = JsonConvert.DeserializeObject<ConfermaModel>(savedModel);
            SetContentView(Resource.Layout.UIDnumeroTelefono);
            InitUiRefs();
            ConfigUiRefs();
            PopulateView();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (ConfermaModel != null)
                outState.PutString("KEY_CONFERMA_MODEL", JsonConvert.SerializeObject(ConfermaModel));
        }

        protected override void OnResume()
        {
            //Bisogna effettuare il check dei FAB disponibili ad ogni resume, nel caso in cui l'utente abbia fatto il pop indietro
            base.OnResume();
            CheckFabPreLogin(GetType().FullName);
            // Sends the current field values before the number is restored below. Setting
            // telefonoEt.Text then raises TelefonoEt_TextChanged, which sends the restored value
            // again.
            Presenter.SetNumeroTelefono(prefissoEt.Text, telefonoEt.Text);
            string phoneNumber = SessionManager.Instance.RegisterRequest.Content.phoneNumber;
            // Strips the current prefix out of the stored full number: with "+391234567" stored
            // and prefix "+39", the field shows "1234567". A null number clears the field.
            telefonoEt.Text = phoneNumber?.Replace(prefissoEt.Text, "") ?? "";
            if (phoneNumber != null)
            {
                // Turns the button on for any stored number, including one that has no local
                // digits after the prefix is removed.
                EnableButton(true);
            }
        }

        private void InitUiRefs()
        {
            backIv = FindViewById<ImageView>(Resource.Id.Back_Button_Top_Parte_1_leftButton);
            titleTv = FindViewById<TextView>(Resource.Id.Form_Parte_1_labelTextView);
            subTitleTv = FindViewById<TextView>(Resource.Id.Form_Parte_1_toutlineTextView);
            telefonoIl = FindViewById<TextInputLayout>(Resource.Id.Form_Parte_1_personaliNameTextField);
            telefonoEt = FindViewById<TextInputEditText>(Resource.Id.Form_Parte_1_personalNameTextField);
            prefissoIl = FindViewById<TextInputLayout>(Resource.Id.registrazione_number_prefix);
            prefissoEt = FindViewById<TextInputEditText>(Resource.Id.registrazione_number_prefix_edit);
            underlineTv = FindViewById<TextView>(Resource.Id.Form_Parte_1_underlinedLabelButton);
            ctaBt = FindViewById<Button>(Resource.Id.Form_Parte_1_nextButton);
        }

        private void ConfigUiRefs()
        {
            Presenter = new NumberPresenter(this);
            telefonoIl.Hint = Presenter.Numero_Cellulare;
            ctaBt.Text = Presenter.button_Done;

            underlineTv.Text = Presenter.footerLabel;
            underlineTv.PaintFlags = PaintFlags.UnderlineText;

            backIv.Click += (sender, e) => OnBackPressed();
            ctaBt.Click += (sender, e) => CtaClicked();
            underlineTv.Click += (sender, e) => OnFooterClicked();

            // Cleared before the handler is attached, so this assignment does not reach the
            // presenter.
            telefonoEt.Text = string.Empty;
            telefonoEt.TextChanged += TelefonoEt_TextChanged; ;

            prefissoIl.Hint = Presenter.Prefisso;

            // The default prefix is set before Prefix_TextChanged is attached, so it skips the "+"
            // check. The cursor is then moved to the end of it.
            prefissoEt.Text = Presenter.PrefissoDefault;
            prefissoEt.SetSelection(prefissoEt.Text.Length);
            prefissoEt.TextChanged += Prefix_TextChanged;

            Tools.LayoutIfIsTablet(ctaBt);
            Tools.ExpandTouchArea(backIv, Helper.Constants.EXPAND_TOUCH_AREA_PX);
        }

        private void Prefix_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Contains accepts a "+" anywhere in the text. If the user deletes it from "+39",
            // leaving "39", the whole field is reset to "+" and the digits are lost. That
            // assignment raises this handler again, and the nested call finds "+" and reports the
            // value.
            if (!prefissoEt.Text.ToString().Contains("+"))
            {
                prefissoEt.Text = "+";
                prefissoEt.SetSelection(1);
            }

            Presenter.SetNumeroTelefono(prefissoEt.Text, telefonoEt.Text);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Android.Content.Intent data)
        {
            // Results for other request codes, and results that are not Ok, leave this page open.
            if (requestCode == CONFERMA_REQUEST)
            {
                if (resultCode == Result.Ok)
                {
                    // ConfermaModel is assigned in ShowConfirmPage and restored in OnCreate after
                    // recreation, so a confirmation result from that page has a model for this read.
                    if (ConfermaModel.CloseOnResult)
                        Close();
                }
            }
        }

        private void OnFooterClicked()
        {
            Presenter.HelpNumber();
        }

        private void PopulateView()
        {
            titleTv.TextFormatted = Tools.GetSpannedFromHtml(Presenter.TitlePage(Helper.Constants.ANDROID));
            subTitleTv.TextFormatted = Tools.GetSpannedFromHtml(Presenter.SubTitle);
            telefonoIl.Hint = Presenter.Numero_Cellulare;

            ctaBt.Text = Presenter.button_Done;
        }

        private void TelefonoEt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Reads the prefix through the EditText that the prefix layout holds rather than
            // through prefissoEt.
            Presenter.SetNumeroTelefono(prefissoIl.EditText.Text, telefonoEt.Text);
        }

        public override void OnBackPressed()
        {
            // The presenter decides what back does; the base back handling is not called.
            Presenter.TapButtonExitPage();
        }

        public void Close()
        {
            Finish();
            // The slide animation is applied right after Finish so that it is used for the closing
            // transition.
            OverridePendingTransitionWithSlideOnClosing();
        }

        public void CtaClicked()
        {
            Presenter.TapDone(prefissoEt.Text, telefonoEt.Text);
        }

        public void GoToOTP(string token)
        {
            var intent = new Android.Content.Intent(this, typeof(UIDOTPActivity));
            intent.PutExtra(TOKEN, token);
            StartActivity(intent);
            // This activity is not finished, so going back from the OTP screen returns here.
            OverridePendingTransitionWithSlide();
        }

        public void EnableButton(bool isEnable)
        {
            // The icon is set after the enabled state: the soft check when the button is off and
            // the hard check when it is on.
            ctaBt.Enabled = isEnable;

            if (!isEnable)
                telefonoEt.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ValidatedCheckVerdeSoft, 0);
            else
                telefonoEt.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ValidatedCheckVerdeHard, 0);

            // An empty field clears any icon set just above but leaves the button state unchanged.
            if (telefonoEt.Text.Length == 0)
                telefonoEt.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
        }

        public void GoToCodiceFiscale()
        {
            // Each GoTo method below maps one presenter outcome to a StatiLegacy state handled by
            // GoToStatiLegacy in the base activity.
            GoToStatiLegacy(NewLoyalty.Login.StatiLegacy.CodFisc);
        }

        public void GoToNumeroDiCellulare()
        {
            GoToStatiLegacy(NewLoyalty.Login.StatiLegacy.PhoneNumber);
        }

        public void GoToNomeCognome()
        {
            GoToStatiLegacy(NewLoyalty.Login.StatiLegacy.Nome);
        }

        public void GoToEmail()
        {
            GoToStatiLegacy(NewLoyalty.Login.StatiLegacy.Email);
        }

        public void GoToAccettaTermini()
        {
            GoToStatiLegacy(NewLoyalty.Login.StatiLegacy.Consents);
        }

        public void BackPage()
        {
            Close();
        }

        public void GoToMerge(string url)
        {
            GoToMergeUID(url);
        }

        public void ShowConfirmPage(ConfermaModel model)
        {
            // Stored before launching so that OnActivityResult can read CloseOnResult when the
            // page returns.
            ConfermaModel = model;
            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(ConfermaActivity));
            intent.PutExtra("KEY_CONFERMA_EXIT_REGISTRAZIONE", "1");
            intent.PutExtra("KEY_CONFERMA_MODEL", JsonConvert.SerializeObject(model));
            // CONFERMA_REQUEST is the code that OnActivityResult matches to recognise this page's
            // result.
            StartActivityForResult(intent, CONFERMA_REQUEST);
            OverridePendingTransition(Resource.Animation.transizioneAlphaIn, Resource.Animation.stillAnimation);
        }

        public void SetLimitTextNumber(int limit)
        {
            // Replaces every filter on the field with a single length filter. With a limit of 10,
            // typing or pasting longer text is cut to 10 characters.
            telefonoEt.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(limit) });
        }

        public void GoToHome(NewLoyalty.Login.TypeGoToLogin street)
        {
            // The street argument is not used; every call goes home.
            GoToStatiLegacy(NewLoyalty.Login.StatiLegacy.Home, true);
        }

        public void ThankYouPage(ThankYouModel model)
        {
        }

        public void GoToNewPassOrVerifyOtpThroughEmail()
        {
        }
    }
}
