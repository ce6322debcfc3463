/*
 * Confirms the new e-mail username with the code sent to it, passing each keystroke, the continue
 * tap and the resend request to the presenter.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using NewLoyalty.Registration;
using NewLoyalty.Registration.Interface;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// Changing the e-mail username, last step: the code sent to the new e-mail, which becomes the
    /// username (v1/reset-username).
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OtpUsernameRecoveryThroughEmailActivity : RecoveryOtpActivity, IRecoveryUsernameOtpThroughEmailView
    {
        private OtpUsernameRecoveryThroughEmailPresenter presenter;

        protected override void Bind()
        {
            presenter = new OtpUsernameRecoveryThroughEmailPresenter(this);
            Populate(presenter.TitlePage, presenter.Informativa(), presenter.placeholder, presenter.button_Done, presenter.footerLabel);
            presenter.OnViewReady();
        }

        protected override void OnCode(string otp) => presenter.CheckOTP(otp);

        protected override void OnContinue(string otp) => presenter.TapDone(otp);

        /// <summary>
        /// The resend uses the token the previous page put in the KEY_TOKEN extra.
        /// </summary>
        protected override void OnResend() => presenter.TapNonRicevCod(Token);

        /// <summary>
        /// The base page awaits this before the flow ends, when an OK result page for a changed
        /// credential comes back while the customer is logged in.
        /// </summary>
        protected override Task Logout() => presenter.Logout();
    }
}
