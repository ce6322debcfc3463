/*
 * Common response envelope that reads data, status, meta and externalSystem and offers checks on
 * the status. IsStatusCodeOK accepts the codes 0, 000 and 001. IsResponseSuccess also requires
 * result OK, a description of SUCCESS or the listed SAP message, and non-null Data. IsSpecialCase
 * accepts code -1 with result CHK01 and data present. Because the class derives from
 * HttpResponseMessage, every response model here is also an HTTP message object.
 */
using NewLoyalty.Models.Rest.Responses;
using Newtonsoft.Json;
using System.Net.Http;
using System.Collections.Generic;

namespace NewLoyalty.Models.REST.Responses
{
    public class BaseResponse : HttpResponseMessage
    {
        // static obj to emit on generic responses
        static private BaseResponse defaultBase;

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public object Data { get; set; }

        [JsonProperty("status")]
        public Status Status { get; set; }

        [JsonProperty("meta")]
        public Meta Meta { get; set; }

		[JsonProperty("externalSystem")]
		public List<ExternalSystem> externalSystem { get; set; }

        /// <summary>
        ///     to emit as default on compatibility issue
        /// </summary>
        /// <returns></returns>
        public static BaseResponse DefaultResponse()
        {
            // Created lazily on the first call and then reused, so every caller receives the same
            // mutable instance.
            if (defaultBase == null)
                defaultBase = new BaseResponse();

            return defaultBase;
        }

        /// <summary>
        /// success on error code
        /// </summary>
        /// <returns></returns>
        public bool IsStatusCodeOK() {
            // Code comparison is exact. When Status is set, code must be non-null or Equals
            // throws.
            return Status != null && (Status.code.Equals("0") || Status.code.Equals("000") || Status.code.Equals("001"));
        }

        /// <summary>
        /// success on error code and result
        /// </summary>
        /// <returns></returns>
        public bool IsResponseSuccess()
        {
			if (Status != null)
			{
				if (Status.code.Equals("0") || Status.code.Equals("000") || Status.code.Equals("001"))
				{
					if (Status.result.ToUpper().Equals("OK"))
					{
						// Result and description are compared in upper case, so ok with Success
						// passes. Code 000, result OK, description SUCCESS and Data set gives
						// true; the same with Data null gives false.
						if (Status.description.ToUpper().Equals("SUCCESS") || Status.description.ToUpper().Equals("Success con una o più chiamate verso SAP in errore".ToUpper()))
							return Data != null;
					}
				}
			}
                

            return false;
        }

        /// <summary>
        /// SPECIAL CASE -> error code = -1 and result CHK01 with data present
        /// </summary>
        /// <returns></returns>
        public bool IsSpecialCase()
        {
            // Unlike the checks above, result is compared case-sensitively here, so chk01 fails.
            return Status != null && Status.code.Equals("-1") && Status.result.Equals("CHK01") && Data != null;
        }
    }

	public class Meta
	{
		public string tid { get; set; }
		public string sid { get; set; }
		public string path { get; set; }
		public string method { get; set; }

		public string dataAggiornamento { get; set; }
	}

	public class ExternalSystem
	{
		public string codice { get; set; }
		public string descrizione { get; set; }
		public string esito { get; set; }
	}
}
