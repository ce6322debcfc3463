/*
 * Asks the migration account service whether a personal identifier, email or phone number is
 * already in use. Match puts only the non-empty values, plus a match type, into a parameter
 * dictionary and hands it to ExistsCredenziali. Callers parse data.match from the result to learn
 * which credential, if any, already exists.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.Enumerators;
using System.Collections.Generic;
using NewLoyalty.Helper.Boot;
using NewLoyalty.ServiceError.Model;

namespace NewLoyalty.Registration
{
    public class InteractorAccount
    {

        public InteractorAccount()
        {
        }

        public async Task<MatchResponse> ExistsCredenziali(Dictionary<string, string> dict)
        {
            // Returns the payload only when a response arrived, its Data is a MatchResponse and
            // the call reports success. Any other outcome gives null.
            var response = await Connector.Instance.GetRequestAsync<MatchResponse>(dict, "gestione unique idv2/account/app", MicroservicesNames.MIGRATION, TypeRequest.AutomaticShowAlert, 1000);
            if (response != null && response.Data is MatchResponse && response.IsResponseSuccess())
            {
                return (MatchResponse)response.Data;
            }
            else
            {
                return null;
            }
        }

        public async Task<MatchResponse> Match(string personalId, string email, string phoneNumber, string matchType = "0")
        {
            // For example, Match("X", "", "") sends personalId=X, personalIdCountry=IT and
            // matchType=0. The country is added only together with personalId, and matchType is
            // always added.
            Dictionary<string, string> dic = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(phoneNumber))
            {
                dic.Add("phoneNumber", phoneNumber);
            }

            if (!string.IsNullOrEmpty(personalId))
            {
                dic.Add("personalId", personalId);
                dic.Add("personalIdCountry", "IT");
            }

            if (!string.IsNullOrEmpty(email))
            {
                dic.Add("email", email);
            }

            dic.Add("matchType", matchType);

            var response = await ExistsCredenziali(dic);
            // A response without data is turned into null, so a non-null result from Match always
            // carries data.
            if (response != null)
            {

                if (response.data != null)
                {
                    return response;
                }else{
                    return null;
                }
                
            }else{
                return null;
            }
        }
    }

    public class MatchResponse : NewLoyalty.Models.REST.Responses.BaseResponse
    {
        public MatchResponse()
        {
        }

        public int code { get; set; }

        public string message { get; set; }

        public MatchResponseData data { get; set; }
    }

    public class MatchResponseData
    {
        public string match { get; set; }

        public string token { get; set; }
    }
}
