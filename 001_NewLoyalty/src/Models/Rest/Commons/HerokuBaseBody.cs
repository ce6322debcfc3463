/*
 * Plain classes for the shared parts of request bodies, all filled by HerokuBaseRequest. Data
 * carries app and device details. Gen carries tid, sid, the username and a list of key/value
 * AppKey pairs.
 */
using System.Collections.Generic;

namespace NewLoyalty.Models.REST.Commons
{
	public class Data {
		public string appVersion { get; set; }
		public string so { get; set; }
		public string idDispositivo { get; set; }
		public string provenienza { get; set; }
		public string device { get; set; }
	}

	public class Gen {
		public string tid { get; set; }
		public string sid { get; set; }
		public string username { get; set; }
		public List<AppKey> keys { get; set; }
	}

	public class AppKey {
		public string key { get; set; }
		public string value { get; set; }
	}
}
