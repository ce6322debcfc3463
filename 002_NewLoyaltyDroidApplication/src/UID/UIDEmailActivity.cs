/*
 * Runs the email step of registration. Both input fields forward every change to a
 * CheckEmailPresenter built for EmailType.registrazione. The presenter answers through
 * ICheckEmailView to set field icons, validation texts, the button state and navigation. OnCreate
 * builds the presenter before InitUiRefs, ConfigUiRefs and PopulateView, because PopulateView
 * reads the presenter's texts. Each OnResume refills both fields from the email held in
 * SessionManager's pending RegisterRequest, so the screen shows what was already entered. When the
 * confirmation screen opened by ShowConfirmPage returns Ok, Close leads back to SnodoActivity.
 */
using Android.App;
using Android.OS;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Snodo;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration;
using Newtonsoft.Json;
using System;
using Android.Runtime;
using Android.Content;
using AndroidX.Core.Content;
using Android;
using Android.Graphics.Drawables;
using Google.Android.Material.TextField;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Content.PM;

namespace NewLoyalty.Droid.Application.UID
{
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class UIDEmailActivity : BaseActivity, ICheckEmailView, View.IOnClickListener
    {
        /// <summary>
        /// Created in OnCreate and used by every handler and callback below, so nothing may reach
        /// it before OnCreate has run.
        /// </summary>
        private CheckEmailPresenter presenter;

        private ImageView backIv;

        private TextView titleTv, subTitleTv;

        private TextInputLayout emailIl, emailIlConferma;
        private TextInputEditText emailEt, emailEtConferma;
        private TextView emailValidation, emailValidationConferma;
        private Button ctaBt;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_email_uid);

