/*
 * Tests support before and after log-in against a backend whose support clock is fixed, which
 * makes chat and phone availability predictable. The fixture sets SupportClock only while its
 * backend starts and clears it in finally, so backends started later do not find it in the
 * environment. Pre-login tests reach support from the tour and Snodo; customer tests log in and
 * open the footer's support tab. Assertions read the screen dump for web-view requests and the
 * backend log for the calls behind them.
 */
using System;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// Support before and after log-in: FAQ and answers, live chat and VoIP availability from the
    /// backend's support timetable, the support form with the encrypted identifiers, "find us" with
    /// the device's position.
    /// </summary>
    public class SupportTests : IClassFixture<SupportTests.SharedBackend>
    {
        /// <summary>
        /// The backend asked on a Saturday at 10:00: the customers' chat is open; the pre-login chat and
        /// the customers' phone line (Monday to Friday) are closed; the pre-login phone line is off.
        /// </summary>
        public sealed class SharedBackend : IDisposable
        {
            public BackendProcess Backend { get; }

            public SharedBackend()
            {
                // The variable must be set before the backend starts, because it fixes the clock
                // at the Saturday time described above.
                Environment.SetEnvironmentVariable("SupportClock", "2025-06-07T10:00");
                try
                {
                    Backend = new BackendProcess();
                }
                finally
                {
                    // The variable is cleared in finally, so a failed start does not leave it set
                    // for other tests.
                    Environment.SetEnvironmentVariable("SupportClock", null);
                }
            }

            /// <summary>
            /// Disposing stops the backend when the class's tests are done.
            /// </summary>
            public void Dispose() => Backend.Dispose();
        }

        private readonly BackendProcess backend;

        public SupportTests(SharedBackend shared)
        {
            backend = shared.Backend;
        }

        private static AppSession PreLoginSupport(string url)
        {
            var app = new AppSession(url);
            // The tour's left text leads to Snodo, and its support button opens pre-login support.
            // The assert fails at once if that path changes.
            Assert.Contains("activity: SupportoLoginActivity", app.Run("tap activity_tour_LeftText", "tap activity_snodo_floatingLayout_supportButton", "screen"));
            return app;
        }

        private static AppSession CustomerSupport(string url)
        {
            var app = new AppSession(url);
            // Row 4 shows Chiamaci only on the customer's support list, which confirms the log-in
            // reached it.
            Assert.Contains("row 4: \"Chiamaci\"", HomeTests.LogIn(app, "mario.rossi@example.it", "Energia2024!", "tap view_tab_footer_supportoLl", "screen"));
            return app;
        }

        [Fact]
        public void PreLoginSupport_OpensTheFaqAndAnAnswer()
        {
            var app = PreLoginSupport(backend.Url);
            var faqs = app.Run("row supportoRv 1", "screen");
            // The FAQ list has exactly two rows, and the IBAN and hidden questions are left out of
            // it.
            Assert.Contains("faqRv: RecyclerView 2 rows", faqs);
            Assert.DoesNotContain("IBAN", faqs);
            Assert.DoesNotContain("Domanda nascosta", faqs);
            var answer = app.Run("row faqRv 1", "screen");
            Assert.Contains("titleTv: TextView \"Come leggo la bolletta?\"", answer);
            Assert.Contains("row 1: \"I consumi\" | \"Nella seconda pagina trovi le letture e i consumi fatturati.\"", answer);
        }

        [Fact]
        public void PreLoginChat_OutOfHours_ShowsTheLinesMessage_AndItsCtaOpensTheForm()
        {
            var app = PreLoginSupport(backend.Url);
            var chat = app.Run("row supportoRv 3", "screen");
            // Availability comes from the prelogin/dispoperatori call. At Saturday 10:00 the
            // pre-login chat is closed, and its weekday hours are shown.
            Assert.True(backend.Logged("prelogin/dispoperatori -> 200"));
            Assert.Contains("subTitleTv: TextView \"La chat è chiusa\"", chat);
            Assert.Contains("dal lunedì al venerdì dalle 8 alle 20", chat);
            var form = app.Run("tap ctaBtn", "screen");
            Assert.Contains("https://www.energy-portal.example/supporto/scrivici?canale=app&so=ANDROID", form);
            // The pre-login form URL carries no CF parameter, because there is no customer yet.
            Assert.DoesNotContain("CF=", form);
        }

        [Fact]
        public void CustomerChat_InHours_OpensTheChatPage()
        {
            var app = CustomerSupport(backend.Url);
            var chat = app.Run("row supportoRv 3", "screen");
            Assert.Contains("subTitleTv: TextView \"Un operatore ti aspetta\"", chat);
            Assert.Contains("ctaBtn: Button \"Avvia chat\"", chat);
            var page = app.Run("tap ctaBtn", "screen");
            Assert.Contains("activity: WebViewFEActivity", page);
            // The chat page is opened with a POST whose body starts with the source and the
            // session token.
            Assert.Contains("WebView POST https://www.energy-portal.example/chat body=\"sorgente=App_post_login&token=", page);
            Assert.Contains("userData[VAG]=ChatdaApp&", page);
        }

        [Fact]
        public void CustomerCall_WithNoOperator_GoesUnavailable_AndTheFormGetsEncryptedIdentifiers()
        {
            var app = CustomerSupport(backend.Url);
            Assert.Contains("activity: VoipCallActivity", app.Run("row supportoRv 4", "screen"));
            // "voip call" starts the call. Because the clock is a Saturday, the status names the
            // weekday hours, and a call notification shows while it rings.
            var ringing = app.Run("voip call", "screen");
            Assert.Contains("Gli operatori rispondono dal lunedì al venerdì", ringing);
            Assert.Contains("notification: \"Evvanix Voip", ringing);
            Assert.Contains("WebView GET https://www.energy-portal.example/supporto/chiamaci?canale=app&system=APPEE&vag=APP2_VOIP", ringing);
            Assert.Contains("\"clientName\":\"Mario Rossi\"", ringing);

            // "voip connect" finds no operator. The call ends, its notification goes away, and the
            // Scrivici button appears.
            var unavailable = app.Run("voip connect", "screen");
            Assert.Contains("voipStatusTv: TextView \"Nessun operatore disponibile", unavailable);
            Assert.Contains("voipScriviciBtn: Button \"Scrivici\"", unavailable);
            Assert.DoesNotContain("notification:", unavailable);

            var form = app.Run("tap voipScriviciBtn", "screen");
            Assert.True(backend.Logged("feintegration/v1/encryption -> 200"));
            // Each identifier must be at least 20 word or dash characters after the encryption
            // call, and neither the plain fiscal code nor the URL-encoded email may appear.
            Assert.Matches(new Regex(@"WebView GET https://www.energy-portal.example/supporto/scrivici\?canale=app&CF=[\w-]{20,}&email=[\w-]{20,}&so="), form);
            Assert.DoesNotContain("RSSMRA80A01H501U", form);
            Assert.DoesNotContain("mario.rossi%40example.it", form);
            // The call ended: back leaves the screen without asking to hang up.
            Assert.Contains("activity: HomeActivity", app.Run("back", "back", "screen"));
        }

        [Fact]
        public void CustomerCall_OnTheMessengerWhitelist_OpensTheFormOnce()
        {
            // This backend needs an edited configuration, so the test starts its own and sets the
            // clock around its start as the fixture does.
            Environment.SetEnvironmentVariable("SupportClock", "2025-06-07T10:00");
            // WithConf enables messengerScrivici with a one-entry whitelist. The entry differs
            // only in letter case from the address CustomerSupport logs in with.
            using var whitelisted = BackendProcess.WithConf(conf => conf["app"]["funzionalitaDinamiche"]["messengerScrivici"] =
                JsonNode.Parse("{\"enable\":true,\"whitelist\":[\"Mario.Rossi@example.it\"]}"));
            Environment.SetEnvironmentVariable("SupportClock", null);
            var app = CustomerSupport(whitelisted.Url);
            var form = app.Run("row supportoRv 4", "voip call", "voip connect", "tap voipScriviciBtn", "screen");
            Assert.Matches(new Regex(@"WebView GET https://www.energy-portal.example/supporto/scrivici\?canale=app&CF=[\w-]{20,}&email=[\w-]{20,}&so="), form);
            // Two backs reach Home, so exactly one form was stacked over the call screen.
            Assert.Contains("activity: HomeActivity", app.Run("back", "back", "screen"));
        }

        [Fact]
        public void PreLoginCall_SwitchedOff_ShowsTheAppsAlert_AndItsSecondButtonTheCantLogInPage()
        {
            var app = PreLoginSupport(backend.Url);
            // The pre-login phone line is switched off, so row 4 opens the app's alert instead of
            // a call.
            var alert = app.Run("row supportoRv 4", "screen");
            Assert.Contains("activity: ConfermaActivity", alert);
            Assert.Contains("conferma_title_tv: TextView \"Servizio non disponibile\"", alert);
            var page = app.Run("tap conferma_second_btn", "screen");
            Assert.Contains("activity: VoipCallActivity", page);
            Assert.Contains("titleTv: TextView \"Non riesco ad accedere\"", page);
        }

        [Fact]
        public void FindUs_SendsTheDevicesPosition_OrNoneWhenLocationIsOff()
        {
            // Without a position first: a request with one leaves the app's 4-second location timeout running,
            // which reports no position when a later request has reset the fix.
            var app = CustomerSupport(backend.Url);
            // With location off, the find-us URL carries only the version and OS parameters.
            var off = app.Run("location off", "row supportoRv 7", "screen");
            Assert.Contains("WebView GET https://www.energy-portal.example/spazi-evvanix?appVer=1.0&Os=ANDROID-1.0", off);
            Assert.DoesNotContain("startLat", off);
            // The wait lets the new fix reach the app before the page opens again, and the URL
            // then carries startLat and startLng.
            var rome = app.Run("back", "location 41.9028 12.4964", "wait 1000", "row supportoRv 7", "screen");
            Assert.Contains("WebView GET https://www.energy-portal.example/spazi-evvanix?appVer=1.0&Os=ANDROID-1.0&startLat=41.9028&startLng=12.4964", rome);
        }
    }
}
