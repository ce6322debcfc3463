/*
 * Checks the code sent to the profile's e-mail before the new mobile number can be typed; the
 * presenter decides when to move on.
 */
using Android.App;
using Android.Content.PM;
using NewLoyalty.Registration;
using NewLoyalty.Registration.Interface;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// Changing the mobile-number username, first step: the code sent to the e-mail of the profile,
    /// then the new number.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RecUsernameOtpModifyNumberThroughEmailActivity : RecoveryOtpActivity, IRecoveryUsernameOtpView
    {
        private RecUsernameOtpModifyNumberThroughEmailPresenter presenter;

        protected override void Bind()
        {
            presenter = new RecUsernameOtpModifyNumberThroughEmailPresenter(this);
            Populate(presenter.TitlePage, presenter.Informativa(), presenter.placeholder, presenter.button_Done, presenter.footerLabel);
            presenter.OnViewReady();
        }

        protected override void OnCode(string otp) => presenter.CheckOTP(otp);

        protected override void OnContinue(string otp) => presenter.TapDone(otp);

        /// <summary>
        /// The token comes from the KEY_TOKEN extra that PageUsernameActivity sets from the
        /// tax-code search.
        /// </summary>
        protected override void OnResend() => presenter.TapNonRicevCod(Token);

        /// <summary>
        /// Opens the number page with no extras, so its own Token and StatoLegacy stay null and
        /// Default.
        /// </summary>
        public void GoToNextStep() => Next(typeof(RecoveryUsernameModifyNumberActivity));
    }
}
