/*
 * Request body for the card call. It inherits HerokuBaseRequest fields and sends its content under
 * the JSON key data, holding only the app version as appVer.
 */
using NewLoyalty.Models.REST.Commons;
using Newtonsoft.Json;

namespace NewLoyalty.Forniture.Model
{
	public class CardRequest : HerokuBaseRequest
	{
		[JsonProperty(PropertyName = "data")]
		public DataContent Content { get; set; }

		public CardRequest ()
		{
		}

		public class DataContent
		{
			[JsonProperty(PropertyName = "appVer")]
			public string AppVer {
				get;
				set;
			}

			public DataContent ()
			{
			}
		}
	}
}
