/*
 * Carries a list of properties and exposes it as a lookup keyed by each property's chiave.
 */
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NewLoyalty.Models.Rest
{
    public class GetPropertiesResponse : BaseResponse
    {
        public List<EnProperty> properties { get; set; }

        /// <summary>
        /// Rebuilt on every read. It is null when the list is null, and with duplicate keys the
        /// last property in the list wins.
        /// </summary>
        public Dictionary<string, EnProperty> Dictionary
        {
            get
            {
                if (properties == null)
                    return null;

                Dictionary<string, EnProperty> r = new Dictionary<string, EnProperty>();

                foreach (EnProperty prop in properties) {
                    r[prop.chiave] = prop;
                }

                return r;
            }
        }
    }
}
