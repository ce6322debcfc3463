/*
 * Checks a subscription customer's supply screens through scripted AppSession commands: plan and
 * e-box amounts, the e-box archive, daily consumption by month, and plan changes on the
 * subscription and the Scegli Tu supply. Most tests share one BackendProcess through the class
 * fixture. The plan-change test starts its own backend because its change persists and would break
 * the Medium that other tests expect. Each test gets its session from the static helper, which
 * logs in with strong authentication and opens the chosen supply row.
 */
using System;
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// The subscription supply's plan, e-box and daily consumption, the plan change and its refusal,
    /// and the Scegli Tu plan change.
    /// </summary>
    public class SubscriptionTests : IClassFixture<BackendProcess>
    {
        /// <summary>
        /// This is the backend instance that xUnit creates once for the class. Its Logged method
        /// confirms which backend calls returned 200.
        /// </summary>
        private readonly BackendProcess backend;

        public SubscriptionTests(BackendProcess backend)
        {
            this.backend = backend;
        }

        /// <summary>
        /// Giulia's supply detail: the subscription (row 0) or the Scegli Tu supply (row 4). Her first
        /// log-in of a backend asks for strong authentication.
        /// </summary>
        private static AppSession Giulia(string backendUrl, int card)
        {
            // The helper takes the URL as a parameter rather than reading the field, which lets a
            // test pass its own backend. card is the fornitureRv row to open.
            var app = new AppSession(backendUrl);
            HomeTests.LogIn(app, "giulia.bianchi@example.it", "Sole2024!",
                "type activity_strong_auth_client_number_et 320000002", "tap activity_strong_auth_accedi_btn", "row fornitureRv " + card);
            // When card is 0, the helper waits for the subscription's plan label. Any other value
            // waits for the Scegli Tu supply's text, so callers pass 4 for that supply.
            app.WaitFor(card == 0 ? "piano_attivo_label" : "Visualizza il tuo piano attivo");
            return app;
        }

        [Fact]
        public void SubscriptionDetail_ShowsTheActivePlanAndTheEBox_WhoseArchiveListsTheReceipts()
        {
            var app = Giulia(backend.Url, 0);
            // Waiting on the e-box amount makes sure the asynchronously loaded figures are present
            // before the asserts run. The amount is split between two views, "+7" and ",60".
            var detail = app.WaitFor("amountIntegerPart: TextView \"+7\"");
            Assert.Contains("piano_attivo_label: TextView \"Medium\"", detail);
            Assert.Contains("importo_label: TextView \"49,00\"", detail);
            Assert.Contains("current: TextView \"175\"", detail);
            Assert.Contains("amountDecimalPart: TextView \",60\"", detail);

            app.Run("tap eBoxView/cardView");
            var archive = app.WaitFor("ebox_rv");
            Assert.Contains("row 0: \"Totale\" | \"Aggiornato con la tua ultima ricevuta\" | \"+7\" | \",60\"", archive);
            // This is a worked check of the balance: April adds 3,20 and leaves a balance of 3,20,
            // and May adds 4,40 for 3,20 + 4,40 = 7,60. That matches the detail's +7,60 and the
            // archive's Totale row.
            Assert.Contains("row 4: \"Maggio\" | \"+4,40 €\" | \"Saldo +7,60 €\"", archive);
            Assert.Contains("row 5: \"Aprile\" | \"+3,20 €\" | \"Saldo +3,20 €\"", archive);
            // The archive comes from the moneybox call for this client number and supply code.
            Assert.True(backend.Logged("moneybox/320000002/IT001E20000002 -> 200"));
        }

        [Fact]
        public void ChangingPlan_MakesItTheActivePlan_OnTheDetailAndInTheHistory()
        {
            using var own = new BackendProcess();
            var app = Giulia(own.Url, 0);
            app.Run("tap sezionePianoAttivoView/cardView");
            Assert.Contains("piano_title_plan_tv: TextView \"Piano attivo\"", app.WaitFor("Visualizza altri piani"));
            app.Run("tap piano_altri_btn");
            Assert.Contains("row 1: \"Medium\" | \"200 kWh al mese, 49,00 €\" | \"Il tuo piano attivo\"", app.WaitFor("piani_rv"));
            // Row 1 is the Medium plan currently in force, so row 2 opens a different plan, Large,
            // which can be confirmed.
            app.Run("row piani_rv 2");
            Assert.Contains("piano_label_tv: TextView \"Large\"", app.WaitFor("Scegli questo piano"));
            app.Run("tap piano_altri_btn", "tap conferma_first_btn");
            Assert.Contains("conferma_piano_title_tv: TextView \"Piano cambiato!\"", app.WaitFor("ConfermaCambioPianoActivity"));

            app.Run("tap conferma_piano_btn");
            var detail = app.WaitFor("piano_attivo_label: TextView \"Large\"");
            Assert.Contains("importo_label: TextView \"79,00\"", detail);
            // After the change, Large's price and the 350 kWh total replace Medium's 49,00 and
            // 200.
            Assert.Contains("total: TextView \"350\"", detail);
            // Opened again, the supply reads the new plan as its plan in force.
            app.Run("back", "wait 1000", "row fornitureRv 0");
            app.WaitFor("piano_attivo_label: TextView \"Large\"");
            app.Run("tap sezionePianoAttivoView/cardView");
            app.WaitFor("piano_storico_btn");
            app.Run("tap piano_storico_btn");
            // The history's first row is dated from today in dd.MM.yyyy, so the expected text
            // depends on the local date of the test run.
            Assert.Contains("row 0: \"Large\" | \"Dal " + DateTime.Today.ToString("dd.MM.yyyy") + "\"", app.WaitFor("piani_rv"));
        }

        [Fact]
        public void ChoosingThePlanInForce_IsRefused_AndShowsTheKoPage()
        {
            var app = Giulia(backend.Url, 0);
            // Row 0 of the manage list opens the plan list directly. Row 1 there is Medium, the
            // plan already in force, so confirming it leads to the KO page.
            app.Run("row gestisciRv 0");
            app.WaitFor("piani_rv");
            app.Run("row piani_rv 1");
            app.WaitFor("Scegli questo piano");
            app.Run("tap piano_altri_btn", "tap conferma_first_btn");
            var ko = app.WaitFor("ThankYouActivity");
            Assert.Contains("title: TextView \"Operazione non riuscita!\"", ko);
            Assert.Contains("firstButton: Button \"Torna alla fornitura\"", ko);
            // The KO page's first button returns to the supply, which still shows Medium.
            Assert.Contains("piano_attivo_label: TextView \"Medium\"", app.Run("tap firstButton", "screen"));
        }

        [Fact]
        public void DailyConsumption_OfEachMonth_IsTheDataOfItsDays()
        {
            var app = Giulia(backend.Url, 0);
            app.WaitFor("current: TextView");
            app.Run("tap sezioneConsumiEffettuatiView/cardView");
            // The consumption screen opens on May, the month of the detail's 175 kWh out of the
            // plan's 200.
            var may = app.WaitFor("consumi_giorno_tv");
            Assert.Contains("monthSub: TextView \"maggio 2025\"", may);
            Assert.Contains("consumi_consumption_tv: TextView \"175\"", may);
            Assert.Contains("consumi_total_tv: TextView \"di 200 kWh\"", may);
            Assert.Contains("consumi_giorno_tv: TextView \"31.05.2025: 6,3 kWh\"", may);

            // Tapping previous moves back one month, so April's total and its last day are shown.
            app.Run("tap previous");
            var april = app.WaitFor("aprile 2025");
            Assert.Contains("consumi_consumption_tv: TextView \"182\"", april);
            Assert.Contains("consumi_giorno_tv: TextView \"30.04.2025: 6,6 kWh\"", april);
            Assert.True(backend.Logged("dailyconsumption/320000002/IT001E20000002 -> 200"));

            // March from the month list: no day measured.
            app.Run("tap monthContainer", "row recyclerView 2");
            var march = app.WaitFor("marzo 2025");
            Assert.Contains("consumi_threshold_tv: TextView \"dati non disponibili\"", march);
            Assert.Contains("consumi_consumption_tv: TextView \"-\"", march);
        }

        [Fact]
        public void ScegliTuChange_IsConfirmed_ThenAnotherChangeThisMonthIsRefused()
        {
            var app = Giulia(backend.Url, 4);
            app.Run("row gestisciRv 0");
            var plans = app.WaitFor("scegli_tu_piani_rv");
            Assert.Contains("titleTv: TextView \"Scegli Tu Monoraria\"", plans);
            Assert.Contains("row 0: \"Scegli Tu Bioraria\"", plans);
            // Continua stays disabled until a plan row is selected.
            Assert.Contains("scegli_tu_continue_btn: Button \"Continua\" disabled", plans);

            app.Run("row scegli_tu_piani_rv 0", "tap scegli_tu_continue_btn");
            app.WaitFor("continueButton");
            app.Run("tap continueButton");
            Assert.Contains("title: TextView \"Piano cambiato!\"", app.WaitFor("ThankYouActivity"));

            // After the confirmed change, Bioraria heads the screen as the plan in force. Choosing
            // row 0 again leads to the already-requested page instead of a confirmation.
            app.Run("tap firstButton", "wait 1000", "row gestisciRv 0");
            var again = app.WaitFor("scegli_tu_piani_rv");
            Assert.Contains("titleTv: TextView \"Scegli Tu Bioraria\"", again);
            Assert.Contains("conferma_title_tv: TextView \"Cambio piano già richiesto\"", app.Run("row scegli_tu_piani_rv 0", "screen"));
        }
    }
}
