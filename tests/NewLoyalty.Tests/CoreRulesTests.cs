/*
 * Checks core classes directly, with no app session or backend: the config check, how a backend
 * setting and a path marker become a service URL, the customer id read from a session token, the
 * tap guard, text tags and Italian number words. Two cases change state that outlives a test, an
 * environment variable and the SessionManager singleton's token, and restore it in a finally block
 * so that later tests see the defaults.
 */
using System;
using NewLoyalty.Enumerators;
using NewLoyalty.Managers;
using NewLoyalty.Models;
using NewLoyalty.Proxy;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// Rules of the core library that the jobs rest on and that need no platform services.
    /// </summary>
    public class CoreRulesTests
    {
        [Fact]
        public void AppConfigIntegrity_NeedsTourLoginSupportAndTimeout()
        {
            var presenter = new BasePresenter();
            // A config with tour, login, supporto and a nonzero timeoutAPI passes; each later step
            // breaks one part of this same object and then puts it back, so each failure comes
            // from one missing part only.
            var config = new AppConfig { app = new AppConfig.EvvanixEnergiaApp { tour = new AppConfig.Tour(), login = new AppConfig.Login(), supporto = new AppConfig.Supporto(), timeoutAPI = 30 } };
            Assert.True(presenter.AppConfigIntegrity(config));
            config.app.timeoutAPI = 0;
            Assert.False(presenter.AppConfigIntegrity(config));
            config.app.timeoutAPI = 30;
            config.app.supporto = null;
            Assert.False(presenter.AppConfigIntegrity(config));
            // A null config is refused with false rather than an exception.
            Assert.False(presenter.AppConfigIntegrity(null));
        }

        [Fact]
        public void ConfigureUri_UsesTheBackendSettingAndTheMarkers()
        {
            // The variable is process-wide; every expected URL begins with its value, so
            // ConfigureUri takes the backend base from it.
            Environment.SetEnvironmentVariable("NEWLOYALTY_BACKEND_URL", "http://127.0.0.1:5999");
            try
            {
                Assert.Equal("http://127.0.0.1:5999/msa/app/r3/version/v2/check", HelperConnector.ConfigureUri(MicroservicesNames.VERSION, "v2/check").ToString());
                // The text in front of the version path is a marker: it is replaced by that
                // service's base path, and the rest of the string is appended as it stands.
                Assert.Equal("http://127.0.0.1:5999/msa/enelid/user/v2/account/app", HelperConnector.ConfigureUri(MicroservicesNames.USER, "gestione unique idv2/account/app").ToString());
                Assert.Equal("http://127.0.0.1:5999/msa/2g-ind/api/ingestions/v1/dailyslot", HelperConnector.ConfigureUri(MicroservicesNames.INGESTIONS, "gestione 2gv1/dailyslot").ToString());
            }
            finally
            {
                Environment.SetEnvironmentVariable("NEWLOYALTY_BACKEND_URL", null);
            }
        }

        [Fact]
        public void SessionToken_PayloadInBase64Url_GivesTheCustomersId()
        {
            // "?>" in the payload encodes to "-" in base64url, as the JWTs of the log-in use it.
            var payload = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("{\"evvanixID\":\"EVX-0001\",\"sub\":\"?>\"}"))
                .TrimEnd('=').Replace('+', '-').Replace('/', '_');
            Assert.Contains("-", payload);
            // The token is three parts split on dots and only the middle one is read, which is why
            // "h" and "s" can be any text.
            SessionManager.Instance.Token = "h." + payload + ".s";
            try
            {
                Assert.Equal("EVX-0001", SessionManager.Instance.EvvanixID);
            }
            finally
            {
                // Clearing the token keeps the singleton from handing this customer's id to later
                // tests.
                SessionManager.Instance.Token = null;
            }
        }

        [Fact]
        public void ClickManager_RefusesASecondTapOnTheSameKeyOnly()
        {
            Assert.True(ClickManager.CanClick("presenter-a"));
            Assert.False(ClickManager.CanClick("presenter-a"));
            // The refusal is kept per key: a new key is allowed right after another key was
            // refused.
            Assert.True(ClickManager.CanClick("presenter-b"));
        }

        [Fact]
        public void TagManager_ReplacesTagsAndSplitsTitleFromDescription()
        {
            Assert.Equal("Grazie, Anna.", TagManager.ReplaceString("Grazie, <name>.", TAG.TAG_NAME, "Anna"));
            // A null template gives null back, not an empty string.
            Assert.Null(TagManager.ReplaceString(null, TAG.TAG_NAME, "Anna"));
            // "||" splits the title from the description; without it the second argument becomes
            // the title.
            Assert.Equal(Tuple.Create("Titolo", "Testo"), TagManager.GetTitleAndDesc("Titolo||Testo", "Attenzione", "x"));
            Assert.Equal(Tuple.Create("Attenzione", "solo testo"), TagManager.GetTitleAndDesc("solo testo", "Attenzione", "solo testo"));
        }

        // One case per branch: a ten dropping its vowel (ventuno); "cento" dropping its vowel, and a round ten
        // (centottanta); "mille", hundreds and the accented "tre"; thousands with nothing after them.
        [Theory]
        [InlineData(21, "ventuno")]
        [InlineData(180, "centottanta")]
        [InlineData(1983, "millenovecentottantatré")]
        [InlineData(2000, "duemila")]
        public void ConvertNumber_WritesItalianWords(int number, string expected)
        {
            Assert.True(ConvertNumber.ConvertNumberToText(number, out var text));
            Assert.Equal(expected, text);
        }

        [Fact]
        public void ConvertNumber_RefusesNegativeNumbers()
        {
            // A refused number still sets the out text, to an empty string.
            Assert.False(ConvertNumber.ConvertNumberToText(-1, out var text));
            Assert.Equal(string.Empty, text);
        }
    }
}
