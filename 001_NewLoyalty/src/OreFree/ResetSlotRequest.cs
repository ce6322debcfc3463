/*
 * RequestResetSlot sends a pod, a start date and an asset id under the JSON "data" key;
 * ResponseResetSlot adds nothing to BaseResponse, and ResetSlot has no members.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.OreFree
{
    public class ResetSlot
    {
        public ResetSlot()
        {
        }
    }

    public class RequestResetSlot : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            public string pod { get; set; }

            public string fromDate { get; set; }

            public string idAsset { get; set; }
        }
    }

    public class ResponseResetSlot : BaseResponse
    {
        public ResponseResetSlot()
        {
        }
    }
}
