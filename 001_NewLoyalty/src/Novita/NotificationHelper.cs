/*
 * Turns a push notification into a NotificationCTA and records push badges in the session.
 * GetNotificationCTA rebuilds the label map and defaults to no action. Only for non-generic
 * notifications with a first contact mode does it call SetNotificationCTA, which matches the mode
 * code against the map and fills the CTA from a pipe-separated link or from the phone number.
 * ImpostaBadgeInSessione maps the notification type to a tab, sets that tab's badge flag in the
 * session, and appends the notification's read-marking extracts to the tab's list.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Enums;
using NewLoyalty.Home.Enums;
using NewLoyalty.Managers;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.Models.Rest;
using NewLoyalty.Rest.Helper;
using NewLoyalty.Utils;

namespace NewLoyalty.Novita
{
    public class NotificationHelper
    {


        public static NotificationCTA GetNotificationCTA(PushNotificationModel notification)
        {
            NotificationCTA cta = new NotificationCTA();
            NotificationCTA.CreateDictionary();
            // Default result, returned as is for GENERICHE notifications or when the first contact
            // mode is null or empty.
            cta.cta = CTANotificationType.NO_ACTION;

            // Only the first contact slot is read: modContatto1, linkDinamico1 and numeroTel1.
            if(!string.IsNullOrEmpty(notification.modContatto1) && notification.tipoNotifica != "GENERICHE"){
                SetNotificationCTA(cta, notification, notification.modContatto1, notification.linkDinamico1, notification.numeroTel1);
            }
            return cta;
        }

        public static void SetNotificationCTA(NotificationCTA notificationCTA, PushNotificationModel notification, string modContatto,string linkDinamico,string numTelefono)
        {
            try
            {
                // Only the type is reset; title, content and actionType keep earlier values unless
                // a branch below sets them.
                notificationCTA.cta = CTANotificationType.NO_ACTION;

                // Each flag is false if its label is missing from the map; a null modContatto
                // throws here, and the catch leaves the CTA at NO_ACTION.
                bool isExternalLink = NotificationCTA.actionNaming.ContainsKey("Vai al sito") && modContatto.Equals(NotificationCTA.actionNaming["Vai al sito"]);
                bool isDynamicLink = NotificationCTA.actionNaming.ContainsKey("Link Dinamico") && modContatto.Equals(NotificationCTA.actionNaming["Link Dinamico"]);
                bool isChiama = NotificationCTA.actionNaming.ContainsKey("Chiamaci") && modContatto.Equals(NotificationCTA.actionNaming["Chiamaci"]);
                bool isChiamaNumero = NotificationCTA.actionNaming.ContainsKey("Chiama numero") && modContatto.Equals(NotificationCTA.actionNaming["Chiama numero"]);
                bool isTrovaci = NotificationCTA.actionNaming.ContainsKey("Trovaci") && modContatto.Equals(NotificationCTA.actionNaming["Trovaci"]);
                // Matches the enrolment code EVVANIX_PREMIA, not EVVANIX_MIA.
                bool isEvvanixPremia = NotificationCTA.actionNaming.ContainsKey("enelpremia") && modContatto.Equals(NotificationCTA.actionNaming["enelpremia"]);




                // The codes are distinct, so at most one branch applies; an unknown code leaves
                // NO_ACTION.
                if (isExternalLink || isDynamicLink)
                {
                    string[] components = ParseString(linkDinamico);
                    string title = string.Empty;
                    string tipoApertura = string.Empty;
                    string link = string.Empty;

                    // Any other part count, such as two for "a|b", sets nothing and leaves the CTA
                    // at NO_ACTION.
                    if (components.Length == 3)
                    {
                        // Example: "Scopri|interno|Sezione_Loyalty" gives title "interno" and
                        // content "Sezione_Loyalty", and the check below turns the type into
                        // ACTION_LOYALTY.
                        title = components[0];
                        tipoApertura = components[1];
                        link = components[2];
                        notificationCTA.title = tipoApertura;
                        notificationCTA.content = link;
                        notificationCTA.cta = CTANotificationType.ACTION_URL;
                        notificationCTA.actionType = modContatto;

                        // Reserved link values override ACTION_URL: the home and notifications
                        // sections drop to NO_ACTION but keep the link in content, while
                        // apriOffertaFibra clears content.
                        if (link == "Sezione_Loyalty" || link == "Iscrizione_Loyalty")
                        {
                            notificationCTA.cta = CTANotificationType.ACTION_LOYALTY;
                        }
                        else if (link == "Sezione_Home" || link == "Sezione_Notifiche")
                        {
                            notificationCTA.cta = CTANotificationType.NO_ACTION;
                        }
                        else if (link == "apriOffertaFibra")
                        {
                            notificationCTA.title = "FIBRAMELITA";
                            notificationCTA.cta = CTANotificationType.ACTION_FIBRA;
                            notificationCTA.content = "";
                            notificationCTA.actionType = modContatto;

                        }
                    }

                }
                else if(isChiama || isChiamaNumero){
                    // Both call codes read the number from numTelefono, not from the link.
                    notificationCTA.title = "Chiama";
                    notificationCTA.cta = CTANotificationType.ACTION_CALL;
                    notificationCTA.content = numTelefono;
                    notificationCTA.actionType = modContatto;

                }else if (isTrovaci){
                    notificationCTA.title = "Trovaci";
                    notificationCTA.cta = CTANotificationType.ACTION_TROVACI;
                    notificationCTA.content = "";
                    notificationCTA.actionType = modContatto;

                }else if(isEvvanixPremia){
                    notificationCTA.title = "ENELPREMIA";
                    notificationCTA.cta = CTANotificationType.ACTION_LOYALTY;
                    notificationCTA.content = "";
                    notificationCTA.actionType = modContatto;
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed; the CTA keeps whatever was set before the
                // throw.
                Logger.Log(e);
            }

        }



        public static string[] ParseString(string link)
        {
            // Empty parts are kept, so "a||b" gives three parts with an empty middle; a null link
            // throws.
            return link.Split('|');
        }

        private static void AggiornaDizionarioDaMarcareComeLette(Tabs tab, PushNotificationModel model)
        {
            try
            {

                // Creates the tab's list on first use, then appends the read-marking extracts
                // built from the notification.
                if (!SessionManager.Instance.PushBadgeToReadDictionary.ContainsKey(tab))
                {
                    SessionManager.Instance.PushBadgeToReadDictionary[tab] = new List<NotificationExtract>();
                }
                var notificationsFromServer = SessionManager.Instance.PushBadgeToReadDictionary[tab];
                notificationsFromServer.AddRange(ServiceHelper.SetReadNotification(model));
                // Writes back the same list object that was just extended.
                SessionManager.Instance.PushBadgeToReadDictionary[tab] = notificationsFromServer;

            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }
        public static void ImpostaBadgeInSessione(NewLoyalty.Models.PushNotification.PushNotificationModel pushModel)
        {
            // Unlisted notification types fall back to FORNITURE, the same tab used for the
            // initial value and for the management and homepage types.
            Tabs tab = Tabs.FORNITURE;
            switch (pushModel.GetNotificationType()) {
                case NotificationTypeEnum.GESTIONALE_AUTOLETTURA:
                case NotificationTypeEnum.GESTIONALE_SCADBOLLETTA:
                case NotificationTypeEnum.HOMEPAGE:
                    tab = Tabs.FORNITURE;
                    break;

                case NotificationTypeEnum.LOYALTY_HP:
                case NotificationTypeEnum.LOYALTY_ENROLL:
                    tab = Tabs.LOYALTY;
                    break;

                case NotificationTypeEnum.TAB_NEWS:
                    tab = Tabs.NOVITA;
                    break;

                case NotificationTypeEnum.ACCOUNT:
                    tab = Tabs.ACCOUNT;
                    break;
                case NotificationTypeEnum.SUPPORT:
                    tab = Tabs.SUPPORTO;
                    break;
                default:
                    tab = Tabs.FORNITURE;
                break;
            }

            // This method only sets the flag; nothing here clears it.
            SessionManager.Instance.PushBadgeDictionary[tab] = true;
            AggiornaDizionarioDaMarcareComeLette(tab, pushModel);
        }
    }
}
