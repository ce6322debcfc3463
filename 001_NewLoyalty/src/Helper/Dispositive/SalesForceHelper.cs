using System;
using System.Text;
using NewLoyalty.Managers;
using NewLoyalty.Models.Dispositive;
using Newtonsoft.Json;

namespace NewLoyalty.Helper.Dispositive
{
    /// <summary>
    /// Service keys of the flows outside the numbered dispositive list.
    /// </summary>
    public class Recap
    {
        public enum RecapType
        {
            FIBRE
        }
    }

    /// <summary>
    /// Helpers of the Salesforce web flows: service keys, the messages sent to the page and the
    /// customer's tax code in the form the flow takes.
    /// </summary>
    public static class SalesForceHelper
    {
        /// <summary>
        /// Service keys by dispositive id, named as the pages of TrackingModel.PageName.
        /// </summary>
        private static readonly string[] serviceKeys =
        {
            "AUTOLETTURA", "MODALITA_DI_PAGAMENTO", "BOLLETTA_WEB", "CONTATTI", "MGM", "RETTIFICA", "RATEIZZA", "RICEVUTAWEB"
        };

        /// <summary>
        /// An id outside the list gives null.
        /// </summary>
        public static string GetChiaveServizio(int idDispositiva)
        {
            return idDispositiva >= 0 && idDispositiva < serviceKeys.Length ? serviceKeys[idDispositiva] : null;
        }

        public static string GetChiaveServizio(Recap.RecapType type)
        {
            return type.ToString();
        }

        /// <summary>
        /// The tax code in Base64, escaped for a url; empty without a tax code.
        /// </summary>
        public static string GetEncriptedCfForSalesforce()
        {
            var cf = SessionManager.Instance.CodiceFiscale;
            if (string.IsNullOrEmpty(cf))
            {
                return string.Empty;
            }
            return Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(cf)));
        }

        public static string ModelToJs(MessageJson model)
        {
            return JsonConvert.SerializeObject(model, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }

        /// <summary>
        /// The message asking the page for an action on a process, e.g. abortProcess.
        /// </summary>
        public static string CreateRequestMessage(string action, string idProcesso, string type)
        {
            return ModelToJs(new MessageJson
            {
                message = new Message
                {
                    RequestAction = action,
                    FlowData = new FlowData { ID_PROCESSO = idProcesso, TIPOLOGIA_ESITO = type }
                }
            });
        }
    }
}
