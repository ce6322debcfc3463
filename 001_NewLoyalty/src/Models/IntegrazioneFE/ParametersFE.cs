/*
 * Holds the parameters a front-end web-view request carries, read from JSON by the name in each
 * attribute. RequestFE fills it from its raw parameter text.
 */
using Newtonsoft.Json;

namespace NewLoyalty.Models.IntegrazioneFE
{
	public class ParametersFE
	{

		public ParametersFE()
		{
		}

		[JsonProperty("extLink")]
		public string extLink
		{
			get;
			set;
		}

		[JsonProperty("testo")]
		public string testo
		{
			get;
			set;
		}

		/// <summary>
		/// When the key is missing from the JSON, this flag stays false.
		/// </summary>
		[JsonProperty("gameOrientationLandscape")]
		public bool gameOrientationLandscape
		{
			get;
			set;
		}

		[JsonProperty("gameUrl")]
		public string gameUrl
		{
			get;
			set;
		}

		/// <summary>
		/// The JSON key is agencyIdExt, so the property name differs from the wire name.
		/// </summary>
		[JsonProperty("agencyIdExt")]
		public string agencyId
		{
			get;
			set;
		}

		[JsonProperty("logData")]
		public string[] logData
		{
			get;
			set;
		}

		[JsonProperty("shareSubject")]
		public string shareSubject
		{
			get;
			set;
		}

		[JsonProperty("shareMessage")]
		public string shareMessage
		{
			get;
			set;
		}

		[JsonProperty("shareEmail")]
		public string shareEmail
		{
			get;
			set;
		}

		public override string ToString()
		{
			return string.Format("[ParametersFE: extLink={0}, testo={1}, gameOrientationLandscape={2}, gameUrl={3}, agencyId={4}, logData={5}, shareSubject={6}, shareMessage={7}, shareEmail={8}]", extLink, testo, gameOrientationLandscape, gameUrl, agencyId, logData, shareSubject, shareMessage, shareEmail);
		}
	}
}
