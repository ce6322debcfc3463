/*
 * Defines the password-request JSON payload: a data object holding a user with username, realm and
 * tenantDomain plus a properties string, and an empty response type. Only data has an explicit
 * JSON name; other properties keep their C# names.
 */
using Newtonsoft.Json;

namespace NewLoyalty.Registration.UniqueId
{
	public class User
	{
		public string username
		{
			get;
			set;
		}

		public string realm
		{
			get;
			set;
		}

		public string tenantDomain
		{
			get;
			set;
		}
	}

    //classe json passwordRequest
    public class UIRequestPassword : Models.REST.Commons.HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent data
        {
            get;
            set;
        }

        public class DataContent
        {
            public User user
            {
                get;
                set;
            }
            public string properties
            {
                get;
                set;
            }
        }
    }

    public class UIResponse : Models.REST.Responses.BaseResponse
    {
    }
}
