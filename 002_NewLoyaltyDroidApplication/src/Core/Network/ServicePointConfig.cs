using System.Net;

#pragma warning disable SYSLIB0014 // ServicePointManager still drives these settings

namespace NewLoyalty.Droid.Application.Core.Network
{
    /// <summary>
    /// Process-wide HTTP settings, set once at start-up before the first request.
    /// </summary>
    public static class ServicePointConfig
    {
        public const int CONNECTION_LIMIT = 10;

        public static void DefaultConnectionLimit()
        {
            ServicePointManager.DefaultConnectionLimit = CONNECTION_LIMIT;
        }

        /// <summary>
        /// TLS 1.2 and later only, with connections kept alive between calls.
        /// </summary>
        public static void SetUp()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
            ServicePointManager.Expect100Continue = false;
        }
    }
}
