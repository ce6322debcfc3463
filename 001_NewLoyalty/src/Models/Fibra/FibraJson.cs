/*
 * Maps the upper-case keys of a fibre web-view JSON payload onto properties; REQUEST_ACTION feeds
 * the action parsing in FibraResponse.
 */
using Newtonsoft.Json;

namespace NewLoyalty.Models.Fibra
{
	public class FibraJson
	{
		[JsonProperty("CHANNEL_KEY")]
		public string channelKey { get; set; }

		[JsonProperty("SOURCE_CHANNEL")]
		public string sourcheChannel { get; set; }

		[JsonProperty("REQUEST_ACTION")]
		public string action { get; set; }

		[JsonProperty("ESITO")]
		public string esito { get; set; }
	}
}
