/*
 * Parses messages from the Eumetra web page into a typed action. EumetraResponse keeps the raw
 * string and converts it to EumetraJson through WebviewFEHelper. It then maps REQUEST_ACTION onto
 * EumetraActionsEnumeration. Any failure, including a null message, ends as notApplicable.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using NewLoyalty.Helper.IntegrazioneFE;
using NewLoyalty.Utils;
using NewLoyalty.Proxy;
using NewLoyalty.Models.Rest.Responses;
using NewLoyalty.WebViewFE;
namespace NewLoyalty.Models.Eumetra
{
    public class Eumetra
    {
        public Eumetra()
        {
        }
        /// <summary>
        /// notApplicable is the first member and so the enum default. Both a failed TryParse and
        /// the error path produce it.
        /// </summary>
        public enum EumetraActionsEnumeration
        {
            notApplicable,
            startProcess,
            closeSurvey,
            sessionExpired,
            goToConsents
        }
    }
    public class EumetraJson
    {
        [JsonProperty("REQUEST_ACTION")]
        public string action { get; set; }
        [JsonProperty("payload")]
        public EumetraPayload payload { get; set; }
    }
    public class EumetraPayload
    {
        [JsonProperty("name")]
        public String name { get; set; }
        [JsonProperty("values")]
        public Dictionary<string, String> values { get; set; }
    }
    public class EumetraResponse
    {
        public NewLoyalty.Models.Eumetra.Eumetra.EumetraActionsEnumeration action { get; set; }
        public EumetraJson parametri { get; set; }
        public string rawParametri { get; set; }
        /// <summary>
        /// A null param leaves parametri null, so reading parametri.action throws and the catch
        /// sets notApplicable.
        /// </summary>
        public EumetraResponse(string param)
        {
            rawParametri = param;
            try
            {
                if  (param != null)
                {
                    parametri = WebviewFEHelper.EumetraJsonToModel(param);
                }
                Eumetra.EumetraActionsEnumeration parse;
                // Case-sensitive match on member names: "closeSurvey" parses, while "CLOSESURVEY"
                // or an unknown value gives notApplicable.
                Enum.TryParse(parametri.action, out parse);
                action = parse;
            }
            catch(Exception e)
            {
                Logger.Log(e);
                action = Eumetra.EumetraActionsEnumeration.notApplicable;
            }
        }
        public override string ToString() {
            return string.Format ("[EumetraRequestFE: action={0}, parametri={1}]", action, parametri); 
        }
    }
}
