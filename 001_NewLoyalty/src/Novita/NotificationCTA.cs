/*
 * Holds one notification's call to action and a static map from display labels to the SPM action
 * codes found in notification data. CreateDictionary builds a new map each time it runs, so it
 * must run before any lookup; GetNotificationCTA calls it on every use.
 */
using System.Collections.Generic;


namespace NewLoyalty.Novita
{
    public class NotificationCTA
    {
        public const string VAI_AL_SITO = "SPM_NA_001_PORTALE_EE";
        public const string CHIAMACI = "SPM_NA_002_CHIAMA";
        public const string TROVACI = "SPM_NA_003_TROVACI";
        public const string LINK_DINAMICO = "SPM_NA_016_LINK_DINAMICO";
        public const string CHIAMA_NUMERO = "SPM_NA_017_CHIAMATA_CUSTOM";
        public const string EVVANIX_MIA = "SPM_NA_007_ASS_ENELMIA";
        public const string EVVANIX_PREMIA = "SPM_NA_006_ISCR_EPREMIA";

        public string title { get; set; }
        public CTANotificationType cta { get; set; }
        public string content { get; set; }
        public string actionType { get; set; }

        /// <summary>
        /// Shared by every instance and null until CreateDictionary first runs; adding a duplicate
        /// label there would throw.
        /// </summary>
        public static Dictionary<string, string> actionNaming { get; set; }

        public static void CreateDictionary()
        {
            actionNaming = new Dictionary<string, string>();
            actionNaming.Add("Vai al sito", VAI_AL_SITO);
            actionNaming.Add("Chiamaci", CHIAMACI);
            actionNaming.Add("Trovaci", TROVACI);
            actionNaming.Add("Link Dinamico", LINK_DINAMICO);
            actionNaming.Add("Chiama numero", CHIAMA_NUMERO);
            // EVVANIX_MIA is not added, so lookups by its name find nothing.
            actionNaming.Add("enelpremia", EVVANIX_PREMIA);

        }
    }
}
