/*
 * The request sends an asset id with a fixed channel and process name; the response returns the
 * outcome, its code and description, the source system and the asset id.
 */
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using Newtonsoft.Json;

namespace NewLoyalty.OreFree.Rest
{
	public class EsitoFattibilita2G : BaseResponse
    {
        public EsitoFattibilita2G()
        {
        }

		public string outcome { get; set; }

		public string outcomeCode { get; set; }

		public string description { get; set; }

		public string sourceSystem { get; set; }

		public string idAsset { get; set; }
    }


	public class RequestEsitoFattibilita2G : HerokuBaseRequest
	{
		[JsonProperty("data")]
		public DataContent Content { get; set; }

		public class DataContent
		{
			public string idAsset { get; set; }

			public string channel =>
				Helper.Constants.ChannelKey; //canale prestabilito

			/// <summary>
			/// Read-only and constant, so every request names the same process whatever the caller
			/// sets.
			/// </summary>
			public string processName => "CAMBIO_FASCIA";
		}
	}
}
