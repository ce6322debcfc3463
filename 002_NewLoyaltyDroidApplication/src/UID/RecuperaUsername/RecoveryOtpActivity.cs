/*
 * Builds the single code screen shared by the code pages. OnCreate finds the views, routes every
 * change of the code field, the continue tap and the resend tap to abstract hooks, then calls Bind
 * last. Subclasses create their presenter in Bind and push its texts through Populate, and the
 * presenter drives the page back through the public setters.
 */
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Google.Android.Material.TextField;
using NewLoyalty.Droid.Application.Utility;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// Base of the code pages of the recovery and complete-profile flows: the code field, the
    /// continue button and the "send again" footer, each handed to the page's presenter.
    /// </summary>
    public abstract class RecoveryOtpActivity : RecoveryFlowActivity
    {
        private TextView titleTv, descriptionTv, resendTv;
        private TextInputLayout codeIl;
        private TextInputEditText codeEt;
        private Button continueBt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_otp_recovery);
            titleTv = FindViewById<TextView>(Resource.Id.otp_recovery_title_tv);
            descriptionTv = FindViewById<TextView>(Resource.Id.otp_recovery_description_tv);
            codeIl = FindViewById<TextInputLayout>(Resource.Id.otp_recovery_code_il);
            codeEt = FindViewById<TextInputEditText>(Resource.Id.otp_recovery_code_et);
            continueBt = FindViewById<Button>(Resource.Id.otp_recovery_continue_btn);
            resendTv = FindViewById<TextView>(Resource.Id.otp_recovery_resend_tv);
            resendTv.PaintFlags = PaintFlags.UnderlineText;
            FindViewById<ImageView>(Resource.Id.otp_recovery_back_iv).Click += (sender, e) => OnBackPressed();
            // Runs on every change, including the one ClearOtp makes, so the presenter also sees
            // the empty code.
            codeEt.TextChanged += (sender, e) => OnCode(e.Text.ToString());
            continueBt.Click += (sender, e) =>
            {
                HideKeyboard();
                OnContinue(codeEt.Text);
            };
            resendTv.Click += (sender, e) => OnResend();
            Tools.LayoutIfIsTablet(continueBt);
            // Bind comes last because Populate and the presenter's callbacks write into the fields
            // found above, which would still be null before.
            Bind();
        }

        /// <summary>
        /// Creates the presenter, shows its texts and starts it.
        /// </summary>
        protected abstract void Bind();

        /// <summary>
        /// Called with the full field text after each edit, not only the typed character.
        /// </summary>
        protected abstract void OnCode(string otp);

        protected abstract void OnContinue(string otp);

        protected abstract void OnResend();

        /// <summary>
        /// Sets all five texts in one go; the title and description accept HTML, while the hint,
        /// button and footer are shown as plain text.
        /// </summary>
        protected void Populate(string title, string description, string hint, string button, string footer)
        {
            SetTitle(title);
            SetDescription(description);
            SetHintPin(hint);
            SetTitleButton(button);
            SetFooterLabel(footer);
        }

        public void SetTitle(string title) => titleTv.TextFormatted = Tools.GetSpannedFromHtml(title);

        public void SetDescription(string description) => descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(description);

        public void SetHintPin(string hintPin) => codeIl.Hint = hintPin;

        public void SetTitleButton(string titleButton) => continueBt.Text = titleButton;

        public void SetFooterLabel(string footerLabel) => resendTv.Text = footerLabel;

        public void EnableButton(bool isEnable) => continueBt.Enabled = isEnable;

        public void ClearOtp() => codeEt.Text = string.Empty;
    }
}
