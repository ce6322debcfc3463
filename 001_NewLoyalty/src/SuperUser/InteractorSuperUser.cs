/*
 * Performs the two network calls of the super-user flow through the shared Connector. A GET
 * searches super-user UPNs, and a POST requests a token for an email or a UPN. Both unwrap the
 * Data of the returned response and return false or null when it is missing or of another type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NewLoyalty.Enumerators;
using NewLoyalty.ServiceError.Service;
using NewLoyalty.Proxy;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using Newtonsoft.Json;
using NewLoyalty.Login.Model;

namespace NewLoyalty.SuperUser
{
    public class InteractorSuperUser
    {
        public InteractorSuperUser()
        {
        }

        /// <summary>
        /// Sends the UPN as the query parameter and returns true on the first listed UPN that
        /// matches it ignoring case. A null result, a wrong data type, a null list or no match
        /// returns false.
        /// </summary>
        public async Task<bool> IsSuperUser(string upnSuperUser)
        {
            var querystring = new Dictionary<string, string>
            {
                { "suserUsrCercaCanc", upnSuperUser }
            };
            var result = await Connector.Instance.GetRequestAsync<SearchUserResponse>(querystring, "v1/rs/tabsuperuser/gestionesuperusr/ricerca", MicroservicesNames.QUERY, TypeRequest.ManualShowAlertWithStatus, 1000);
            if (result != null && result.Data != null && result.Data is SearchUserResponse && (result.Data as SearchUserResponse).userUpnList != null)
            {
                foreach (var upn in (result.Data as SearchUserResponse).userUpnList)
                {
                    if (upn.ToLower() == upnSuperUser.ToLower())
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// The email takes priority. The UPN is sent only when the email is null or empty and the
        /// UPN is neither empty nor the "optional" default. When both are absent, only tokenType is
        /// sent.
        /// </summary>
        public async Task<TokenUser> GetToken(string emailUser, string upnUser = "optional")
        {
            BaseResponse result = null;
            var requestGetToken = new GetTokenRequest();
            requestGetToken.content = new GetTokenRequest.InputToken();
            requestGetToken.content.tokenType = "M";

            if (!string.IsNullOrEmpty(emailUser))
            {
                requestGetToken.content.email = emailUser;
            }
            else
            if (!string.IsNullOrEmpty(upnUser) && upnUser!="optional")
            {
                requestGetToken.content.userUpn = upnUser;
            }

            result = await Connector.Instance.PostRequestAsync<TokenUser>("v1/getToken", requestGetToken, MicroservicesNames.UTILITY, TypeRequest.ManualShowAlertWithStatus, 5000, null, null);

            if (result != null && result.Data != null && result.Data is TokenUser)
            {
                var tokenUser = result.Data as TokenUser;
                // Copies the wrapper's status onto the token so callers can read its description
                // when the login is refused.
                tokenUser.Status = result.Status;
                return tokenUser;
            }
            return null;
        }
    }

    public class GetTokenRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public InputToken content { get; set; }
        public class InputToken
        {
            public string email { get; set; }
            public string userUpn { get; set; }
            public string tokenType { get; set; }
        }

    }
}
