using System;
using NewLoyalty.Droid.Application.Utility.Boot;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Logging.Piattaforma;
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// The registry the platform services go through, and the remote log posted through the
    /// Connector.
    /// </summary>
    public class CoreServicesTests
    {
        [Fact]
        public void ServiceBoot_ResolvesWhatTheApplicationRegistered()
        {
            Assert.Null(ServiceContainer.Resolve<IServiceProvider>(false));
            Assert.Throws<InvalidOperationException>(() => ServiceContainer.Resolve<IServiceProvider>(true));

            new AppSession("http://127.0.0.1:9");
            Assert.IsType<PreferencesManager>(ServiceBoot.Instance.GetShareSettings);
            Assert.IsType<StorageManager>(ServiceBoot.Instance.GetStorageManager);
            Assert.IsType<ErrorManager>(ServiceBoot.Instance.GetErrorManager);
        }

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
