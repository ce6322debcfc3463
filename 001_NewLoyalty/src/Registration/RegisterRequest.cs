/*
 * Holds the registration data shared through the session and sent to the backend. Newtonsoft
 * serializes Content under the "data" key. Properties marked JsonIgnore only carry flow state
 * between screens and are left out of the payload.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using NewLoyalty.Login.Model;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Login;

using NewLoyalty.Registration.UniqueId;
using NewLoyalty.Models.Merge;
namespace NewLoyalty.Registration
{
	public class RegisterRequest : HerokuBaseRequest
	{
		[JsonProperty("data")]
		public DataContent Content { get; set; }

        public class DataContent
        {
			[JsonProperty("appVer")]
			public string AppVer { get; set; }
            public string email { get; set; }

			public string password { get; set; }

			public string nome { get; set; }

			public string cognome { get; set; }
            
			public string cf { get; set; }
            
			public string phoneNumber { get; set; }
            
			public string verificationId { get; set; }
            
			/// <summary>
			/// Getter-only and fixed to "IT", so both fields always serialize as "IT" and callers
			/// cannot change them.
			/// </summary>
			public string countryCode {get{return "IT";}}
            
			public string country { get{return "IT";}}
            
			public string statoEstero { get; set; }
            
			public string phoneNumberHide { get; set; }

			public string emailHide { get; set; }

			public UIResponseUsernameList responseUsernameList { get; set; }
            
			public List<NuovaRegistrationAccountRequest.ConsentsRequest> listConsent { get; set; }
            
			[JsonIgnore]
			public TipoOperation tipoOperation { get; set; }
            
			[JsonIgnore]
			public TipoRegitrazione tipoRegitrazione { get; set; }
            
			[JsonIgnore]
			public List<StatiLegacy> list { get; set; }
            
			[JsonIgnore]
			public StatiLegacy start { get; set; }
            
			[JsonIgnore]
			public List<Consent> listConsentsDatiMancati { get; set; }

			[JsonIgnore]
			public List<ConsentsLegacy> listConsentsLegacy { get; set; }
			[JsonIgnore]
			public StatiLegacy typeMigration { get; set; }
			[JsonIgnore]
			public StatiLegacy ActionToPerform { get; set; }

			[JsonIgnore]
			public string legacyUserId { get; set; }

			/// <summary>
			/// Can be set only inside this assembly, and it has no JsonIgnore, so it is also
			/// serialized. After a successful update, InsertCfCompleteProfilePresenter reads it to
			/// mark the operation as MERGE.
			/// </summary>
			public bool HasToMerge { get; internal set;}
		}
	}
}
