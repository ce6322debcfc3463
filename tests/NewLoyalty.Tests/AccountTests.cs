/*
 * Tests of the Account tab, run by driving the app through AppSession against the backend process
 * that the class fixture shares across its tests. Each test starts a session, logs in through
 * HomeTests.LogIn, then sends device commands and asserts on the printed screen text, on the
 * backend's request log and on the preference files the app writes under its data directory. A
 * second AppSession on the same data directory is a restart with the stored preferences kept.
 */
using System.IO;
using System.Text.Json;
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// The Account tab: log out, profile deletion, biometric sign-in, the super user and the prospect home.
    /// </summary>
    public class AccountTests : IClassFixture<BackendProcess>
    {
        /// <summary>
        /// One BackendProcess serves every test of this class, so data changes such as the deleted
        /// profile stay visible to the other tests.
        /// </summary>
        private readonly BackendProcess backend;

        public AccountTests(BackendProcess backend)
        {
            this.backend = backend;
        }

        private static string LogIn(AppSession app, string username, string password) => HomeTests.LogIn(app, username, password);

        private static string Account(AppSession app) => app.Run("tap view_tab_footer_accountLl", "screen");

        /// <summary>
        /// A value of the device's preferences file of that name, or null.
        /// </summary>
        private static string Preference(AppSession app, string file, string key)
        {
            var path = Path.Combine(app.DataDir, "shared_prefs", file + ".json");
            // JsonElement.ToString gives "True" for a JSON true and the bare text for a string, so
            // an emptied token reads "" while a missing file or key reads null.
            return File.Exists(path) && JsonDocument.Parse(File.ReadAllText(path)).RootElement.TryGetProperty(key, out var value) ? value.ToString() : null;
        }

        [Fact]
        public void LogOutFromTheAccountMenu_ReachesSnodoAndTheNextStartStaysThere()
        {
            var app = new AppSession(backend.Url);
            LogIn(app, "mario.rossi@example.it", "Energia2024!");
            var menu = Account(app);
            Assert.Contains("row 2: \"Profilo Unico\"", menu);
            Assert.DoesNotContain("Riconoscimento biometrico", menu);

            // Without the biometric row, logout is row 7 of this menu; the biometric test's menu
            // has that extra row 3 and logs out with row 8.
            var alert = app.Run("row account_rv 7", "screen");
            Assert.Contains("Logout effettuato con successo", alert);
            Assert.Contains("activity: SnodoActivity", app.Run("tap ok", "screen"));
            Assert.True(backend.Logged("v1/logout -> 200"));
            Assert.Equal("", Preference(app, "NewLoyalty", "Login_token"));

            // The emptied Login_token keeps the restarted app on SnodoActivity instead of signing
            // in again.
            Assert.Contains("activity: SnodoActivity", new AppSession(backend.Url, app.DataDir).Run("screen"));
        }

        [Fact]
        public void DeletingTheProfile_ThanksLogsOutAndRefusesThatCustomersLogIn()
        {
            var app = new AppSession(backend.Url);
            LogIn(app, "elena.blu@example.it", "Mare2024!");
            Account(app);
            // The profile (v1/account) lists each username once, then the password.
            var profile = app.Run("row account_rv 2") + app.WaitFor("\"Password\"");
            Assert.Contains("profiloRv: RecyclerView 3 rows", profile);
            Assert.Contains("row 1: \"Username cellulare\"", profile);

            // The first tap only opens the confirmation page; going back from it must leave the
            // account untouched, which the absent DELETE in the log shows.
            Assert.Contains("activity: ConfermaActivity", app.Run("tap elimina_tv", "screen"));
            Assert.Contains("elimina_tv", app.Run("back", "screen"));
            Assert.False(backend.Logged("DELETE"));

            // Only the confirmation button sends the DELETE for the customer's id.
            var thanks = app.Run("tap elimina_tv", "tap conferma_first_btn", "screen");
            Assert.Contains("Il tuo Profilo Unico è stato cancellato.", thanks);
            Assert.True(backend.Logged("DELETE /msa/enelid/registration/v2/account/EVX-1401 -> 200"));
            Assert.Contains("Logout effettuato con successo", app.Run("tap firstButton", "screen"));
            Assert.Contains("activity: SnodoActivity", app.Run("tap ok", "screen"));

            // After deletion the same credentials are refused as wrong.
            var again = app.Run("tap activity_snodo_accediButton", "type activity_login_username_et elena.blu@example.it",
                "type activity_login_password_et Mare2024!", "tap activity_login_accedi_btn", "screen");
            Assert.Contains("le credenziali che hai fornito non sono corrette", again);
        }

        [Fact]
        public void WithASensor_TheFingerTurnsOnBiometricSignInAndSignsIn_UntilTooManyUnknownFingers()
        {
            // A fresh directory holding an empty fingerprint file is prepared before the first
            // start; with it, log-in ends on the biometric dialog.
            var dataDir = Directory.CreateTempSubdirectory("newloyalty-device").FullName;
            File.WriteAllText(Path.Combine(dataDir, "fingerprint"), "");
            var app = new AppSession(backend.Url, dataDir);
            Assert.Contains("dialog: \"Riconoscimento biometrico\"", LogIn(app, "mario.rossi@example.it", "Energia2024!"));
            // One failed finger does not abort the set-up; the following success stores
            // localauthattivato as true.
            app.Run("biometric fail", "biometric ok");
            Assert.Equal("True", Preference(app, "biometricsAbilitato", "localauthattivato"));
            Assert.Contains("row 3: \"Riconoscimento biometrico\"", Account(app));

            app.Run("row account_rv 8", "tap ok");
            // After logout, Accedi offers the finger instead of the credentials form.
            Assert.Contains("dialog: \"Riconoscimento biometrico\"", app.Run("tap activity_snodo_accediButton", "screen"));
            Assert.Contains("activity: HomeActivity", app.Run("biometric ok", "screen"));

            Account(app);
            app.Run("wait 1000", "row account_rv 8", "tap ok", "tap activity_snodo_accediButton");
            // Five failed fingers in a row lock biometrics out: the app falls back to
            // LoginActivity and switches the preference off.
            var locked = app.Run("biometric fail", "biometric fail", "biometric fail", "biometric fail", "biometric fail", "screen");
            Assert.Contains("Troppi tentativi", locked);
            Assert.Contains("activity: LoginActivity", locked);
            Assert.Equal("False", Preference(app, "biometricsAbilitato", "localauthattivato"));
        }

        [Fact]
        public void SuperUser_ChoosesTheCustomerOnItsScreen()
        {
            var app = new AppSession(backend.Url);
            Assert.Contains("activity: SuperUserActivity", LogIn(app, "assistenza.superuser@example.it", "Admin2024!"));

            // An e-mail with no customer behind it is rejected with an alert, which "tap ok"
            // dismisses before the retry.
            var unknown = app.Run("type activity_super_user_email_et nessuno@example.it", "tap activity_super_user_accedi_btn", "screen");
            Assert.Contains("Nessun cliente trovato con i dati inseriti.", unknown);

            var home = app.Run("tap ok", "type activity_super_user_email_et mario.rossi@example.it", "tap activity_super_user_accedi_btn", "screen");
            Assert.Contains("activity: HomeActivity", home);
            Assert.Contains("\"Casa\"", home);
            Assert.Equal("True", Preference(app, "NewLoyalty", "Set_SuperUser"));
        }

        [Fact]
        public void Prospect_LogsInToItsHomeAndAPromoOpensItsLink()
        {
            var app = new AppSession(backend.Url);
            var home = LogIn(app, "luca.verdi@example.it", "Vento2024!");
            Assert.Contains("activity: HomeProspectActivity", home);
            Assert.Contains("promoRv: RecyclerView 2 rows", home);
            // Row 1 of promoRv opens its promo's link as a VIEW intent.
            Assert.Contains("intent: \"VIEW https://www.energy-portal.example/offerte?prodotto=gas-sicuro", app.Run("row promoRv 1", "screen"));
        }
    }
}
