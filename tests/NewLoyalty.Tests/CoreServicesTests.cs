/*
 * Checks that lines passed to GWLogInteractor.TragetLogging are held until a call with true as the
 * second argument, which posts each held line, with a TARGET_LOGGING marker, to the backend's log.
 */
using NewLoyalty.Logging.Piattaforma;
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// The remote log posted through the Connector.
    /// </summary>
    public class CoreServicesTests
    {
        [Fact]
        public void GWLogInteractor_SendsTheCollectedLinesToTheLog()
        {
            using var backend = new BackendProcess();
            new AppSession(backend.Url);
            GWLogInteractor.TragetLogging("TEST-LINE-ONE");
            Assert.False(backend.Logged("TEST-LINE-ONE"));
            GWLogInteractor.TragetLogging("TEST-LINE-TWO", true);
            Assert.True(backend.Logged("TEST-LINE-ONE") && backend.Logged("TEST-LINE-TWO"));
            Assert.True(backend.Logged("TARGET_LOGGING"));
        }
    }
}
