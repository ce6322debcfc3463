/*
 * Shapes the legacy lookup response: its payload, under JSON "data", carries the users found, the
 * legacy consents and a callMigrationFlow value kept as a string.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Registration;
using NewLoyalty.Registration.UniqueId;
using Newtonsoft.Json;

namespace NewLoyalty.Login.Model
{
    public class LegacyResponse : BaseResponse
    {
        [JsonProperty("data")]
        public LegacyResponseDataContent data { get; set; }
    }

    public class LegacyResponseDataContent
    {
        /// <summary>
        /// users and consents have no JsonProperty attributes, so they bind by their own names.
        /// </summary>
        public List<UsersLegacy> users { get; set; }
        public List<ConsentsLegacy> consents { get; set; }
        public string callMigrationFlow { get; set; }
    }

    //Oggetti recuperati dalla ricerca di utenze
    public class UsersLegacy
    {
        public Registration.Username username { get; set; }
        public string channel { get; set; }
        public bool isEvvanixId { get; set; }
        public PersonalID[] personalIds { get; set; }

        public UsersLegacy()
        {

        }
    }
}
