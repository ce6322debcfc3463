using Android.App;
using Android.Content.PM;
using NewLoyalty.Registration;
using NewLoyalty.Registration.Interface;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// Completing the profile: the code sent to the new e-mail, which the account then gets (with
    /// the tax code too when that was missing).
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait)]
    public class UsernameOtpThroughEmailCompleteProfileActivity : RecoveryOtpActivity, IOtpThroughEmailCompleteProfileView
    {
        private UsernameOtpThroughEmailCompleteProfilePresenter presenter;

        protected override void Bind()
        {
            presenter = new UsernameOtpThroughEmailCompleteProfilePresenter(this);
            presenter.SetEmail(Intent.GetStringExtra(KEY_EMAIL));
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
