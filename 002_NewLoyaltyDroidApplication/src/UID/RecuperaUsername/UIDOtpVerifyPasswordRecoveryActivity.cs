using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration.UniqueId;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// Last page of the password recovery: the code sent to the e-mail or mobile number sets the new
    /// password (v1/reset-password); its thank-you page leads back to the login.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait)]
    public class UIDOtpVerifyPasswordRecoveryActivity : RecoveryOtpActivity, UIDOtpVerifyPasswordRecoveryPresenter.IUIDOtpVerifyPasswordRecovery
    {
        private UIDOtpVerifyPasswordRecoveryPresenter presenter;

        protected override void Bind()
        {
            presenter = new UIDOtpVerifyPasswordRecoveryPresenter(this, Intent.GetStringExtra(KEY_CONTACT), Intent.GetStringExtra(KEY_PASSWORD), Intent.GetBooleanExtra(KEY_IS_PHONE, false));
            presenter.Bind();
        }

        protected override void OnCode(string otp) => presenter.CheckOTP(otp);

        protected override void OnContinue(string otp) => presenter.ConfirmTap();

        protected override void OnResend() => presenter.RequestNewOTP(Token);

        protected override Task Logout() => presenter.Logout();

        public void ClearOTP() => ClearOtp();

        public void ShowTYPOrKOP(ThankYouModel thankYouModel) => ShowTYOrKOPage(thankYouModel);
    }
}
