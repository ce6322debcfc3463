/*
 * Manages push notifications through one shared instance: it registers the device token, fetches
 * notification lists, marks notifications read and reports reads for NBA tracking. Most list
 * requests go through BackgroundRequest.GetPushList with callbacks. CallbackPushListUnread
 * refreshes the session's unread list and per-tab badge flags, raises the badge events, then looks
 * for a pending notification to open. ControlloNotifiche sets the fromAlertNotification field that
 * SearchNotification later reads, and SessionManager.CurrentNotification holds the cdTreatment of
 * a notification waiting to be opened. Marking items read sends them in a new list request, whose
 * callback refreshes this state again.
 */
namespace NewLoyalty.PushNotification.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Helper.Boot;
    using Managers;
    using Models.PushNotification;
    using Models.Rest;
    using Models.REST.Responses;
    using Rest;
    using Utils;
    using Enumerators;
    using Home.Enums;
    using Novita;

    public sealed class PushInteractor : Helper.BaseInteractor
    {
        /// <summary>
        /// Raised from CallbackPushListUnread after the unread list is refreshed: the internal
        /// event carries no data, and the external one carries the unread count.
        /// </summary>
        public event Action OnUpdateInternalBadgeRequired;
        public event Action<int> OnUpdateExternalBadgeRequired;
        /// <summary>
        /// Carries the notification the UI should open; raised only after it has been marked read.
        /// </summary>
        public event Action<PushNotificationModel> OnNavigationRequired;

        private static PushInteractor pushInteractor;

        /// <summary>
        /// Created on first access and then reused; the private constructor keeps other code from
        /// creating a second instance.
        /// </summary>
        public static PushInteractor Instance
        {
            get
            {
                if (pushInteractor == null)
                {
                    pushInteractor = new PushInteractor();
                }

                return pushInteractor;
            }
        }



        /// <summary>
        /// Set by ControlloNotifiche and read by SearchNotification, so a subscription notification
        /// opens there only after a check started from an alert.
        /// </summary>
        private bool fromAlertNotification = false;

        private PushInteractor()
        {
        }

        public void RegPushNotification(string ID)
        {
            try
            {
                string Token = string.Empty;

                // With no ID, a fixed literal is used as the registration ID and saved both to the
                // session and to shared settings under PushDeviceToken.
                if (string.IsNullOrEmpty(ID))
                {
                    ID = "FAKE_TOKEN";
                    SessionManager.Instance.PushRegistrationToken = ID;
                    ServiceBoot.Instance.GetShareSettings.Set("PushDeviceToken", ID, true);
                }


                // The login token comes from shared settings first and falls back to the session
                // token; with neither, registration is skipped without a log.
                Token = ServiceBoot.Instance.GetShareSettings.GetString("Login_token", true);

                if (string.IsNullOrEmpty(Token))
                {
                    Token = SessionManager.Instance.Token;
                }

                if (!string.IsNullOrEmpty(Token))
                {
                    var rr = new RegPushNotificationRequest
                    {
                        Data = new RegPushNotificationRequest.DataContent
                        {
                            AppVersion = ServiceBoot.Instance.GetVersionManager.GetVersion(),
                            SO = ServiceBoot.Instance.GetDevice.OS,

                            Token = Token,
                            RegistrationID = ID,
                            DeviceType = ServiceBoot.Instance.GetDevice.Type
                        }
                    };

                    Logger.Log(ID);

                    // The request is posted only when SuperUser is false, and it is not awaited.
                    if (!Helper.Constants.SuperUser)
                    {
                        Proxy.Connector.Instance.PostRequestAsync<BaseResponse>("v1/regpushnotification", rr, MicroservicesNames.FEINTEGRATION, Proxy.TypeRequest.ManualShowAlert)
                             .ContinueWith((arg) =>
                             {
                             });
                    }
                }

            }
            catch (Exception e)
            {

                // Any exception while building or sending the request is logged and not rethrown.
                Logger.Log(e);
            }
        }

        /// <summary>
        /// Posts to v2/getpushlist and returns the response only when its Data is a
        /// GetPushListModelResponse; a null response, other data or an exception yields
        /// BaseResponse.DefaultResponse().
        /// </summary>
        public async System.Threading.Tasks.Task<Models.REST.Responses.BaseResponse> GetPushList(ChiaviRicercaNotificheEnum tipoCodifica, string cdTreatment = null, List<NotificationExtract> notifications = null)
        {
            try
            {
                var version = ServiceBoot.Instance.GetVersionManager;

                // NONE sends an empty TipoCodifica and any other value sends its enum name, e.g.
                // UNREAD gives "UNREAD"; a null cdTreatment is sent as an empty string.
                var rr = new GetPushListModelRequest
                {
                    Data = new GetPushListModelRequest.DataContent
                    {
                        AppVer = version.GetVersion(),
                        PushList = notifications,
                        CdTreatment = cdTreatment ?? string.Empty,
                        TipoCodifica = tipoCodifica == ChiaviRicercaNotificheEnum.NONE ? "" : tipoCodifica.ToString()
                    }
                };

                var b = await Proxy.Connector.Instance.PostRequestAsync<GetPushListModelResponse>("v2/getpushlist", rr, MicroservicesNames.FEINTEGRATION, Proxy.TypeRequest.ManualShowAlert);

                if (b != null)
                {
                    if (b.Data != null && b.Data is GetPushListModelResponse)
                    {
                        // Only the first item of a non-empty notifications list is tracked, using
                        // its CdTreatment and ModContatto1.
                        if (notifications != null && notifications.Count > 0)
                        {
                            MethodTrackingNBA(notifications[0].CdTreatment, notifications[0].ModContatto1);
                        }

                        return b;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }

            return BaseResponse.DefaultResponse();
        }

        /// <summary>
        /// Starts the tracking call without awaiting it.
        /// </summary>
        private void MethodTrackingNBA(string CdTreatment, string ModContatto1)
        {
            TrackingNBA(CdTreatment, ModContatto1).ContinueWith((arg) =>
            {
            });
        }

        /// <summary>
        /// Posts the treatment code, the response type and a local timestamp in yyyy-MM-dd HH:mm:ss
        /// form to v1/trackingnba. Null arguments are sent as empty strings, and failure yields the
        /// default response.
        /// </summary>
        public async System.Threading.Tasks.Task<Models.REST.Responses.BaseResponse> TrackingNBA(string CdTreatment, string ResponseType)
        {
            try
            {
                CdTreatment = CdTreatment == null ? "" : CdTreatment;
                ResponseType = ResponseType == null ? "" : ResponseType;

                var version = ServiceBoot.Instance.GetVersionManager;

                TrackingNBARequest rr = new TrackingNBARequest
                {
                    Data = new TrackingNBARequest.DataContent
                    {
                        AppVer = version.GetVersion(),
                        ResponseDateTime = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"),
                        CdTreatment = CdTreatment,
                        ResponseType = ResponseType,
                    }
                };

                var b = await Proxy.Connector.Instance.PostRequestAsync<TrackingNBAResponse>("v1/trackingnba", rr, MicroservicesNames.UTILITY, Proxy.TypeRequest.ManualShowAlert);

                if (b != null)
                {
                    if (b.Data != null && b.Data is TrackingNBAResponse)
                    {
                        return b;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }

            return BaseResponse.DefaultResponse();
        }

        public void ControlloNotifiche(bool fromAlertNotification = false)
        {
            // Stored before the request because the callback reads it later through
            // SearchNotification.
            this.fromAlertNotification = fromAlertNotification;
            // Asks for unread notifications with no items to mark; success goes to
            // CallbackPushListUnread and failure only logs.
            BackgroundRequest.Instance.GetPushList(CallbackPushListUnread, CallbackPushListUnreadKO, ChiaviRicercaNotificheEnum.UNREAD, null, "")
                             .ContinueWith((arg) =>
                             {
                             });
        }

        private void CallbackPushListUnreadKO(object sender, EventArgs e)
        {
            Logger.LogToConsole("CallbackPushListUnreadKO-GetPushList- BAD ");
        }

        private void CallbackPushListUnread(object sender, EventArgs e)
        {
            // The sender carries the result list; any other sender is only logged.
            if (sender != null && sender is List<PushNotificationModel>)
            {
                // Badge state is rebuilt from scratch: the to-read map is cleared and every tab
                // flag is set false before each model sets its own badge through
                // ImpostaBadgeInSessione.
                SessionManager.Instance.PushBadgeToReadDictionary = null;

                foreach (Tabs tab in Enum.GetValues(typeof(Tabs)))
                {
                    SessionManager.Instance.PushBadgeDictionary[tab] = false;
                }

                var list = sender as List<PushNotificationModel>;
                SessionManager.Instance.ListPushNotificationUnread = list;

                // count ends equal to the list length, e.g. three unread items pass 3 to the
                // external badge event.
                int count = 0;
                foreach (PushNotificationModel model in list)
                {
                    count++;
                    NotificationHelper.ImpostaBadgeInSessione(model);
                }

                if (OnUpdateInternalBadgeRequired != null)
                {
                    OnUpdateInternalBadgeRequired();
                }

                if (OnUpdateExternalBadgeRequired != null)
                {
                    OnUpdateExternalBadgeRequired(count);
                }

                // Runs after the badges are updated so the lookup uses the refreshed unread list.
                SearchNotification();
            }
            else
            {
                Logger.LogToConsole("CallbackPushListUnread-GetPushList- SENDER NULL ");
            }

        }

        private void SearchNotification()
        {
            if (!string.IsNullOrEmpty(SessionManager.Instance.CurrentNotification))
            {
                string cdTreatment = SessionManager.Instance.CurrentNotification;
                // Matches the pending cdTreatment against the unread list; the first match is
                // taken.
                PushNotificationModel model = SessionManager.Instance.ListPushNotificationUnread.Where(x => cdTreatment.Equals(x.cdTreatment)).FirstOrDefault();
                if (model != null)
                {
                    // && binds tighter than ||, so a non-subscription notification always opens,
                    // and a subscription one opens only when fromAlertNotification is true;
                    // otherwise CurrentNotification stays set for
                    // SearchNotificationSubscriptionForNavigation.
                    if (fromAlertNotification && model.tipoNotifica.Equals("SUBSCRIPTION") || !model.tipoNotifica.Equals("SUBSCRIPTION"))
                    {
                        // Cleared before marking read, so the list refresh started by
                        // SegnaComeLetta finds nothing pending and does not open it again.
                        SessionManager.Instance.CurrentNotification = string.Empty;
                        SegnaComeLetta(model);
                        OnNavigationRequired?.Invoke(model);
                    }
                }
                else
                {
                    Logger.LogToConsole("[analisi GetPushList] PushInteractor SearchNotification - NON TROVATA");
                }

            }
        }

        /// <summary>
        /// Opens the pending notification whatever its type; the pending code is cleared before the
        /// lookup, so it is consumed even when no unread item matches.
        /// </summary>
        public void SearchNotificationSubscriptionForNavigation()
        {
            if (!string.IsNullOrEmpty(SessionManager.Instance.CurrentNotification))
            {
                string cdTreatment = SessionManager.Instance.CurrentNotification;
                SessionManager.Instance.CurrentNotification = string.Empty;
                PushNotificationModel model = SessionManager.Instance.ListPushNotificationUnread.Where(x => cdTreatment.Equals(x.cdTreatment)).FirstOrDefault();
                if (model != null)
                {
                    Instance.SegnaComeLetta(model);
                    OnNavigationRequired?.Invoke(model);
                }
                else
                {
                    Logger.LogToConsole("[analisi GetPushList] PushInteractor SearchNotification - NON TROVATA");
                }

            }
        }

        /// <summary>
        /// Failure handler for the mark-as-read requests; it only logs.
        /// </summary>
        private void CallbackError(object sender, EventArgs e)
        {
            Logger.Log("CallbackError Classe Push Interactor");
        }

        /// <summary>
        /// riceve il tab e legge quello che c'è da segnalare nel badge (per compatibilitò con coerenza badge storico)
        /// </summary>
        /// <param name="tab"></param>
        public void SegnaComeLette(Tabs tab)
        {
            // NOVITA is excluded; for other tabs the stored items of that tab are sent as read
            // through the unread refresh.
            if (tab != Tabs.NOVITA && SessionManager.Instance.PushBadgeToReadDictionary.ContainsKey(tab))
            {
                SegnalaNotificheLetteDaBadge(SessionManager.Instance.PushBadgeToReadDictionary[tab]).ContinueWith((arg) =>
                {
                });;
            }
        }

        /// <summary>
        /// segna come letta la singola push e segnala a nba che è letta
        /// </summary>
        /// <param name="model"></param>
        public void SegnaComeLetta(PushNotificationModel model)
        {
            // Only an unread model is processed; isRead is set first, so a repeated call sends
            // nothing more.
            if (model != null && model.isRead == false)
            {
                model.isRead = true;
                NotificationExtract notificationExtract = new NotificationExtract(model);
                List<NotificationExtract> listaNotificheDaMarcare = new List<NotificationExtract>();
                listaNotificheDaMarcare.Add(notificationExtract);
                // Sends the single item as read in an unread list request, whose callback rebuilds
                // the badges, and separately reports the read for tracking; neither task is
                // awaited.
                SegnalaNotificheLetteDaBadge(listaNotificheDaMarcare).ContinueWith((arg) =>
                {
                });
                TrackingNBA(model.cdTreatment, model.modContatto1).ContinueWith((arg) =>
                {
                });
            }
        }

        /// <summary>
        /// Sends the items to mark through GetPushList, with CallbackPushListUnread on success and
        /// CallbackError on failure.
        /// </summary>
        private async System.Threading.Tasks.Task SegnalaNotificheLetteDaBadge(List<NotificationExtract> listaNotificheDaMarcare)
        {
            await BackgroundRequest.Instance.GetPushList(CallbackPushListUnread, CallbackError, ChiaviRicercaNotificheEnum.UNREAD, listaNotificheDaMarcare, "")
                   .ContinueWith((arg) =>
                   {
                   });
        }


        /// <summary>
        /// The caller's handler receives the subscription list; no failure handler is passed.
        /// </summary>
        public void GetPushListSubscription(EventHandler CallbackPushListSubscription)
        {
            BackgroundRequest.Instance.GetPushList(CallbackPushListSubscription, null, ChiaviRicercaNotificheEnum.SUBSCRIPTION, null, "")
                             .ContinueWith((arg) =>
                             {
                             });
        }

        /// <summary>
        /// Works like SegnaComeLetta, but the refresh asks for SUBSCRIPTION and reports to the
        /// caller's handler instead of rebuilding the unread badges.
        /// </summary>
        public void SegnaComeLettaSubscription(PushNotificationModel model, EventHandler CallbackPushListSubscription)
        {
            if (model != null && model.isRead == false)
            {
                model.isRead = true;
                NotificationExtract notificationExtract = new NotificationExtract(model);
                List<NotificationExtract> listaNotificheDaMarcare = new List<NotificationExtract>();
                listaNotificheDaMarcare.Add(notificationExtract);
                SegnalaNotificheLetteDaBadgeSubscription(listaNotificheDaMarcare, CallbackPushListSubscription).ContinueWith((arg) =>
                {
                });
                TrackingNBA(model.cdTreatment, model.modContatto1).ContinueWith((arg) =>
                {
                });
            }
        }

        /// <summary>
        /// Every model is marked read and tracked whatever its isRead value, and all are sent in
        /// one request; a null or empty list does nothing.
        /// </summary>
        public void SegnaComeLetteListSubscription(List<PushNotificationModel> models, EventHandler CallbackPushListSubscription)
        {
            if (models != null && models.Count > 0)
            {
                List<NotificationExtract> listaNotificheDaMarcare = new List<NotificationExtract>();
                foreach (var model in models)
                {
                    model.isRead = true;
                    NotificationExtract notificationExtract = new NotificationExtract(model);
                    listaNotificheDaMarcare.Add(notificationExtract);
                    TrackingNBA(model.cdTreatment, model.modContatto1).ContinueWith((arg) =>
                    {
                    });
                }

                SegnalaNotificheLetteDaBadgeSubscription(listaNotificheDaMarcare, CallbackPushListSubscription).ContinueWith((arg) =>
                {
                });;
            }
        }

        /// <summary>
        /// Subscription counterpart of SegnalaNotificheLetteDaBadge, using the caller's handler on
        /// success.
        /// </summary>
        private async System.Threading.Tasks.Task SegnalaNotificheLetteDaBadgeSubscription(List<NotificationExtract> listaNotificheDaMarcare, EventHandler CallbackPushListSubscription)
        {
            await BackgroundRequest.Instance.GetPushList(CallbackPushListSubscription, CallbackError, ChiaviRicercaNotificheEnum.SUBSCRIPTION, listaNotificheDaMarcare, "")
                   .ContinueWith((arg) =>
                   {
                   });
        }


        /// <summary>
        /// The parameter shadows the private CallbackPushListUnread, so the caller's handler gets
        /// the unread list and the session badge state is not rebuilt here.
        /// </summary>
        public void GetPushListForBageOnCard(EventHandler CallbackPushListUnread)
        {
            BackgroundRequest.Instance.GetPushList(CallbackPushListUnread, null, ChiaviRicercaNotificheEnum.UNREAD, null, "")
                             .ContinueWith((arg) =>
                             {
                             });
        }

    }
}
