/*
 * Holds the legacy user response, whose data binds by property name with no JsonProperty
 * attribute. Also defines ConsentsLegacy, which reuses ConsentsRequest from registration
 * unchanged, so legacy consents share its serialized shape.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Registration;

namespace NewLoyalty.Login.Model
{
    public class LegacyUserResponse: BaseResponse
    {
        public DataLegacyUserResponse data { get; set; }

        public LegacyUserResponse()
        {
        }
    }

    public class DataLegacyUserResponse
    {
        public string legacyUserId { get; set; }
        public string country { get; set; }
        public List<Claims> claims { get; set; }
    }

    public class ConsentsLegacy : NuovaRegistrationAccountRequest.ConsentsRequest
    {
        public ConsentsLegacy()
        {
        }
    }
}
