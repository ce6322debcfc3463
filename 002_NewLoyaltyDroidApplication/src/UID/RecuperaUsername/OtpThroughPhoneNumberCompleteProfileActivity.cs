using Android.App;
using Android.Content.PM;
using NewLoyalty.Registration.Interface;
using NewLoyalty.Registration.RecoveryUSername_ModificaNumero;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// Completing the profile: the code sent by SMS to the new mobile number, which the account then
    /// gets (with the tax code too when that was missing).
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OtpThroughPhoneNumberCompleteProfileActivity : RecoveryOtpActivity, IOtpThroughPhoneNumberCompleteProfileView
    {
        private OtpThroughPhoneNumberCompleteProfilePresenter presenter;

        protected override void Bind()
        {
            presenter = new OtpThroughPhoneNumberCompleteProfilePresenter(this);
            presenter.SetPhoneNumber(Intent.GetStringExtra(KEY_PHONE));
            presenter.SetCf(Intent.GetStringExtra(KEY_CF));
            presenter.SetStateLegacy(StatoLegacy);
            Populate(presenter.TitlePage, presenter.Informativa(), presenter.placeholder, presenter.button_Done, presenter.footerLabel);
            presenter.OnViewReady();
        }

        protected override void OnCode(string otp) => presenter.CheckOTP(otp);

        protected override void OnContinue(string otp) => presenter.TapDone(otp);

        protected override void OnResend() => presenter.TapNonRicevCod();
    }
}
