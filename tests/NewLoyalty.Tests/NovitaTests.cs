/*
 * Drives the app to the Novità tab and checks its messages and their read state, the
 * member-get-member promo, and the list of supplies read for third parties. Every test starts
 * through ToNovita, which logs in the same customer and leaves the enrolment before opening the
 * tab. Screens are matched as the text the 'screen' command returns, and rows are picked by index.
 */
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// The Novità tab: messages with their read state, the member-get-member promo, the third-party
    /// meter reading.
    /// </summary>
    public class NovitaTests : IClassFixture<BackendProcess>
    {
        private readonly BackendProcess backend;

        public NovitaTests(BackendProcess backend) => this.backend = backend;

        /// <summary>
        /// Logs the enrollable customer in, leaves the enrolment shown at the first log-in and opens Novità.
        /// </summary>
        private AppSession ToNovita()
        {
            var app = new AppSession(backend.Url);
            Assert.Contains("activity: IscrizioneLoyaltyStep2Activity", HomeTests.LogIn(app, "anna.ferri@example.it", "Stella2024!"));
            // back leaves the enrolment without enrolling, which makes the footer tab reachable.
            app.Run("back", "tap view_tab_footer_novitaLl");
            return app;
        }

        [Fact]
        public void MessageTapped_OpensItsTargetAndStaysReadAfterARestart()
        {
            var app = ToNovita();
            // Row 1 of novita_rv opens the messages, two of them unread at the start.
            var messages = app.Run("row novita_rv 1", "screen");
            Assert.Contains("messages_rv: RecyclerView 2 rows", messages);
            Assert.Contains("row 0: \"Ti aiutiamo in chat\"", messages);
            Assert.Contains("titleTv: TextView \"Supporto\"", app.Run("row messages_rv 0", "screen"));

            // A second session on the same DataDir restarts the app with its stored data, so the
            // read state has to outlive the first session.
            var again = new AppSession(backend.Url, app.DataDir);
            var unread = again.Run("tap view_tab_footer_novitaLl", "row novita_rv 1", "screen");
            Assert.Contains("messages_rv: RecyclerView 1 rows", unread);
            Assert.DoesNotContain("Ti aiutiamo in chat", unread);
        }

        [Fact]
        public void MgmPromo_OpensItsLanding_ItsRules_AndTheDispositiveThatSharesTheFriendCode()
        {
            var app = ToNovita();
            var landing = app.Run("tap MGM_Button", "screen");
            Assert.Contains("sub_title_tv: TextView \"Più amici, più vantaggi\"", landing);
            Assert.Contains("WebView GET https://www.energy-portal.example/mgm/regolamento.pdf", app.Run("tap regolamento_bt", "screen"));

            Assert.Contains("sales_force_title_tv: TextView \"PORTA I TUOI AMICI\"", app.Run("back", "tap cta_bt", "screen"));
            // The page's script calls are played with 'page js': first the load-complete callback,
            // then a requestGenMGM message carrying the friend code, which the app answers with a
            // SEND intent.
            var shared = app.Run("page js CSharp.OnHtmlLoadCompleted",
                "page js CSharp.sendToApp {\"message\":{\"REQUEST_ACTION\":\"requestGenMGM\",\"FLOW_DATA\":{\"CODICE_PROMO\":\"ANNA30\"}}}", "screen");
            Assert.Contains("intent: \"SEND\"", shared);
        }

        [Fact]
        public void ThirdPartySupply_AWrongNumberIsRefused_ARightOneJoinsTheList()
        {
            var app = ToNovita();
            Assert.Contains("autolettura_contoterzi_rv: RecyclerView 1 rows", app.Run("row novita_rv 3", "screen"));

            // A number the backend does not know ends on the error message.
            var refused = app.Run("tap cta_bt", "type userCode_Til 399999999", "tap cta_bt", "screen");
            Assert.Contains("Ops! Il codice non è corretto", refused);
            // firstButton closes the error and leaves the add-supply screen open for another
            // number.
            Assert.Contains("title_tv: TextView \"Aggiungi fornitura\"", app.Run("tap firstButton", "screen"));

            Assert.Contains("activity: SalesForceActivity", app.Run("type userCode_Til 420000002", "tap cta_bt", "screen"));
            // Leaving the flow and confirming the exit returns to the list, where the accepted
            // number now shows as a gas supply.
            var list = app.Run("back", "tap conferma_first_btn", "back", "screen");
            Assert.Contains("autolettura_contoterzi_rv: RecyclerView 2 rows", list);
            Assert.Contains("\"420000002\" | \"gas\"", list);
        }
    }
}
