/*
 * Builds the push-list request: a data object with the app version, encoding type, treatment code
 * and a list of NotificationExtract items. Each item reduces a notification to its id, type,
 * treatment code, and read and deleted flags stored as integers.
 */
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NewLoyalty.Models.Rest
{
    public class GetPushListModelRequest : HerokuBaseRequest
    {
        public class DataContent
        {
            [JsonProperty("appVer")]
            public string AppVer { get; set; }

            [JsonProperty("pushList")]
            public List<NotificationExtract> PushList { get; set; }
            
            [JsonProperty("tipoCodifica")]
            public string TipoCodifica { get; set; }

            [JsonProperty("cdTreatment")]
            public string CdTreatment { get; set; }
        }

        [JsonProperty("data")]
        public DataContent Data { get; set; }
    }

    public class NotificationExtract
    {
        public NotificationExtract(){
        }

        /// <summary>
        /// Copies a notification's state, turning isRead into 1 or 0. IsDeleted always starts at 0.
        /// </summary>
        public NotificationExtract(PushNotificationModel model)
        {
            PushId = model.pushId;
            TipoNotifica = model.tipoNotifica;
            CdTreatment = model.cdTreatment;
            IsRead = model.isRead ? 1 : 0;
            IsDeleted = 0;
            ModContatto1 = model.modContatto1;
        }

        [JsonProperty("pushId")]
        public int PushId { get; set; }
        [JsonProperty("tipoNotifica")]
        public string TipoNotifica { get; set; }
        [JsonProperty("cdTreatment")]
        public string CdTreatment { get; set; }
        [JsonProperty("isRead")]
        public int IsRead { get; set; }
        [JsonProperty("isDeleted")]
        public int IsDeleted { get; set; }

        /// <summary>
        /// Copied from the model but left out of the serialized request by JsonIgnore.
        /// </summary>
        [JsonIgnore]
        public string ModContatto1 { get; set; }
    }
}
