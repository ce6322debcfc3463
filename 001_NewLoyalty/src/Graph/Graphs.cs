/*
 * Describes the JSON exchanged for an account's invoice chart. GraphRequest wraps an account id
 * under a "data" key, and GraphResponse returns the account code, the commodity and a list of
 * invoices under "fatture". Each FattureGraph entry resolves its cycle dates on read. It prefers
 * the billing-cycle start and end and falls back to the recalculation dates when those are
 * missing, then parses the resolved start as a date.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.OreFree.Utilities;

namespace NewLoyalty.Graph
{
    public class Graph
    {
    }

    public class GraphRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            [JsonProperty("idAccount")]
            public string idAccount { get; set; }
        }
    }

    public class GraphResponse : BaseResponse
    {
        public string codiceAccount { get; set; }
        public string commodity { get; set; }
        [JsonProperty("fatture")]
        public List<FattureGraph> fatture { get; set; }

        public class FattureGraph
        {
            public string cdFattura { get; set; }
            public string tipoFattura { get; set; }
            public string dataFattura { get; set; }
            [JsonProperty("dataCicloStart")]
            public string datastart { get; set; }
            [JsonProperty("dataCicloEnd")]
            public string datastop { get; set; }
            public string dataRicalcStart { get; set; }
            public string dataRicalcEnd { get; set; }
            public string consumiCiclo { get; set; }
            public string consumiFuoriCiclo { get; set; }
            public string totalePostTax { get; set; }

            /// <summary>
            /// Returns the cycle start. When dataCicloStart is null or empty it uses
            /// dataRicalcStart instead, or an empty string if that is null too. The fallback is
            /// written back into datastart, so later reads and serialisation carry it.
            /// </summary>
            public string dataDa
            {
                get
                {
                    if (string.IsNullOrEmpty(datastart))
                    {
                        datastart = dataRicalcStart != null ? dataRicalcStart : string.Empty;
                    }
                    return datastart;
                }
            }

            /// <summary>
            /// Applies the same fallback as dataDa to the end: dataCicloEnd if present, else
            /// dataRicalcEnd, else an empty string, stored into datastop on first read.
            /// </summary>
            public string dataA
            {
                get
                {
                    if (string.IsNullOrEmpty(datastop))
                    {
                        datastop = dataRicalcEnd != null ? dataRicalcEnd : string.Empty;
                    }
                    return datastop;
                }
            }

            public DateTime dateTimeCicloStart
            {
                get
                {
                    return DateCicloStart();
                }
            }

            /// <summary>
            /// Parses the resolved start from dataDa, not the raw datastart, as an eight-digit
            /// year-month-day string, so a recalculated start is used when the cycle start is
            /// absent.
            /// </summary>
            DateTime DateCicloStart()
            {
                return DataFormatter.TryParse(dataDa, "yyyyMMdd");
            }

        }
    }
}
