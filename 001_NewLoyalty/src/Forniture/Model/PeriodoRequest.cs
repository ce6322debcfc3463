/*
 * Request body for the period lookup, sent under the JSON key data with the document type,
 * document number and instalment position. Unlike the other requests, the app version is
 * serialized here under the key version instead of appVer.
 */
using NewLoyalty.Models.REST.Commons;
using Newtonsoft.Json;

namespace NewLoyalty.Forniture.Model
{
	public class PeriodoRequest : HerokuBaseRequest
	{
		[JsonProperty(PropertyName = "data")]
		public DataContent content { get; set; }

		public PeriodoRequest ()
		{
		}

		public class DataContent
		{
			[JsonProperty(PropertyName = "tipoDocumento")]
			public string TipoDocumento {
				get;
				set;
			}

			[JsonProperty(PropertyName = "version")]
			public string AppVer {
				get;
				set;
			}

			[JsonProperty(PropertyName = "numeroDocumento")]
			public string NumeroDocumento {
				get;
				set;
			}

			[JsonProperty(PropertyName = "numeroPosizioneRata")]
			public string numeroPosizioneRata {
				get;
				set;
			}

			public DataContent ()
			{
			}
		}
	}
}
