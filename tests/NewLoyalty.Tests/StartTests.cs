/*
 * Runs the app's start-up end to end against a backend process. A fresh session lands on the tour,
 * the stored configuration is read back from storage, and the tour's taps reach Snodo. A second
 * session reuses the first one's data directory and starts on Snodo. A session pointed at a
 * backend that does not answer stays on the splash with its error dialog and writes no conf.json.
 */
using System.IO;
using System.Threading.Tasks;
using NewLoyalty.Droid.Application.Utility.Boot;
using NewLoyalty.Models;
using Newtonsoft.Json;
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// The app's start: Splash checks the version and stores the configuration, then Tour, Snodo.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public async Task FirstStartGoesThroughTheTourToSnodo_SecondStartGoesToSnodo()
        {
            using var backend = new BackendProcess();
            var app = new AppSession(backend.Url);
            Assert.Contains("activity: TourActivity", app.StartScreen);
            Assert.Contains("Le tue forniture", app.StartScreen);

            // v2/check's configuration is stored as conf.json, encrypted, in the app's files.
            var stored = await new StorageManager().LoadFileConfiguration("conf.json", true);
            // The flag true is passed to LoadFileConfiguration to read the encrypted file, and the
            // test checks the version number that was stored.
            Assert.Equal(1, JsonConvert.DeserializeObject<AppConfig>(stored).app.versionNumber);

            // It takes three taps on the tour's right text to leave the tour; the final "screen"
            // returns the dump that the assertions read.
            var snodo = app.Run("tap activity_tour_RightText", "tap activity_tour_RightText", "tap activity_tour_RightText", "screen");
            Assert.Contains("activity: SnodoActivity", snodo);
            Assert.Contains("activity_snodo_accediButton: Button \"Accedi\"", snodo);

            // Passing app.DataDir gives the new session the files the first session wrote, so it
            // starts on Snodo.
            var again = new AppSession(backend.Url, app.DataDir);
            Assert.Contains("activity: SnodoActivity", again.StartScreen);
        }

        [Fact]
        public void WithTheBackendDown_TheSplashShowsTheErrorAndStays()
        {
            var app = new AppSession("http://127.0.0.1:9");
            Assert.Contains("activity: SplashActivity", app.StartScreen);
            Assert.Contains("dialog: \"Attenzione\"", app.StartScreen);
            Assert.False(File.Exists(Path.Combine(app.DataDir, "files", "conf.json")));
        }
    }
}
