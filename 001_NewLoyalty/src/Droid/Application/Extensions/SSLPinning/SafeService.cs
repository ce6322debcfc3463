/*
 * Probes whether an HTTPS host answers through a client whose TLS is checked against pinned public
 * keys. A lazily created singleton builds one shared HttpClient in its constructor and takes the
 * timeout from the session's app config, so that config should be loaded before Instance is first
 * read.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using NewLoyalty.Utils;
using NewLoyalty.Managers;
using NewLoyalty.Utils.Pinning;

using ModernHttpClient;
using System.Security.Cryptography.X509Certificates;


namespace NewLoyalty.Droid.Application.Extensions.SSLPinning
{
    public class SafeService
    {
        private static SafeService _instance;

		private static HttpClient _httpClient;

		public static SafeService Instance
		{
			get
			{
				// Lazy initialization of the singleton.
				if (_instance == null)
				{
					_instance = new SafeService();
				}

				return _instance;
			}

		}

		/// <summary>
		/// Ends up holding seconds, because the initializer is replaced when the client is built.
		/// </summary>
		private static long TIMEOUT = 40000;

		private SafeService()
        {
            InizializeHttpClientForPinning();
        }


		private static void InizializeHttpClientForPinning()
		{
			// setto il tls
			var nativeHandler = new NativeMessageHandler(false, new TLSConfig { Pins = CertificateValidation.GetListPublicKeysForPinningWebView(), DangerousAcceptAnyServerCertificateValidator = false });

			// disabilito la cache
			nativeHandler.DisableCaching = true;

			_httpClient = new HttpClient(nativeHandler);

			// modifico il timeout
			var setting = SessionManager.Instance.AppConfig;
			// A missing config, a missing app section or a zero timeoutAPI falls back to 40000 ms, expressed in seconds.
			TIMEOUT = (setting != null && setting.app != null && setting.app.timeoutAPI != 0) ? setting.app.timeoutAPI : Proxy.ConstantConnector.SOCKET_TIMEOUT / 1000;
			// TimeSpan(0,0,s) reads seconds, so a timeoutAPI of 30 gives a 30-second timeout.
			_httpClient.Timeout = new TimeSpan(0, 0, (int)TIMEOUT); ;
		}


		public async Task<bool> Pinning_CallGetForHostRechability(string host)
		{
			try
			{
				// Two known hosts are probed at a fixed fallBack path, and any other host is
				// probed at its root.
				if (host.Equals("loyalty-stage.example")) await _httpClient.GetAsync("https://loyalty-stage.example/app/fallBack");
				else if (host.Equals("rewards.example")) await _httpClient.GetAsync("https://rewards.example/app/fallBack");
				else await _httpClient.GetAsync("https://" + host);
				Logger.Log("Call get for host reachability: " + host + " is PINNED");
			}
			catch (Exception e)
			{
				Logger.Log("Call get for host reachability: " + host + " is NOT PINNED. Exception: " + e.Message);
				// Any failure returns true, including a pin mismatch, a timeout or a null host,
				// while a completed GET of any status returns false.
				return true;
			}

			return false;
		}


	}
}
