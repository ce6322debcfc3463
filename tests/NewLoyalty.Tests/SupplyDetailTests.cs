/*
 * Checks a supply's detail screen and the operations opened from it, using scripted app commands
 * against one shared backend. Two log-in helpers build sessions for the two test customers, and
 * one of them answers the strong-authentication step. Assertions read the screen dump and the
 * backend's request log; the archive test also reads the PDF file handed to a viewer. Tests that
 * change data, such as the alias or the notifications marked read, check again from a fresh
 * session, which shows the change was kept by the backend.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// A supply's detail from its home card: bills and amounts, alias, bill archive and PDF, the
    /// self-reading, correction and paperless-bill operations, the subscription's notifications and
    /// the activation timelines.
    /// </summary>
    public class SupplyDetailTests : IClassFixture<BackendProcess>
    {
        private readonly BackendProcess backend;

        public SupplyDetailTests(BackendProcess backend)
        {
            this.backend = backend;
        }

        /// <summary>
        /// This helper logs in and then runs the given commands. With no commands it passes a
        /// single "wait 1", so LogIn always receives at least one step.
        /// </summary>
        private AppSession Mario(params string[] then)
        {
            var app = new AppSession(backend.Url);
            HomeTests.LogIn(app, "mario.rossi@example.it", "Energia2024!", then.Length > 0 ? then : new[] { "wait 1" });
            return app;
        }

        /// <summary>
        /// This helper logs in the customer whose log-in asks for strong authentication and answers
        /// it with the client number. It opens no supply.
        /// </summary>
        private AppSession Giulia()
        {
            var app = new AppSession(backend.Url);
            HomeTests.LogIn(app, "giulia.bianchi@example.it", "Sole2024!",
                "type activity_strong_auth_client_number_et 320000002", "tap activity_strong_auth_accedi_btn");
            return app;
        }

        [Fact]
        public void CardDetail_ShowsThatSupplysBillsAndAmounts()
        {
            var app = Mario();
            // Row 1 opens the gas supply. Its bills come from the invoices and dettaglioFattura
            // calls, and both must have logged 200.
            var gas = app.Run("row fornitureRv 1", "screen");
            Assert.Contains("rightTv: TextView \"410000001\"", gas);
            Assert.Contains("row 1: \"Gen/Mar 2025\" | \"112,60 €\" | \"Scaduta il 30.04.2025\" | \"Pagata\"", gas);
            Assert.Contains("headerTv: TextView \"Importi ultime bollette\"", gas);
            Assert.Contains("bgf_view: BarGraficoFornituraView", gas);
            // The bar graph view is present but the cost chart's text is not, which separates the
            // two kinds of chart.
            Assert.DoesNotContain("Il grafico dei costi", gas);
            Assert.Contains("row 0: \"Autolettura\" | \"Ultima lettura 30.04.2025\"", gas);
            Assert.True(backend.Logged("v1/invoices -> 200") && backend.Logged("v1/sap/dettaglioFattura -> 200"));

            // The Ore Free supply: its own bill to pay, in its multi-bill, and the Ore Free sections.
            var luce = app.Run("back", "wait 1000", "row fornitureRv 0", "screen");
            Assert.Contains("rightTv: TextView \"310000001\"", luce);
            Assert.Contains("row 1: \"Mar/Apr 2025\" | \"76,15 €\" | \"Scade il 26.05.2099\" | \"Da pagare\" | \"Inclusa nella Bolletta Unica n. P25000155\"", luce);
            Assert.Contains("headerTv: TextView \"Gestisci Ore Free\"", luce);
            Assert.DoesNotContain("112,60", luce);
        }

        [Fact]
        public void AliasScreen_RefusesAnEmptyAlias_ThenTheNewAliasShowsInTheDetailAndOnTheCard()
        {
            var app = Mario("row fornitureRv 1", "tap action_modifica");
            Assert.Contains("activity_modifica_alias_et: EditText \"", app.Run("screen"));

            // Typing an empty value clears the field. Saving is refused on the same screen, and no
            // alias request reaches the backend.
            var refused = app.Run("type activity_modifica_alias_et ", "tap activity_modifica_alias_salva_btn", "screen");
            Assert.Contains("activity: ModificaAliasActivity", refused);
            Assert.Contains("Imposta prima tutti i campi", refused);
            Assert.False(backend.Logged("forniture/alias"));

            // Tapping ok first dismisses the refusal dialog; then the new alias is typed and
            // saved.
            var detail = app.Run("tap ok", "type activity_modifica_alias_et Gas di casa", "tap activity_modifica_alias_salva_btn", "screen");
            Assert.Contains("collapsing_toolbar: CollapsingToolbarLayout \"Gas di casa\"", detail);
            Assert.Contains("row 1: \"Gas di casa\"", app.Run("back", "screen"));
            // A new session's home list shows the alias, which proves the backend stored it.
            Assert.Contains("row 1: \"Gas di casa\"", Mario("screen").Run("screen"));
        }

        [Fact]
        public void BillArchive_ListsTheSupplysBills_AndAMultiBillOpensItsPdf()
        {
            var app = Mario("row fornitureRv 0");
            // Row 2 of the bills list opens the archive. It holds only this supply's bills,
            // grouped under year rows.
            var archive = app.Run("row bolletteRv 2", "screen");
            Assert.Contains("fragment_storico_bollette_title_tv: TextView \"Archivio Bollette\"", archive);
            Assert.Contains("row 0: \"Da pagare\"", archive);
            Assert.Contains("\"76,15 €\"", archive);
            Assert.Contains("row 2: \"2025\"", archive);
            Assert.Contains("\"84,30 €\" | \"Scaduta il 25.03.2025\" | \"Pagata\"", archive);
            Assert.DoesNotContain("112,60", archive);

            // The regex captures the file path from the VIEW intent in group 1, and the match must
            // succeed before that path is read.
            var pdf = Regex.Match(app.Run("tap MultibillTextView", "screen"), "intent: \"VIEW file://(\\S+\\.pdf)\"");
            Assert.True(pdf.Success);
            // Latin1 maps every byte to one character, so the binary PDF reads without decoding
            // errors and its header and plain-text strings can be matched.
            var text = File.ReadAllText(pdf.Groups[1].Value, System.Text.Encoding.Latin1);
            Assert.StartsWith("%PDF-", text);
            Assert.Contains("Bolletta Unica n. P25000155", text);
            Assert.Contains("Documento B25000155 del 05.05.2025", text);
        }

        [Fact]
        public void SelfReading_OpensTheDispositiveComponent_AndItsOutcomeRenewsTheWindow_ElseTheClosedWindowIsExplained()
        {
            // OnHtmlLoadCompleted stands in for the page reporting that it loaded, which the
            // component needs before it handles messages.
            var app = Mario("row fornitureRv 1", "row gestisciRv 0", "page js CSharp.OnHtmlLoadCompleted");
            Assert.Contains("sales_force_title_tv: TextView \"AUTOLETTURA\"", app.Run("screen"));
            // A startProcess followed by an OK endProcess completes the operation. The outcome
            // page's first button then returns to the supply.
            app.Run("page js CSharp.sendToApp {\"MESSAGE\":{\"REQUEST_ACTION\":\"startProcess\",\"FLOW_DATA\":{\"ID_PROCESSO\":\"P1\"}}}",
                "page js CSharp.sendToApp {\"MESSAGE\":{\"REQUEST_ACTION\":\"endProcess\",\"FLOW_DATA\":{\"ESITO\":\"OK\",\"CODICE_ESITO\":\"CRM-00001\"}}}");
            var back = app.Run("tap firstButton", "screen");
            Assert.Contains("row 0: \"Autolettura\" | \"Ultima lettura 30.04.2025\"", back);
            // The OK outcome makes the app call eliminacacheverifica before the supply is shown
            // again.
            Assert.True(backend.Logged("v1/eliminacacheverifica -> 200"));

            // For the other customer's supply the reading window is closed. A dialog gives the
            // window's dates, and the component never opens.
            var closed = Giulia().Run("row fornitureRv 1", "row gestisciRv 0", "screen");
            Assert.Contains("dialog: \"Autolettura non disponibile\" \"Potrai comunicare la lettura dal 25.04.2025 al 05.05.2025.\"", closed);
            Assert.DoesNotContain("SalesForceActivity", closed);
        }

        [Fact]
        public void CorrectionAndPaperlessBill_OpenTheirOperationsInTheDispositiveComponent()
        {
            // Row 3 of the manage list opens the correction landing page, and its button opens the
            // component titled for the correction.
            var app = Mario("row fornitureRv 1", "row gestisciRv 3");
            Assert.Contains("activity_landing_rettifica_title_page_tv: TextView \"Rettifica ultima bolletta\"", app.Run("screen"));
            Assert.Contains("sales_force_title_tv: TextView \"Rettifica bolletta\"", app.Run("tap activity_landing_rettifica_btn", "screen"));

            var giulia = Giulia();
            // On this supply, row 2 opens the paperless-bill section, which is already active with
            // the customer's email. Its footer opens the revocation.
            var active = giulia.Run("row fornitureRv 1", "row gestisciRv 2", "screen");
            Assert.Contains("fragment_bolletta_web_title_section_tv: TextView \"Bolletta Web è attiva\"", active);
            Assert.Contains("fragment_bolletta_web_email_tv: TextView \"giulia.bianchi@example.it\"", active);
            Assert.Contains("fragment_bolletta_web_dispositiva_btn: Button \"Modifica\"", active);
            Assert.Contains("sales_force_title_tv: TextView \"REVOCA BOLLETTA WEB\"", giulia.Run("tap fragment_bolletta_web_footer_tv", "screen"));
        }

        [Fact]
        public void NotificationMarkedRead_StaysRead_AndTheActivationTimelinesShow()
        {
            var app = Giulia();
            var list = app.Run("row fornitureRv 0", "row rv_push 0", "screen");
            Assert.Contains("row 0: \"A maggio hai consumato 162 kWh dei 200 del tuo piano.\"", list);
            Assert.Contains("fragment_push_list_leggi_tutte_btn: Button \"Segna le notifiche come già lette\"", list);
            // After everything is marked read, the button is no longer in the dump.
            Assert.DoesNotContain("leggi_tutte_btn", app.Run("tap fragment_push_list_leggi_tutte_btn", "screen"));

            var again = Giulia();
            // A fresh log-in still shows no mark-all button, so the read state was kept by the
            // backend.
            Assert.DoesNotContain("leggi_tutte_btn", again.Run("row fornitureRv 0", "row rv_push 0", "screen"));

            // Two backs return to the home list, and the wait lets it settle before the fibre
            // supply's row is opened.
            var fibre = again.Run("back", "back", "wait 1000", "row fornitureRv 2", "screen");
            Assert.Contains("timeLineFornituraFibraView: TimeLineFornituraFibraView", fibre);
            Assert.Contains("row 1: \"Attivazione in corso\"", fibre);
            var luce = again.Run("back", "wait 1000", "row fornitureRv 3", "screen");
            Assert.Contains("row 1: \"Contratto in verifica\" | \"Stiamo verificando il contratto, Giulia.\"", luce);
            Assert.Contains("rightTv: TextView \"Subentro\"", luce);
        }
    }
}
