/*
 * Request body for the event endpoint: a "data" object holding a list of events, each naming a
 * table, an operation, a timestamp and a JSON string. EventsParser is never sent as an object; it
 * is serialized into that json string.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Commons;
using Newtonsoft.Json;

namespace NewLoyalty.Questions
{
    public class QuestionRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            public List<Events> events { get; set; }
        }

        public class EventsParser
        {
            public string DIGITAL_CHANNEL { get; set; }
            public string ID_SURVEY { get; set; }
            public string QUESTION { get; set; }
            public string ANSWER { get; set; }
            public string USERUPN { get; set; }
            public string SUBMISSION_DATE { get; set; }
        }

        public class Events
        {
            public string tableName { get; set; }
            public string operation { get; set; }
            public string insertDate { get; set; }
            public string json { get; set; }
        }
    }
}
