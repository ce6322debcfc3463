/*
 * Checks the home reached after log-in: which supply cards each customer gets, a card order saved
 * from the order page, deep links and notifications, a session the backend no longer knows, a
 * maintenance notice and the survey. Most tests share the fixture's backend. Tests that change the
 * backend's config or restart it start their own BackendProcess and dispose of it at the end, so
 * the change stays inside that test. The other test classes also use LogIn to get past the tour
 * and the log-in form.
 */
using System;
using System.Text.Json.Nodes;
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// The home after log-in: the customer's supply cards (reloaded by pull-to-refresh), their order,
    /// navigation from a link, the maintenance notice, the in-app survey and a refused card list.
    /// </summary>
    public class HomeTests : IClassFixture<BackendProcess>
    {
        private readonly BackendProcess backend;

        public HomeTests(BackendProcess backend)
        {
            this.backend = backend;
        }

        /// <summary>
        /// Skips the tour, opens the log-in form from the entry screen and submits the credentials,
        /// then polls the screen. After that it runs the given steps, or just "screen" when none
        /// are given, and returns Run's output. For example, passing "row fornitureRv 0" returns
        /// the screen after the first card has opened.
        /// </summary>
        internal static string LogIn(AppSession app, string username, string password, params string[] then)
        {
            app.Run("tap activity_tour_LeftText", "tap activity_snodo_accediButton", "type activity_login_username_et " + username,
                "type activity_login_password_et " + password, "tap activity_login_accedi_btn");
            // The log-in has answered when another screen or a dialog shows; the next screen's data follows.
            app.WaitUntil(screen => !screen.Contains("activity: LoginActivity") || screen.Contains("dialog:"));
            return app.Run(then.Length > 0 ? then : new[] { "screen" });
        }

        [Fact]
        public void EachCustomerSeesTheirOwnSupplies()
        {
            var app = new AppSession(backend.Url);
            var mario = LogIn(app, "mario.rossi@example.it", "Energia2024!");
            Assert.Contains("activity: HomeActivity", mario);
            Assert.Contains("row 0: \"Casa\" | \"da pagare\"", mario);
            Assert.Contains("row 1: \"Casa gas\" | \"regolare\"", mario);
            Assert.DoesNotContain("Gas Milano", mario);
            // Pull-to-refresh drops the backend's account cache, then the cards load again.
            Assert.Contains("row 1: \"Casa gas\" | \"regolare\"", app.Run("pull swipeContainer", "screen"));
            // The refresh is checked twice: by the backend's clear call and by the cards shown
            // again.
            Assert.True(backend.Logged("GET /msa/web/pag/v1/sap/clear -> 200"));

            // Giulia's account needs the client-number check, so her number is typed on that
            // screen before the home shows.
            var giulia = LogIn(new AppSession(backend.Url), "giulia.bianchi@example.it", "Sole2024!",
                "type activity_strong_auth_client_number_et 320000002", "tap activity_strong_auth_accedi_btn", "screen");
            Assert.Contains("row 1: \"Gas Milano\" | \"non regolare\"", giulia);
            Assert.DoesNotContain("Casa gas", giulia);
        }

        [Fact]
        public void DraggedOrderIsTheOrderOfTheHome()
        {
            var app = new AppSession(backend.Url);
            // Row 5 of the home list opens the card-order page, where Fibra is third.
            LogIn(app, "mario.rossi@example.it", "Energia2024!", "row fornitureRv 5");
            Assert.Contains("row 2: \"Fibra\"", app.Run("screen"));
            // Dragging row 2 to row 0 and saving puts Fibra first and moves Casa down by one.
            var home = app.Run("drag order_rv 2 0", "tap order_save_btn", "screen");
            Assert.Contains("activity: HomeActivity", home);
            Assert.Contains("row 0: \"Fibra\"", home);
            Assert.Contains("row 1: \"Casa\"", home);
        }

        [Fact]
        public void DeepLinkAndNotificationOpenTheirPage()
        {
            var app = new AppSession(backend.Url);
            LogIn(app, "mario.rossi@example.it", "Energia2024!");
            // The notification extra T101 opens the detail of bill B25000155.
            var bill = app.Run("open HomeActivity PUTEXTRA_CURRENT_NOTIFICATION=T101", "screen");
            Assert.Contains("info_generiche_numero_tv: TextView \"B25000155\"", bill);
            var account = app.Run("open HomeActivity PUTEXTRA_DEEPLINK_TYPE=ACCOUNT", "screen");
            Assert.DoesNotContain("dettaglio_bolletta", account);
            Assert.Contains("Profilo Unico", account);
        }

        [Fact]
        public void ExpiredSessionRefusesTheCardsWithTheAppsMessage()
        {
            // This test has its own backend because Restart would also affect the other tests
            // sharing the fixture's backend.
            using var restarted = new BackendProcess();
            var app = new AppSession(restarted.Url);
            LogIn(app, "mario.rossi@example.it", "Energia2024!");
            restarted.Restart();
            var refused = app.Run("row fornitureRv 5", "screen");
            // The cards call is answered with 200, yet the app shows a dialog about the session,
            // so the refusal is carried in the body of the answer.
            Assert.True(restarted.Logged("v3/getcards -> 200"));
            Assert.Contains("dialog:", refused);
            Assert.Contains("sessione", refused);
        }

        [Fact]
        public void MaintenanceNoticeShowsUntilTheCustomerDismissesIt()
        {
            // WithConf gives a backend whose served config has been changed by the action; here
            // the action turns on an extraordinary maintenance notice with its texts.
            using var maintenance = BackendProcess.WithConf(conf => conf["app"]["disservice"]["manutenzioneStraordinaria"] = new JsonObject
            {
                ["isClosed"] = true, ["eventID"] = "EV-2025-1", ["titleMessage"] = "Manutenzione straordinaria",
                ["bodyMessage"] = "Stasera alcuni servizi non saranno disponibili.", ["footerMessage"] = "Non mostrare più"
            });
            var app = new AppSession(maintenance.Url);
            LogIn(app, "mario.rossi@example.it", "Energia2024!");
            var notice = app.WaitFor("activity: DisserviceActivity");
            Assert.Contains("activity: DisserviceActivity", notice);
            Assert.Contains("Manutenzione straordinaria", notice);
            Assert.Contains("activity: HomeActivity", app.Run("tap footerLabelTv", "screen"));

            // A second start on the same data directory goes straight to the home with no notice,
            // so the dismissal is kept on the device.
            var again = new AppSession(maintenance.Url, app.DataDir);
            again.WaitFor("row 0: \"Casa\"");
            Assert.Contains("activity: HomeActivity", again.Run("screen"));
        }

        [Fact]
        public void SurveyVoteReachesTheEventService()
        {
            using var survey = BackendProcess.WithConf(conf => conf["app"]["questions"] = new JsonObject
            {
                ["nps1"] = new JsonObject { ["title"] = "La tua opinione", ["question"] = "Quanto ti piace l'app?", ["button"] = "Invia", ["hidden"] = false }
            });
            var app = new AppSession(survey.Url);
            LogIn(app, "mario.rossi@example.it", "Energia2024!");
            var rate = app.WaitFor("activity: RateActivity");
            Assert.Contains("activity: RateActivity", rate);
            Assert.Contains("rate_send_btn: Button \"Invia\" disabled", rate);
            // A vote enables Invia; the backend logs the question key together with the vote, here
            // 4.
            var home = app.Run("tap rate_vote_4", "tap rate_send_btn", "screen");
            Assert.Contains("activity: HomeActivity", home);
            Assert.True(survey.Logged("survey nps1 answered 4"));
        }
    }
}
