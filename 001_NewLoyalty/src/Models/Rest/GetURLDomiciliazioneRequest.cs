/*
 * Request body for GetURLDomiciliazione. Its data section carries only the app version under the
 * appVer key.
 */
using NewLoyalty.Models.REST.Commons;
using Newtonsoft.Json;

namespace NewLoyalty.Models.Rest
{
	public class GetURLDomiciliazioneRequest : HerokuBaseRequest
	{
		[JsonProperty("data")]
		public DataContent Data { get; set; }
		public class DataContent
		{
			[JsonProperty("appVer")]
			public string AppVersion { get; set; }
		}
	}
    
}
