/*
 * Creates accounts from the entry screen and checks the rules of each step, both on screen and in
 * the backend's log. ToTaxCode takes a session from the tour through terms, e-mail, phone and name
 * to the tax-code step. ToOtp goes on through the tax code and the password to the SMS-code step,
 * so tests can stop or branch at either point. Most tests share the class fixture's backend. The
 * one that restarts a backend makes its own, which leaves the shared one untouched.
 */
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// Creating an account from the entry screen (terms, e-mail, phone, name, tax code, password, SMS
    /// code), the tax-code rules, an e-mail already registered and the consents owed after a log-in.
    /// </summary>
    public class RegistrationTests : IClassFixture<BackendProcess>
    {
        private readonly BackendProcess backend;

        public RegistrationTests(BackendProcess backend)
        {
            this.backend = backend;
        }

        /// <summary>
        /// From the entry screen to the tax-code step, with the required consent ticked.
        /// </summary>
        private static string ToTaxCode(AppSession app, string email, string phone, string name, string surname)
        {
            // Skips the tour, picks Crea account, then Inizia.
            app.Run("tap activity_tour_LeftText", "tap activity_snodo_creaAccountButton", "tap activity_creaaccount_button_inizia");
            // Continua stays disabled until the first terms row, the required consent, is ticked.
            Assert.Contains("cta_btn: Button \"Continua\" disabled", app.Run("screen"));
            return app.Run("row activity_termini_and_conditions_rv 0", "tap cta_btn",
                "type activity_email_et_email " + email, "type activity_email_et_email_conferma " + email, "tap cta_btn",
                "type Form_Parte_1_personalNameTextField " + phone, "tap Form_Parte_1_nextButton",
                "type activity_nome_cognome_et_nome " + name, "type activity_nome_cognome_et_cognome " + surname, "tap cta_btn", "screen");
        }

        /// <summary>
        /// Types the tax code and the password Nuova2024! twice. The returned screen shows where
        /// the password step led.
        /// </summary>
        private static string ToOtp(AppSession app, string cf)
        {
            return app.Run("type activity_codice_fiscale_et_cf " + cf, "tap cta_btn",
                "type activity_password_et_password Nuova2024!", "type activity_password_et_conferma_password Nuova2024!", "tap cta_btn", "screen");
        }

        [Fact]
        public void NewCustomer_RegistersFromSnodo_AndTheAccountLogsIn()
        {
            var app = new AppSession(backend.Url);
            Assert.Contains("activity: UIDCodiceFiscaleActivity", ToTaxCode(app, "luca.marino@example.it", "3471234567", "Luca", "Marino"));
            // The tax code is typed in lower case here and still accepted.
            Assert.Contains("activity: UIDOTPActivity", ToOtp(app, "mrnlcu88r09f839n"));

            // A wrong code is refused, and the session stays on the code step. ok closes the
            // dialog.
            var wrong = app.Run("type activity_otp_et_otp 000000", "tap cta_btn", "screen");
            Assert.Contains("non è corretto", wrong);
            Assert.Contains("activity: UIDOTPActivity", wrong);

            // The backend is asked for the code by the number in international form: +39 followed
            // by the digits typed in ToTaxCode.
            var thanks = app.Run("tap ok", "type activity_otp_et_otp " + backend.Otp("+393471234567"), "tap cta_btn", "screen");
            Assert.Contains("activity: ThankYouWhiteActivity", thanks);
            Assert.Contains("luca.marino@example.it", thanks);

            // The new account logs in at once with its e-mail and the password set in ToOtp.
            var home = app.Run("tap thank_you_gold_registation", "type activity_login_username_et luca.marino@example.it",
                "type activity_login_password_et Nuova2024!", "tap activity_login_accedi_btn", "screen");
            Assert.Contains("activity: HomeActivity", home);
        }

        [Fact]
        public void NewCodeRefused_ShowsTheServiceAlert()
        {
            // using disposes this backend when the test ends. Restarting it leaves the fixture's
            // backend running for the other tests.
            using var own = new BackendProcess();
            var app = new AppSession(own.Url);
            ToTaxCode(app, "sara.conti@example.it", "3471234570", "Sara", "Conti");
            Assert.Contains("activity: UIDOTPActivity", ToOtp(app, "CNTSRA90B42F205H"));
            // The restarted backend no longer knows the account check the new code is asked with.
            own.Restart();
            // Asking for a new code through the footer link then fails with the service alert.
            Assert.Contains("Servizio temporaneamente non disponibile", app.Run("tap activity_otp_tv_footer", "screen"));
        }

        [Fact]
        public void TaxCode_IsCheckedAgainstTheName_AndComputedByTheItalianRules()
        {
            var app = new AppSession(backend.Url);
            ToTaxCode(app, "francesca.esposito@example.it", "3489876543", "Francesca", "Esposito");

            // Another person's code, then the right letters with a wrong check character.
            Assert.Contains("non risulta coerente con il nominativo", app.Run("type activity_codice_fiscale_et_cf RSSMRA80A01H501U", "tap cta_btn", "screen"));
            // conferma_first_btn closes the previous error before the next code is typed.
            Assert.Contains("non risulta valido", app.Run("tap conferma_first_btn", "type activity_codice_fiscale_et_cf SPSFNC85C55Z110A", "tap cta_btn", "screen"));

            // Born abroad, female, a name of more than three consonants.
            var computed = app.Run("tap conferma_first_btn", "tap activity_codice_fiscale_tv_footer", "tap activity_calcola_cf_tv_sesso", "row dialog_select_list 1",
                "type activity_calcola_cf_et_data 15/03/1985", "tap activity_calcola_cf_tv_nato_italia", "row dialog_select_list 1",
                "type activity_calcola_cf_et_stato Fra", "row dialog_select_list 0", "tap cta_btn", "screen");
            // Computing the code returns to the tax-code step with the field filled in.
            Assert.Contains("activity: UIDCodiceFiscaleActivity", computed);
            // The computed code differs from the one refused above only in its last, check
            // character.
            Assert.Contains("activity_codice_fiscale_et_cf: TextInputEditText \"SPSFNC85C55Z110K\"", computed);
            // The computed code passes and leads on to the password step.
            Assert.Contains("activity: UIDPasswordActivity", app.Run("tap cta_btn", "screen"));
        }

        [Fact]
        public void EmailMadeInvalid_DisablesTheStep_CapitalNamesPass_AndTheTaxCodeFollowsTheLastBirthPlace()
        {
            var app = new AppSession(backend.Url);
            app.Run("tap activity_tour_LeftText", "tap activity_snodo_creaAccountButton", "tap activity_creaaccount_button_inizia",
                "row activity_termini_and_conditions_rv 0", "tap cta_btn",
                "type activity_email_et_email sara.gialli@example.it", "type activity_email_et_email_conferma sara.gialli@example.it");
            // Breaking the e-mail after both fields had matched disables Continua again.
            Assert.Contains("cta_btn: Button \"Continua\" disabled", app.Run("type activity_email_et_email sara.gialli@", "screen"));

            // Name and surname typed in capitals are accepted.
            var taxCode = app.Run("type activity_email_et_email sara.gialli@example.it", "tap cta_btn",
                "type Form_Parte_1_personalNameTextField 3471234569", "tap Form_Parte_1_nextButton",
                "type activity_nome_cognome_et_nome SARA", "type activity_nome_cognome_et_cognome GIALLI", "tap cta_btn", "screen");
            Assert.Contains("activity: UIDCodiceFiscaleActivity", taxCode);

            // Born in Roma, then the answer changed to born abroad: the code takes the country's.
            var computed = app.Run("tap activity_codice_fiscale_tv_footer", "tap activity_calcola_cf_tv_sesso", "row dialog_select_list 1",
                "type activity_calcola_cf_et_data 15/03/1985", "tap activity_calcola_cf_tv_nato_italia", "row dialog_select_list 0",
                "tap activity_calcola_cf_tv_provincia", "row dialog_select_list 0", "tap activity_calcola_cf_tv_comune", "row dialog_select_list 0",
                "tap activity_calcola_cf_tv_nato_italia", "row dialog_select_list 1",
                "type activity_calcola_cf_et_stato Fra", "row dialog_select_list 0", "tap cta_btn", "screen");
            // Only the prefix is checked. It ends with the same characters after the date as the
            // born-abroad code in the previous test, so the later answer replaced Roma's.
            Assert.Contains("activity_codice_fiscale_et_cf: TextInputEditText \"GLLSRA85C55Z110", computed);
        }

        [Fact]
        public void EmailAlreadyRegistered_ShowsTheExistingProfilePage_AndTheExitConfirmationLeaves()
        {
            var app = new AppSession(backend.Url);
            // The e-mail belongs to an existing profile, while the phone, name and tax code typed
            // are new.
            ToTaxCode(app, "mario.rossi@example.it", "3395554433", "Sara", "Conti");
            ToOtp(app, "CNTSRA90B42F205H");
            // The e-mail already in use is reported only after the SMS code.
            var exists = app.Run("type activity_otp_et_otp " + backend.Otp("+393395554433"), "tap cta_btn", "screen");
            Assert.Contains("activity: ConfermaActivity", exists);
            Assert.Contains("già associata a un Profilo Unico", exists);

            // Confirming goes back to the e-mail step. back then asks whether to leave, and
            // confirming that returns to the entry screen.
            Assert.Contains("activity: UIDEmailActivity", app.Run("tap conferma_first_btn", "screen"));
            Assert.Contains("Confermi di voler uscire?", app.Run("tap back_btn", "screen"));
            Assert.Contains("activity: SnodoActivity", app.Run("tap conferma_first_btn", "screen"));
            // The backend logs no account created for the e-mail that was already taken.
            Assert.False(backend.Logged("created for mario.rossi@example.it"));
        }

        [Fact]
        public void CustomerOwingAConsent_AnswersItAfterLogIn_AndReachesHome()
        {
            var app = new AppSession(backend.Url);
            // This customer owes the commercial-communications consent, shown unticked, so the
            // log-in stops at the terms.
            var terms = HomeTests.LogIn(app, "anna.russo@example.it", "Mare2024!");
            Assert.Contains("activity: UIDTerminiCondizioniActivity", terms);
            Assert.Contains("row 0: \"[ ] Comunicazioni commerciali\"", terms);

            // Ticking it and going on sends the consent for her account, and the app reaches home.
            Assert.Contains("activity: HomeActivity", app.Run("row activity_termini_and_conditions_rv 0", "tap cta_btn", "screen"));
            Assert.True(backend.Logged("v1/account/EVX-0005/consent -> 200"));
        }
    }
}
