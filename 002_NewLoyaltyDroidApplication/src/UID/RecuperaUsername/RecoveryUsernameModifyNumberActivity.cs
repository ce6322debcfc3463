/*
 * Takes the new mobile number through the shared number page and, once the presenter accepts it,
 * opens the SMS-code page with the token it got.
 */
using Android.App;
using Android.Content.PM;
using NewLoyalty.Registration.Interface;
using NewLoyalty.Registration.RecoveryUSername_ModificaNumero;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// Changing the mobile-number username: the new number; one not in use gets a code by SMS.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RecoveryUsernameModifyNumberActivity : RecoveryPhoneNumberActivity, IRecoveryUsernameModifyNumberView
    {
        private RecoveryUsernameModifyNumberPresenter presenter;

        protected override void Bind()
        {
            presenter = new RecoveryUsernameModifyNumberPresenter(this);
            presenter.OnViewReady();
        }

        protected override void OnNumber(string telephoneNumber) => presenter.SetNumber(telephoneNumber);

        /// <summary>
        /// Only the continue tap checks the number; keystrokes and prefix changes go to SetNumber.
        /// </summary>
        protected override void OnContinue(string telephoneNumber) => presenter.CheckNumber(telephoneNumber).ContinueWith(arg => { });

        /// <summary>
        /// The token goes in KEY_TOKEN, where the next page reads it for its resend requests.
        /// </summary>
        public void GoToOtpThroughPhoneNumber(string token) => Next(typeof(OtpUsernameRecoveryThroughPhoneNumberActivity), intent => intent.PutExtra(KEY_TOKEN, token));
    }
}
