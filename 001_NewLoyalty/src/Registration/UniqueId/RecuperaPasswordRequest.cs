/*
 * JSON body for a password recovery request: the app version and an address, serialized inside
 * data as appVer and address.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.Registration.UniqueId
{
    public class RecuperaPasswordRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
			[JsonProperty("appVer")]
			public string AppVer
			{
				get;
				set;
			}

			[JsonProperty("address")]
            public string address
			{
				get;
				set;
			}
		}
    }
}
