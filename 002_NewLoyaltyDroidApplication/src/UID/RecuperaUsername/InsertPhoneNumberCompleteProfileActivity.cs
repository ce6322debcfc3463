/*
 * Gets the missing mobile number through the shared number page. The presenter then sends the
 * customer either to the tax-code page or to the SMS-code page, and each route hands on the number
 * and the legacy state.
 */
using Android.App;
using Android.Content.PM;
using NewLoyalty.Login;
using NewLoyalty.Registration.Interface;
using NewLoyalty.Registration.RecoveryUSername_ModificaNumero;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// Completing the profile: the mobile number it misses; one not in use gets a code by SMS, or
    /// first the tax code when that is missing too.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait)]
    public class InsertPhoneNumberCompleteProfileActivity : RecoveryPhoneNumberActivity, IInsertPhoneNumberCompleteProfileView
    {
        private InsertPhoneNumberCompleteProfilePresenter presenter;

        protected override void Bind()
        {
            presenter = new InsertPhoneNumberCompleteProfilePresenter(this);
            // The state is read from this page's intent before the presenter starts, so
            // OnViewReady already sees it; a missing or unparsable extra gives
            // StatiLegacy.Default.
            presenter.SetStateLegacy(StatoLegacy);
            presenter.OnViewReady();
        }

        protected override void OnNumber(string telephoneNumber) => presenter.SetNumber(telephoneNumber);

        protected override void OnContinue(string telephoneNumber) => presenter.CheckNumber(telephoneNumber).ContinueWith(arg => { });

        public void GoToInsertCF(string phoneNumber, StatiLegacy stateLegacy)
        {
            // The state travels as its name, and the next page turns it back into the enum with
            // Enum.TryParse through StatoLegacy.
            Next(typeof(InsertCfCompleteProfileActivity), intent => intent.PutExtra(KEY_PHONE, phoneNumber).PutExtra(KEY_STATO_LEGACY, stateLegacy.ToString()));
        }

        public void GoToOtpThroughPhoneNumber(string phoneNumber, StatiLegacy stateLegacy)
        {
            Next(typeof(OtpThroughPhoneNumberCompleteProfileActivity), intent => intent.PutExtra(KEY_PHONE, phoneNumber).PutExtra(KEY_STATO_LEGACY, stateLegacy.ToString()));
        }
    }
}
