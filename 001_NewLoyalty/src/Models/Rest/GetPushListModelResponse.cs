/*
 * Models the notification list returned by the service: one Notification per entry, with offer
 * text, contacts, links, dates and styling all kept as strings. Type turns the raw tipoNotifica
 * code into a NotificaType. pushId, isRead, tipoNotifica, cdTreatment and modContatto1 are the
 * fields that NotificationExtract copies back when a list is reported.
 */
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NewLoyalty.Models.Rest
{
    public class GetPushListModelResponse : BaseResponse
    {
        /// <summary>
        /// Null when the reply has no list; nothing in this type replaces it with an empty one.
        /// </summary>
        public List<Notification> pushNotificationList { get; set; }
    }

    public class Notification
    {
        public string titoloOfferta { get; set; }
        public string descrizioneOfferta { get; set; }
        public string urlImmagine { get; set; }
        public string contoContrattuale { get; set; }
        public string codFiscale { get; set; }
        public string numeroDocumento { get; set; }
        public string cdTreatment { get; set; }
        public string fkRowidAsset { get; set; }
        public string commodity { get; set; }
        public string numeroUtenza { get; set; }
        public string codiceFornitura { get; set; }
        /// <summary>
        /// Dates such as dataInizio, dataFine and dtScadenza are plain strings, and this type does
        /// no parsing of them.
        /// </summary>
        public string dataInizio { get; set; }
        public string dataFine { get; set; }
        public string testoNotifica { get; set; }
        public string cfPiva { get; set; }
        public string numeroTel1 { get; set; }
        public string numeroTel2 { get; set; }
        public string numeroTel3 { get; set; }
        public string linkDinamico1 { get; set; }
        public string linkDinamico2 { get; set; }
        public string linkDinamico3 { get; set; }
        public string categoriaOfferta { get; set; }
        public string dataCutOff { get; set; }
        public string modContatto1 { get; set; }
        public string modContatto2 { get; set; }
        public string modContatto3 { get; set; }
        public string codiceUnicaUnivoco { get; set; }
        public string campaignCode { get; set; }
        public string offerCode { get; set; }
        public int pushId { get; set; }
        /// <summary>
        /// A bool here, but NotificationExtract sends it back as 1 or 0.
        /// </summary>
        public bool isRead { get; set; }
        public int timeoutUrlImmagine { get; set; }
        public string tipoNotifica { get; set; }
        public string dtImmissione { get; set; }
        public string idAsset { get; set; }
        public string tipoDocumento { get; set; }
        public string dtScadenza { get; set; }
        public string titoloNotifica { get; set; }
        public string descrizioneNotifica { get; set; }
        public string dataInserimento { get; set; }
        public string tipoCodifica { get; set; }
        public string backgroundColor { get; set; }
        public string titleTextColor { get; set; }
        public string subtitleTextColor { get; set; }
        public string descriptionTextColor { get; set; }
        public string title { get; set; }

        /// <summary>
        /// Computed on each read from tipoNotifica with an exact, case-sensitive match. Both
        /// PROMOZIONESPOT and PROMOSPOT give PROMOZIONE_SPOT, while any other code, a lowercase
        /// variant or null gives NONE. For example, "scadrata" maps to NONE, not SCADENZA_RATA.
        /// </summary>
        public NotificaType Type
        {
            get
            {
                switch (tipoNotifica)
                {
                    case "AUTOLETTURA":
                        return NotificaType.AUTOLETTURA;
                    case "PROMOZIONESPOT":
                    case "PROMOSPOT":
                        return NotificaType.PROMOZIONE_SPOT;
                    case "SCADBOLLETTA":
                        return NotificaType.SCADENZA_BOLLETTA;
                    case "SCADRATA":
                        return NotificaType.SCADENZA_RATA;
                    case "SOGLIAPUNTI":
                        return NotificaType.SOGLIA_PUNTI;
                    case "CALLMEBACK":
                        return NotificaType.CALLMEBACK;
                    default:
                        return NotificaType.NONE;
                }
            }
        }
    }
}