            // Must exist before PopulateView, which reads Title, SubTitle, Hint, HintConferma and
            // ButtonName from it.
            presenter = new CheckEmailPresenter(this, EmailType.registrazione);
            InitUiRefs();
            ConfigUiRefs();
            PopulateView();
        }

        protected override void OnResume()
        {
            base.OnResume();
            CheckFabPreLogin(GetType().FullName);
            // OnViewReady runs on every resume, before the fields are refilled. Setting the field
            // texts below fires the TextChanged handlers attached in ConfigUiRefs, so the
            // presenter also receives the stored email through SetEmail and SetConfirmEmail.
            presenter.OnViewReady();

            var mailReg = SessionManager.Instance.RegisterRequest.Content.email;

            // A null stored email becomes an empty string, which clears both fields. The button is
            // forced on only when an email was stored; otherwise its state stays as the presenter
            // last set it.
            emailEt.Text = mailReg ?? "";
            emailEtConferma.Text = mailReg ?? "";
            if (mailReg != null)
            {
                EnableButton(true);
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only the confirmation page started by ShowConfirmPage is handled here. Any result
            // other than Ok keeps this screen open.
            if (requestCode == CONFERMA_REQUEST)
            {
                if (resultCode == Result.Ok)
                {
                    Close();
                }
            }
        }

        private void InitUiRefs()
        {
            backIv = FindViewById<ImageView>(Resource.Id.back_btn);
            titleTv = FindViewById<TextView>(Resource.Id.activity_termini_and_conditions_tv_title);
            emailValidation = FindViewById<TextView>(Resource.Id.activity_email_tv_email_validation);
            emailValidationConferma = FindViewById<TextView>(Resource.Id.activity_email_tv_email_conferma_validation);
            subTitleTv = FindViewById<TextView>(Resource.Id.activity_termini_and_conditions_tv_subtitle);
            emailIl = FindViewById<TextInputLayout>(Resource.Id.activity_email_et_email_il);
            emailIlConferma = FindViewById<TextInputLayout>(Resource.Id.activity_email_et_email_conferma_il);
            emailEt = FindViewById<TextInputEditText>(Resource.Id.activity_email_et_email);
            emailEtConferma = FindViewById<TextInputEditText>(Resource.Id.activity_email_et_email_conferma);
            ctaBt = FindViewById<Button>(Resource.Id.cta_btn);
        }

        private void ConfigUiRefs()
        {
            FindViewById<TextView>(Resource.Id.back_btn_text_view).Visibility = ViewStates.Gone;
            // Both clickable views share this activity as listener, and OnClick tells them apart
            // by id.
            backIv.SetOnClickListener(this);
            ctaBt.SetOnClickListener(this);
            // Each field has its own handler, so the presenter keeps the main and the confirmation
            // value apart.
            emailEt.TextChanged += EmailEt_TextChanged;
            emailEtConferma.TextChanged += ConfirmEmailEt_TextChanged;
            Tools.LayoutIfIsTablet(ctaBt);
        }

        private void PopulateView()
        {
            titleTv.Text = presenter.Title;
            // The subtitle goes through the HTML-to-spanned conversion, while the title is set as
            // plain text.
            subTitleTv.TextFormatted = Tools.GetSpannedFromHtml(presenter.SubTitle);
            emailValidation.Text = presenter.Title;
            emailIl.Hint = presenter.Hint;
            emailIlConferma.Hint = presenter.HintConferma;

            ctaBt.Text = presenter.ButtonName;
        }

        private void EmailEt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // e.Text holds the whole current content of the field, so the presenter always gets
            // the full value, not just the typed characters.
            presenter.SetEmail(e.Text.ToString());
        }

        public void OnClick(View v)
        {
            // Only the back icon and the CTA are registered, so any other id falls through and is
            // ignored.
            switch (v.Id)
            {
                case Resource.Id.back_btn:
                    // The presenter decides where back leads, answering through view callbacks
                    // such as BackPage or the GoTo methods.
                    presenter.ExitPage();
                    break;
                case Resource.Id.cta_btn:
                    CtaClick();
                    break;
            }
        }

        public void CtaClick()
        {
            // The keyboard is hidden first. Only the main field's text is passed here; the
            // confirmation text reaches the presenter only through SetConfirmEmail on each change.
            HideKeyboard();
            presenter.CheckEmail(emailEt.Text);
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            OverridePendingTransitionWithSlideOnClosing();
        }

        #region ICheckEmailView

        public void Close()
        {
            // This does not call Finish. It starts SnodoActivity with ClearTop, which removes the
            // activities above an existing SnodoActivity in the task, this one included, and
            // passes reloadFab as true.
            var activityIntent = new Android.Content.Intent(this, typeof(SnodoActivity));
            activityIntent.AddFlags(ActivityFlags.ClearTop);
            activityIntent.PutExtra("reloadFab", true);
            StartActivity(activityIntent);
            OverridePendingTransitionWithSlideOnClosing();
        }

        /// <summary>
        /// Maps the validation state to the icon at the end of the field: check for success, error
        /// icon for error, and no icon for any other state.
        /// </summary>
        public void ErrorEmail(ValidationField validation)
        {
            if (validation.Equals(ValidationField.success))
            {
                Drawable img = ContextCompat.GetDrawable(this, Resource.Drawable.icon_check_registrazione_account);
                img.SetBounds(0, 0, 10, 10);
                emailEt.SetCompoundDrawablesWithIntrinsicBounds(null, null, img, null);
            }
            else if (validation.Equals(ValidationField.error))
            {
                // The error icon is passed as a resource id, with 0 for each side that gets no
                // drawable. The last branch uses all zeros to remove any icon.
                emailEt.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.icon_error_check_registrazione_account, 0);
            }
            else
            {
                emailEt.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Same state-to-icon mapping as ErrorEmail, applied to the confirmation field instead.
        /// </summary>
        public void ErrorEmailConferma(ValidationField validation)
        {
            if (validation.Equals(ValidationField.success))
            {
                Drawable img = ContextCompat.GetDrawable(this, Resource.Drawable.icon_check_registrazione_account);
                img.SetBounds(0, 0, 10, 10);
                emailEtConferma.SetCompoundDrawablesWithIntrinsicBounds(null, null, img, null);
            }
            else if (validation.Equals(ValidationField.error))
            {
                emailEtConferma.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.icon_error_check_registrazione_account, 0);
            }
            else
            {
                emailEtConferma.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
            }
        }

        public void ErrorEmailText(string msg)
        {
            // An empty message leaves the validation text empty, which clears the message shown
            // under the field.
            emailValidation.Text = msg != "" ? msg : "";
        }

        public void ErrorEmailTextConferma(string msgConferma)
        {
            emailValidationConferma.Text = msgConferma != "" ? msgConferma : "";
        }

        public void EnableButton(bool enabled)
        {
            ctaBt.Enabled = enabled;
        }

        public void ShowConfirmPage(ConfermaModel model)
        {
            var confirmIntent = new Android.Content.Intent(this, typeof(ConfermaActivity));
            // The model is serialized with Newtonsoft into a string extra. The answer comes back
            // in OnActivityResult under CONFERMA_REQUEST.
            confirmIntent.PutExtra("KEY_CONFERMA_EXIT_REGISTRAZIONE", "1");
            confirmIntent.PutExtra("KEY_CONFERMA_MODEL", JsonConvert.SerializeObject(model));
            this.StartActivityForResult(confirmIntent, CONFERMA_REQUEST);
            // The new page slides in while this screen plays the no-translate animation.
            this.OverridePendingTransition(Resource.Animation.activityOpenTranslate, Resource.Animation.key_activityNoTranslate);
        }

        public void GoToCodiceFiscale()
        {
            // Each GoTo callback hands one StatiLegacy state to the base class. Only GoToHome
            // passes true as the second argument.
            GoToStatiLegacy(StatiLegacy.CodFisc, false);
        }

        public void GoToNumeroDiCellulare()
        {
            GoToStatiLegacy(StatiLegacy.PhoneNumber, false);
        }

        public void ConfirmEmailEt_TextChanged(object sender, TextChangedEventArgs e)
        {
            presenter.SetConfirmEmail(e.Text.ToString());
        }
        #endregion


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
            // A back request from the presenter therefore returns to SnodoActivity rather than to
            // the previous screen.
            Close();
        }
        public void GoToMerge(string url)
        {
            GoToMergeUID(url);
        }

        /// <summary>
        /// The street value is ignored here, so every call leads to StatiLegacy.Home.
        /// </summary>
        public void GoToHome(TypeGoToLogin street)
        {
            GoToStatiLegacy(StatiLegacy.Home, true);

        }

        /// <summary>
        /// These interface callbacks have empty bodies, so calling them on this screen has no
        /// effect.
        /// </summary>
        public void ThankYouPage(ThankYouModel model)
        {
        }

        public void GoToNewPassOrVerifyOtpThroughEmail()
        {
        }

        public void GoToOtpThroughEmail()
        {
        }
    }


}
