/*
 * Login result model whose evvanixId property passes through to the shared settings, so it
 * reflects whatever was last stored there.
 */
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Login.Model
{
    /// <summary>
    /// Login result. evvanixId is not stored on the object but in persistent settings.
    /// </summary>
    public class LoginResponse : BaseResponse
	{
        public string token { get; set; }
        public string userUPN { get; set; }
        public bool isStrongAuthenticated { get; set; }
        public bool isLoyalty { get; set; }
        public string cf {get; set;}
        public string userType { get; set; }
        public string migrationToken { get; set; }
        public string countryFiscalCode { get; set; }
        public string userEmail { get; set; }
        public bool active { get; set; }

        public string evvanixId
        {
            get
            {
                // Reads through ServiceBoot settings on every access, so all LoginResponse
                // instances return the same value, even a freshly created one.
                return ServiceBoot.Instance.GetShareSettings.GetString("enelid", true);
            }

            set
            {
                // Null or empty values are dropped, so deserializing a response without the field
                // keeps the stored ID.
                if (!string.IsNullOrEmpty(value))
                {
                    ServiceBoot.Instance.GetShareSettings.Set("enelid", value, true);
                }
            }
        }

        public LoginResponse()
		{
        }
    }
}
