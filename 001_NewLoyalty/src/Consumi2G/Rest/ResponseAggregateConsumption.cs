/*
 * Response model for aggregate consumption. It adds outcome fields and a nested result tree to
 * BaseResponse: aggregationResult holds echoed request fields and a list of aggregations, each
 * aggregation holds per-date results, and each result holds named bin values. No JsonProperty
 * attributes are used, so properties bind by their own names.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Consumi2G.Rest
{
    public class ResponseAggregateConsumption : BaseResponse
    {
        public string esitoRichiesta { get; set; }
        public string codiceRitorno { get; set; }
        public string descrizioneCodiceRitorno { get; set; }
        public AggregationResult aggregationResult { get; set; }

        public ResponseAggregateConsumption()
        {
        }

        public class AggregationResult
        {
            public string requestId { get; set; }
            public string channel { get; set; }
            public string pod { get; set; }
            public string userNumber { get; set; }
            /// <summary>
            /// total is a string, like every value in this tree, so callers must parse it before
            /// doing arithmetic.
            /// </summary>
            public string total { get; set; }
            public string validityFrom { get; set; }
            public string validityTo { get; set; }
            public List<Aggregation> aggregations { get; set; }
        }

        public class Aggregation
        {
            public string referenceID { get; set; }
            public string resultType { get; set; }
            public List<Results> results { get; set; }
        }

        public class Results
        {
            public string date { get; set; }
            public string measureType { get; set; }
            public List<BinValues> binValues { get; set; }
        }

        /// <summary>
        /// Each bin is a name and value pair, and both are strings, including numeric values.
        /// </summary>
        public class BinValues
        {
            public string name { get; set; }
            public string value { get; set; }
        }
    }
}
