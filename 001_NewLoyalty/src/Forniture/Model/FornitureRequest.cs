/*
 * Request body for the supplies call. It inherits HerokuBaseRequest fields and sends its content
 * under the JSON key data, holding the app version as appVer plus the BollettaPEC and PrecheckCrm
 * flags, all as strings.
 */
using NewLoyalty.Models.REST.Commons;
using Newtonsoft.Json;
using NewLoyalty.Helper;

namespace NewLoyalty.Forniture.Model
{
	public class FornitureRequest : HerokuBaseRequest
	{
		[JsonProperty(PropertyName = "data")]
		public DataContent Content { get; set; }

		public FornitureRequest ()
		{
		}

		public class DataContent
		{
			[JsonProperty(PropertyName = "appVer")]
			public string AppVer {
				get;
				set;
			}

			[JsonProperty(PropertyName = "BollettaPEC")]
			public string BollettaPEC {
				get;
				set;
			}

			[JsonProperty(PropertyName = "PrecheckCrm")]
			public string PrecheckCrm {
				get;
				set;
			}

			public DataContent ()
			{
			}
		}
	}
}
