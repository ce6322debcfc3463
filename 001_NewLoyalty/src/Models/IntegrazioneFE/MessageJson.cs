/*
 * Deserialises a JSON object whose "testo" field supplies the message text.
 */
using Newtonsoft.Json;

namespace NewLoyalty.Models.IntegrazioneFE
{
	public class MessageJson
	{
		[JsonProperty("testo")]
		public string message
		{
			get;
			set;
		}

		public MessageJson()
		{
		}

	}
}
