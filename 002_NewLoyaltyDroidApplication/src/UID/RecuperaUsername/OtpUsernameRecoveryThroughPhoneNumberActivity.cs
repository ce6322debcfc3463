/*
 * Confirms the new mobile-number username with the SMS code, handing keystrokes, the continue tap
 * and resend to the presenter; the shared code page builds the views before Bind runs.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using NewLoyalty.Registration.Interface;
using NewLoyalty.Registration.RecoveryUSername_ModificaNumero;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// Changing the mobile-number username, last step: the code sent by SMS to the new number, which
    /// becomes the username (v1/reset-username).
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OtpUsernameRecoveryThroughPhoneNumberActivity : RecoveryOtpActivity, IRecoveryUsernameOtpThroughPhoneNumberView
    {
        private OtpUsernameRecoveryThroughPhoneNumberPresenter presenter;

        protected override void Bind()
        {
            presenter = new OtpUsernameRecoveryThroughPhoneNumberPresenter(this);
            Populate(presenter.TitlePage, presenter.Informativa(), presenter.placeholder, presenter.button_Done, presenter.footerLabel);
            presenter.OnViewReady();
        }

        protected override void OnCode(string otp) => presenter.CheckOTP(otp);

        protected override void OnContinue(string otp) => presenter.TapDone(otp);

        /// <summary>
        /// Token is the KEY_TOKEN extra that RecoveryUsernameModifyNumberActivity puts in when it
        /// opens this page.
        /// </summary>
        protected override void OnResend() => presenter.TapNonRicevCod(Token);

        /// <summary>
        /// The base page awaits this before ending the flow, once an OK result for a changed
        /// credential returns while the customer is logged in.
        /// </summary>
        protected override Task Logout() => presenter.Logout();
    }
}
