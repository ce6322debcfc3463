/*
 * Request body for a town lookup, a HerokuBaseRequest whose Newtonsoft attributes nest the search
 * text under a "data" object as "stringacomune".
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.Fibra.autocomplete.Model
{
    public class RequestComuneFibra : HerokuBaseRequest
    {
        /// <summary>
        /// Null unless set by the caller, in which case "data" is written as null.
        /// </summary>
        [JsonProperty("data")]
        public DataContent content
        {
            get;
            set;
        }

        public RequestComuneFibra()
        {
        }

        public class DataContent
        {
            [JsonProperty("stringacomune")]
            public string stringacomune
            {
                get;
                set;
            }
        }
    }
}
