/*
 * Drives the log-in paths from the entry screen: password log-in followed by a silent start,
 * Google and Apple sign-in, the disabled button, wrong credentials and the client-number check.
 * There is no fixture here: each test starts its own BackendProcess, so each Logged check, whether
 * it expects a line or its absence, sees only that test's calls. A second AppSession on the first
 * one's DataDir stands for the app started again on the same device.
 */
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// Log in from the entry screen (with the password or a social account), silent re-login, and the error paths of
    /// the log-in form.
    /// </summary>
    public class LoginTests
    {
        /// <summary>
        /// Skips the tour and opens the log-in form from the entry screen, returning the screen
        /// printed there.
        /// </summary>
        private static string ToLogin(AppSession app) => app.Run("tap activity_tour_LeftText", "tap activity_snodo_accediButton", "screen");

        [Fact]
        public void KnownCustomerLogsIn_AndTheNextStartLogsInSilently()
        {
            using var backend = new BackendProcess();
            var app = new AppSession(backend.Url);
            Assert.Contains("activity: LoginActivity", ToLogin(app));
            var home = app.Run("type activity_login_username_et mario.rossi@example.it", "type activity_login_password_et Energia2024!",
                "tap activity_login_accedi_btn", "screen");
            Assert.Contains("activity: HomeActivity", home);
            Assert.True(backend.Logged("v3/loginstrong -> 200"));

            // The second session reads the data the first one saved and logs in through
            // loginsilente, without the form.
            var again = new AppSession(backend.Url, app.DataDir);
            Assert.Contains("activity: HomeActivity", again.Run("screen"));
            Assert.True(backend.Logged("v2/loginsilente -> 200"));
        }

        [Fact]
        public void GoogleSignIn_LogsInTheLinkedCustomer_AndTheNextStartLogsInSilently()
        {
            using var backend = new BackendProcess();
            var app = new AppSession(backend.Url);
            ToLogin(app);
            var home = app.Run("tap activity_login_google_btn", "screen");
            Assert.Contains("activity: HomeActivity", home);
            Assert.Contains("\"Casa gas\"", home);
            // The Google sign-in ends with a token request to the backend's oauth2 endpoint, and
            // the linked customer is Mario, whose home shows Casa gas.
            Assert.True(backend.Logged("POST /oauth2/token -> 200"));

            var again = new AppSession(backend.Url, app.DataDir);
            Assert.Contains("activity: HomeActivity", again.Run("screen"));
            Assert.True(backend.Logged("v2/loginsilente -> 200"));
        }

        [Fact]
        public void SocialSignInRefused_ClosesThePageWithTheErrorAndLogsNobodyIn()
        {
            using var backend = new BackendProcess();
            var app = new AppSession(backend.Url);
            ToLogin(app);
            var refused = app.Run("tap activity_login_apple_btn", "screen");
            // The refusal reaches the app as error=access_denied in the returned address, and the
            // page closes behind a general error dialog.
            Assert.Contains("error=access_denied", refused);
            Assert.Contains("dialog: \"Attenzione\" \"Servizio non disponibile!\"", refused);
            Assert.Contains("activity: LoginActivity", app.Run("tap ok", "screen"));
            // No loginstrong call was logged, so a refused social sign-in never reaches the
            // password log-in.
            Assert.False(backend.Logged("loginstrong"));
        }

        [Fact]
        public void EmptyPassword_KeepsTheButtonDisabledAndCallsNothing()
        {
            using var backend = new BackendProcess();
            var app = new AppSession(backend.Url);
            ToLogin(app);
            var screen = app.Run("type activity_login_username_et mario.rossi@example.it", "tap activity_login_accedi_btn", "screen");
            Assert.Contains("activity_login_accedi_btn: Button \"Accedi\" disabled", screen);
            Assert.Contains("activity: LoginActivity", screen);
            Assert.False(backend.Logged("loginstrong"));
        }

        [Fact]
        public void WrongPassword_ShowsTheCredentialsErrorAndReturnsToTheForm()
        {
            using var backend = new BackendProcess();
            var app = new AppSession(backend.Url);
            ToLogin(app);
            var error = app.Run("type activity_login_username_et mario.rossi@example.it", "type activity_login_password_et Sbagliata1!",
                "tap activity_login_accedi_btn", "screen");
            // Wrong credentials open ThankYouActivity as an error page; its first button leads
            // back to the form.
            Assert.Contains("activity: ThankYouActivity", error);
            Assert.Contains("le credenziali che hai fornito non sono corrette", error);
            Assert.Contains("activity: LoginActivity", app.Run("tap firstButton", "screen"));
        }

        [Fact]
        public void CustomerWithoutStrongAuthentication_IsCheckedByClientNumber()
        {
            using var backend = new BackendProcess();
            var app = new AppSession(backend.Url);
            ToLogin(app);
            var strong = app.Run("type activity_login_username_et giulia.bianchi@example.it", "type activity_login_password_et Sole2024!",
                "tap activity_login_accedi_btn", "screen");
            // Giulia's password is right, but her account needs the client-number check before the
            // home.
            Assert.Contains("activity: StrongAuthenticationActivity", strong);

            // A client number that does not match her account is refused in a dialog, and the
            // check screen stays open.
            var refused = app.Run("type activity_strong_auth_client_number_et 320000009", "tap activity_strong_auth_accedi_btn", "screen");
            Assert.Contains("dialog:", refused);
            Assert.Contains("activity: StrongAuthenticationActivity", refused);

            // Chiudi closes that dialog; the matching number 320000002 then opens the home.
            var home = app.Run("tap Chiudi", "type activity_strong_auth_client_number_et 320000002", "tap activity_strong_auth_accedi_btn", "screen");
            Assert.Contains("activity: HomeActivity", home);
        }
    }
}
