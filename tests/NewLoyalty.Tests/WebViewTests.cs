/*
 * Tests the app's web pages by sending JavaScript bridge calls with "page js" commands and reading
 * the screen dump. Where no screen offers a page, OnCurrentScreen runs the app's own opening code
 * on the UI thread of whatever activity is showing. The tests use it for the merge page and for a
 * self-reading component on another customer's supply. Message builds the sendToApp envelope of
 * the dispositive component, so tests can feed its start and end messages in order.
 */
using System;
using Android.Runtime;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility.Dispositive;
using NewLoyalty.Enumerators.Dispositive;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using NewLoyalty.Models.Dispositive;
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// The app's web pages: the FE web view and its bridge, the merge page's return, the dispositive
    /// component (configuration, outcome, abort).
    /// </summary>
    public class WebViewTests : IClassFixture<BackendProcess>
    {
        /// <summary>
        /// The email and password are separated by one space, and LogIn splits on it, so neither
        /// part may contain a space.
        /// </summary>
        private const string Mario = "mario.rossi@example.it Energia2024!";
        private readonly BackendProcess backend;

        public WebViewTests(BackendProcess backend)
        {
            this.backend = backend;
        }

        private static AppSession LogIn(BackendProcess backend, string credentials)
        {
            var app = new AppSession(backend.Url);
            var parts = credentials.Split(' ');
            HomeTests.LogIn(app, parts[0], parts[1]);
            return app;
        }

        /// <summary>
        /// What a screen the host cannot reach yet would do, run on the UI thread of the current screen.
        /// </summary>
        private static void OnCurrentScreen(Action<BaseActivity> action) => DeviceRuntime.Invoke(() => action((BaseActivity)DeviceRuntime.CurrentActivity));

        /// <summary>
        /// flowData is inserted raw between braces, so it must already be valid JSON members, for
        /// example "ID_PROCESSO":"P2".
        /// </summary>
        private static string Message(string action, string flowData) => "page js CSharp.sendToApp {\"MESSAGE\":{\"REQUEST_ACTION\":\"" + action + "\",\"FLOW_DATA\":{" + flowData + "}}}";

        /// <summary>
        /// The self-reading component for a supply the supply page cannot offer (another customer's), opened as
        /// the supply page opens it.
        /// </summary>
        private AppSession OpenSelfReading(string supply)
        {
            var app = LogIn(backend, Mario);
            OnCurrentScreen(activity =>
            {
                // The container is built and configured for the given supply, then opened through
                // the same helper call the supply page uses.
                var container = new SalesForceContainer(0, new SFWebViewSettings(SectionColor.MAGENTA, "Autolettura"));
                container.ConfigAutoread(supply);
                HomeHelperDroid.OpenSalesForceWebView(activity, container);
            });
            return app;
        }

        [Fact]
        public void EumetraCardOpensItsPage_AndThePageLogOutReturnsToSnodo()
        {
            var app = LogIn(backend, Mario);
            var page = app.Run("row fornitureRv 4", "screen");
            Assert.Contains("activity: WebViewFEActivity", page);
            Assert.Contains("web_view_fe_title_tv: TextView \"Il tuo contatore smart\"", page);
            Assert.Contains("WebView POST https://www.eumetra-portal.example/app body=\"token=", page);
            // Without a position on the device the page's getLocation gets its funcKO.
            Assert.Contains("last=\"javascript:ko();\"", app.Run("location off", "page js EEMWA.callBackJS ok | ko | AREA_CLIENTI | getLocation | {}", "screen"));

            // doLogin with empty callbacks makes the app log out through v1/logout; ok then
            // returns to Snodo.
            var logout = app.Run("page js EEMWA.callBackJS | | AREA_CLIENTI | doLogin | {}", "screen");
            Assert.True(backend.Logged("v1/logout -> 200"));
            Assert.Contains("Logout effettuato con successo", logout);
            Assert.Contains("activity: SnodoActivity", app.Run("tap ok", "screen"));
        }

        [Fact]
        public void EumetraPageMessages_CloseOrOpenTheSectionTheyName_AndOthersAreIgnored()
        {
            var app = LogIn(backend, Mario);
            // An Eumetra startProcess and a chat closeChat are both ignored, and the page stays
            // open.
            var ignored = app.Run("row fornitureRv 4", "page js EEMWA.callBackJSEumetra {\"REQUEST_ACTION\":\"startProcess\"}",
                "page js EEMWA.callBackJSChat {\"REQUEST_ACTION\":\"closeChat\"}", "screen");
            Assert.Contains("activity: WebViewFEActivity", ignored);
            Assert.Contains("activity: HomeActivity", app.Run("page js EEMWA.callBackJSEumetra {\"REQUEST_ACTION\":\"closeSurvey\"}", "screen"));
        }

        [Fact]
        public void MergePageReturn_LogsInWithTheMigrationToken()
        {
            var app = LogIn(backend, "paolo.neri@example.it Luna2024!");
            // The migration token is read after log-in. The merge return later sends it back, so
            // it must not be empty.
            var token = SessionManager.Instance.MigrationToken;
            Assert.False(string.IsNullOrEmpty(token));
            OnCurrentScreen(activity => activity.GoToMergeUID(UrlKeys.GetUrlMerge));
            // startProcess keeps the web view hidden. stopLoader shows it and hands the page the
            // migration operation through EEMWAR.receive.
            var hidden = app.Run("page js EEMWA.callBackJSMerge {\"REQUEST_ACTION\":\"startProcess\"}", "screen");
            Assert.Contains("activity: WebViewFEActivity", hidden);
            Assert.DoesNotContain("web_view_fe_wv", hidden);
            var shown = app.Run("page js EEMWA.callBackJSMerge {\"REQUEST_ACTION\":\"stopLoader\"}", "screen");
            Assert.Contains("WebView GET " + UrlKeys.GetUrlMerge, shown);
            Assert.Contains("EEMWAR.receive(", shown);
            Assert.Contains("\"TIPO_OPERAZIONE\":\"migrazione\"", shown);

            // endWithSuccess carrying the token makes the app log in through v3/loginstrong and
            // open Home.
            var home = app.Run("page js EEMWA.callBackJSMerge {\"REQUEST_ACTION\":\"endWithSuccess\",\"RESULT\":\"" + token + "\"}", "screen");
            Assert.True(backend.Logged("v3/loginstrong -> 200"));
            Assert.Contains("activity: HomeActivity", home);
        }

        [Fact]
        public void ClosingAStartedOperation_AsksToConfirm_ThenAbortsItAndClosesOnItsEnd()
        {
            var app = LogIn(backend, Mario);
            // After the started process P2, closing the component asks for confirmation instead of
            // closing.
            app.Run("row fornitureRv 1", "row gestisciRv 0", "page js CSharp.OnHtmlLoadCompleted", Message("startProcess", "\"ID_PROCESSO\":\"P2\""));
            Assert.Contains("activity: ConfermaActivity", app.Run("tap sales_force_close_iv", "screen"));
            // Confirming sends abortProcess to the page and keeps the component open. The KO
            // endProcess then closes it to Home without the outcome page.
            var aborting = app.Run("tap conferma_first_btn", "screen");
            Assert.Contains("activity: SalesForceActivity", aborting);
            Assert.Contains("abortProcess", aborting);
            var closed = app.Run(Message("endProcess", "\"ESITO\":\"KO\",\"CODICE_ESITO\":\"CRM-00002\""), "screen");
            Assert.Contains("activity: HomeActivity", closed);
            Assert.DoesNotContain("ThankYouActivity", closed);
        }

        [Fact]
        public void ASupplyThatIsNotTheCustomers_IsRefused_AndTheAlertClosesTheComponent()
        {
            // 330000004 is not among the logged-in customer's supplies. The configuration call
            // succeeds, but the app shows a dialog, and ok closes the component back to Home.
            var app = OpenSelfReading("330000004");
            var refused = app.WaitFor("dialog:");
            Assert.True(backend.Logged("v1/getdispositivesconfigurations -> 200"));
            Assert.Contains("dialog:", refused);
            Assert.Contains("activity: HomeActivity", app.Run("tap ok", "screen"));
        }
    }
}
