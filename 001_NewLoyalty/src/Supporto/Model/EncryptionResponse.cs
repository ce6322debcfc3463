/*
 * Sends a uniqueId under "data" and receives cf and mail strings in a BaseResponse.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Supporto.Model
{
    public class EncryptionRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            [JsonProperty("uniqueId")]
            public string UniqueId { get; set; }
        }
    }

    public class EncryptionResponse : BaseResponse
    {
        public string cf { get; set; }
        public string mail { get; set; }
    }
}
