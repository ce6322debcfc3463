/*
 * Covers the recovery flows reached from the log-in screen: a password reset confirmed by a code,
 * a username lookup by tax code, an e-mail username change, completing a profile that lacks a
 * phone, and the move of old accounts through a merge page. ToLogin walks from the tour to the
 * log-in form. LogIn types the credentials and returns the resulting screen, so callers assert on
 * whichever activity the log-in led to. Each code is read from the backend with backend.Otp for
 * the address or number it was sent to, so the typed code is the one the backend issued.
 */
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// Recovering the password and the username, completing the profile and the migration code of
    /// the log-in, from the entry screen through the backend's recovery calls.
    /// </summary>
    public class RecoveryTests : IClassFixture<BackendProcess>
    {
        private readonly BackendProcess backend;

        public RecoveryTests(BackendProcess backend) => this.backend = backend;

        private AppSession ToLogin()
        {
            var app = new AppSession(backend.Url);
            // Skips the tour and picks Accedi on the entry screen, which leaves the session on the
            // log-in form.
            app.Run("tap activity_tour_LeftText", "tap activity_snodo_accediButton");
            return app;
        }

        private static string LogIn(AppSession app, string username, string password)
            => app.Run("type activity_login_username_et " + username, "type activity_login_password_et " + password, "tap activity_login_accedi_btn", "screen");

        [Fact]
        public void PasswordRecovery_SetsTheNewPassword_AndTheLoginRemindsOfIt()
        {
            var app = ToLogin();
            // The reset starts from the username. The new password is then typed twice before the
            // code is asked for.
            app.Run("tap activity_login_recupera_password_tv", "type uid_username_cf_et mario.rossi@example.it", "tap uid_username_cf_continue_btn");
            var otp = app.Run("type choice_password_et Nuova2025", "type choice_password_conferma_et Nuova2025", "tap choice_password_continue_btn", "screen");
            Assert.Contains("activity: UIDOtpVerifyPasswordRecoveryActivity", otp);

            // A made-up code is refused. Chiudi closes that dialog before the issued code is
            // typed.
            var wrong = app.Run("type otp_recovery_code_et 12345678", "tap otp_recovery_continue_btn", "screen");
            Assert.Contains("\"Codice non valido\"", wrong);
            var done = app.Run("tap Chiudi", "type otp_recovery_code_et " + backend.Otp("mario.rossi@example.it"), "tap otp_recovery_continue_btn", "screen");
            Assert.Contains("activity: ThankYouWhiteActivity", done);

            var login = app.Run("tap thank_you_gold_first_btn", "screen");
            Assert.Contains("activity: LoginActivity", login);
            Assert.Contains("\"Credenziali aggiornate\"", login);
            app.Run("tap ok");
            // The old password does not reach home; it ends on ThankYouActivity. firstButton and
            // ok close it, and the one-second wait spaces the next taps.
            Assert.Contains("activity: ThankYouActivity", LogIn(app, "mario.rossi@example.it", "Energia2024!"));
            app.Run("tap firstButton", "tap ok", "wait 1000");
            // Only the new password reaches HomeActivity.
            Assert.Contains("activity: HomeActivity", LogIn(app, "mario.rossi@example.it", "Nuova2025"));
        }

        [Fact]
        public void UsernameRecovery_ShowsTheUsernamesOfTheTaxCode_AndRefusesAnUnknownOne()
        {
            var app = ToLogin();
            // A tax code with no profile behind it is refused.
            var unknown = app.Run("tap activity_login_recupera_username_tv", "type uid_username_cf_et RSSMRA80A01H501X", "tap uid_username_cf_continue_btn", "screen");
            Assert.Contains("Non troviamo un profilo con questo codice fiscale", unknown);

            // A known code typed in lower case is found. The usernames come back masked.
            var found = app.Run("tap Chiudi", "type uid_username_cf_et rssmra80a01h501u", "tap uid_username_cf_continue_btn", "screen");
            Assert.Contains("activity: PageUsernameActivity", found);
            Assert.Contains("\"mar********@example.it\"", found);
            Assert.Contains("\"+39333****233\"", found);
        }

        [Fact]
        public void ChangingTheEmailUsername_AfterTheSmsCode_LetsTheNewEmailLogIn()
        {
            var app = ToLogin();
            app.Run("tap activity_login_recupera_username_tv", "type uid_username_cf_et BNCGLI85M41F205X", "tap uid_username_cf_continue_btn",
                "tap page_username_modify_email_tv");
            // The SMS code goes to the profile's phone before the e-mail can be changed.
            app.Run("type otp_recovery_code_et " + backend.Otp("+393404445566"), "tap otp_recovery_continue_btn");
            // An address made invalid after its confirmation matched cannot go on.
            Assert.Contains("email_recovery_continue_btn: Button \"Continua\" disabled", app.Run("type email_recovery_et luca.verdi@example.it",
                "type email_recovery_conferma_et luca.verdi@example.it", "type email_recovery_et luca.verdi@", "screen"));
            // An address that another profile already uses is refused.
            var taken = app.Run("type email_recovery_et luca.verdi@example.it", "type email_recovery_conferma_et luca.verdi@example.it", "tap email_recovery_continue_btn", "screen");
            Assert.Contains("già associata a un altro profilo", taken);
            app.Run("tap Chiudi", "type email_recovery_et giulia.b@example.it", "type email_recovery_conferma_et giulia.b@example.it", "tap email_recovery_continue_btn");
            // The new address is confirmed with the code sent to it, and the flow ends on the
            // log-in screen.
            var done = app.Run("type otp_recovery_code_et " + backend.Otp("giulia.b@example.it"), "tap otp_recovery_continue_btn", "tap thank_you_gold_first_btn", "tap ok", "screen");
            Assert.Contains("activity: LoginActivity", done);
            // Giulia still owes strong authentication: the new e-mail and her password are accepted.
            Assert.Contains("activity: StrongAuthenticationActivity", LogIn(app, "giulia.b@example.it", "Sole2024!"));
        }

        [Fact]
        public void CustomerMissingAPhone_CompletesTheProfile_AndNextLogsInStraightHome()
        {
            var app = ToLogin();
            // This customer's profile has no phone, so the log-in leads to the profile completion.
            var start = LogIn(app, "anna.gallo@example.it", "Mare2024!");
            Assert.Contains("activity: StartFlowCompleteProfileActivity", start);
            // A number that another profile holds is refused.
            var taken = app.Run("tap start_complete_profile_btn", "type phone_recovery_et 3331112233", "tap phone_recovery_continue_btn", "screen");
            Assert.Contains("\"Il numero inserito è già associato a un altro profilo.\"", taken);
            app.Run("tap Chiudi", "type phone_recovery_et 3201234567", "tap phone_recovery_continue_btn");
            var done = app.Run("type otp_recovery_code_et " + backend.Otp("+393201234567"), "tap otp_recovery_continue_btn", "screen");
            Assert.Contains("\"Il tuo Profilo Unico è completo.\"", done);
            Assert.Contains("activity: HomeActivity", app.Run("tap thank_you_gold_first_btn", "screen"));

            // A new session logs in with the phone number as username and goes straight home, with
            // no completion step.
            var again = new AppSession(backend.Url);
            again.Run("tap activity_tour_LeftText", "tap activity_snodo_accediButton");
            Assert.Contains("activity: HomeActivity", LogIn(again, "+393201234567", "Mare2024!"));
        }

        [Fact]
        public void MigrationCode_LeadsTheCustomerWithOldAccountsToTheMergePage()
        {
            var app = ToLogin();
            // This customer's log-in opens the merge web page directly.
            Assert.Contains("activity: WebViewFEActivity", LogIn(app, "marco.ferri@example.it", "Fiume2024!"));
            // The page's stopLoader callback is played with 'page js'. The screen then shows the
            // uniqueid-merge page.
            Assert.Contains("uniqueid-merge", app.Run("page js EEMWA.callBackJSMerge {\"REQUEST_ACTION\":\"stopLoader\"}", "screen"));

            // Paolo's old account lacks the consents, the tax code and the phone: the last of them leads to the merge page.
            app = ToLogin();
            LogIn(app, "paolo.neri@example.it", "Luna2024!");
            // Each missing item is answered on its own screen, in order: the consent row, the tax
            // code, then the phone. One-second waits space the taps.
            app.Run("tap conferma_first_btn", "wait 1000", "row activity_termini_and_conditions_rv 0", "tap cta_btn", "wait 1000",
                "type activity_codice_fiscale_et_cf NREPLA80A01H501X", "tap cta_btn", "wait 1000",
                "type Form_Parte_1_personalNameTextField 3471112233", "tap Form_Parte_1_nextButton", "wait 1000");
            Assert.Contains("uniqueid-merge", app.Run("page js EEMWA.callBackJSMerge {\"REQUEST_ACTION\":\"stopLoader\"}", "screen"));
            // endWithSuccess hands back the migration token held by the session manager. After the
            // 2.5-second wait, the app is on its home.
            var home = app.Run("page js EEMWA.callBackJSMerge {\"REQUEST_ACTION\":\"endWithSuccess\",\"RESULT\":\"" + NewLoyalty.Managers.SessionManager.Instance.MigrationToken + "\"}", "wait 2500", "screen");
            Assert.Contains("activity: HomeActivity", home);
        }
    }
}
