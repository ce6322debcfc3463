/*
 * Runs the push-notification list of a subscription supply. Tapping a list item marks its
 * notification as read through PushInteractor and requests the daily consumption of the month the
 * notification was inserted. That result reaches the view either as data or as an error or update
 * code. pushNotificationModels is first filled by SetPushList and then replaced by the list
 * CallbackPushListSubscription receives. The callback also stores that list in SessionManager,
 * refreshes the view and updates the mark-all-read button.
 */
using System;
using System.Collections.Generic;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.PushNotification.Services;
using NewLoyalty.Rest;
using NewLoyalty.Subscription.Rest;
using NewLoyalty.Utils;
using NewLoyalty.FornitureDetail.Interface;
using NewLoyalty.Subscription;
using System.Threading.Tasks;
using NewLoyalty.Models.REST.Responses;


namespace NewLoyalty.FornitureDetail.Presenter
{
    public class PushNotificationListPresenter
    {
        private IPushNotificationView iview;
        private InteractorSubscription interactorSubscription;
        /// <summary>
        /// Stays null until SetPushList or a callback fills it. OnClickButtonSegnaLetteLista
        /// iterates it directly, so SetPushList must run first.
        /// </summary>
        private List<PushNotificationModel> pushNotificationModels;

        /// <summary>
        /// Card from the last item click. The response handling reads its psmSmart when the
        /// response is not a consumption response.
        /// </summary>
        private Card card;

        public PushNotificationListPresenter(IPushNotificationView iview)
        {
            this.iview = iview;
            interactorSubscription = new InteractorSubscription();
        }

        public void OnViewReady()
        {
            iview.SetToolBar("Notifiche");
            iview.SetButtonTitle("Segna le notifiche come già lette");
        }

        public void OnResume()
        {

            ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.elencoNotifiche, ConstantAnalytics.EeVecchioPianoValue, string.Empty, false);
        }

        public void OnItemPushClick(SectionPush item, Card card)
        {
            this.card = card;
            // Only ITEM_LIST sections react to a click, and other section types are ignored.
            if (item.typePushNotfication == TypePushNotfication.ITEM_LIST)
            {
                NotificationPushSubscriptionRead(item.pushNotification);
                string startDate = string.Empty;
                string endtDate = string.Empty;

                // With no dataInserimento the dates stay empty strings and the request is still
                // sent. Otherwise they span the insertion month in yyyyMMdd, so any day of a
                // 30-day month gives its day 01 and day 30.
                if (!string.IsNullOrEmpty(item.pushNotification.dataInserimento))
                {
                    DateTime date = DataFormatter.TryParse(item.pushNotification.dataInserimento, "");
                    startDate = DataFormatter.GetFirstDayOfMonth(date).ToString("yyyyMMdd");
                    endtDate = DataFormatter.GetLastDayOfMonth(date).ToString("yyyyMMdd");
                }

                CallGetLastDailyConsumption(card.pod, card.codiceFornitura, startDate, endtDate);
            }

        }
        private void NotificationPushSubscriptionRead(PushNotificationModel item)
        {
            if (item != null)
            {
                // Already-read notifications trigger no call.
                if (item.isRead)
                {
                    ///nothing to do
                }
                else
                {
                    PushInteractor.Instance.SegnaComeLettaSubscription(item, CallbackPushListSubscription);
                }
            }
        }
        /// <summary>
        /// Any sender that is not a List&lt;PushNotificationModel&gt; is ignored. The list is
        /// written to the session first and then read back, so the field and the session share the
        /// same list.
        /// </summary>
        void CallbackPushListSubscription(object sender, EventArgs e)
        {
            if (sender != null)
            {
                if (sender is List<PushNotificationModel>)
                {
                    var listpushnotifications = sender as List<PushNotificationModel>;
                    SessionManager.Instance.ListPushNotificationSubscription = listpushnotifications;
                    pushNotificationModels = SessionManager.Instance.ListPushNotificationSubscription;

                    this.iview.RefreshListPushNotificationsSubscrition();
                    VerifiyVisibilityButtonLeggiTutte();
                }
            }
        }
        public void CallGetLastDailyConsumption(string pod, string userNumber, string startDate, string endDate)
        {
            iview?.Loader(true);
            // The task is not awaited and the continuation is empty. Failures are only logged
            // inside GetLastDailyConsumption.
            GetLastDailyConsumption(pod, userNumber, startDate, endDate).ContinueWith((arg) =>
            {

            });
        }

        private async Task GetLastDailyConsumption(string pod, string userNumber, string startDate, string endDate)
        {
            try
            {
                BaseResponse response = await interactorSubscription?.GetLastDailyConsumption(pod, userNumber, startDate, endDate);
                iview.Loader(false);

                if (iview != null && response != null && response is GetLastDailyConsumptionResponse)
                {
                    GetLastDailyConsumptionResponse lastDailyConsumptionResponse = response as GetLastDailyConsumptionResponse;
                    lastDailyConsumptionResponse.Status = response.Status;
                    // Start and end dates are passed on so the detail screen knows which month was
                    // requested.
                    iview.GoToConsumptionDetail(lastDailyConsumptionResponse.subscriptionDailyConsumptionList, lastDailyConsumptionResponse.recap, startDate, endDate);
                }
                else if (iview != null && response != null)
                {
                    string code = response.Status?.code ?? "-1";
                    //controllo se la psm_smart utilizzato per chiamare il servizio è nullo, in caso setto un
                    //errore custom per disabilitare il PSM smart per la bolletta
                    if (string.IsNullOrEmpty(card.subscriptionInfo.psmSmart))
                    {
                        // "-1000" counts as an error code, as in the consumption detail presenter.
                        code = "-1000";
                    }

                    iview.GoToConsumptionDetailWithErrorOrUpdate(code);
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        /// <summary>
        /// Sends all unread notifications in one call. The callback then receives the updated list
        /// and refreshes the view and the button.
        /// </summary>
        public void OnClickButtonSegnaLetteLista()
        {
            var listSegnaLette = new List<PushNotificationModel>();
            foreach (var item in pushNotificationModels)
            {
                if (!item.isRead)
                {
                    listSegnaLette.Add(item);
                }
            }
            PushInteractor.Instance.SegnaComeLetteListSubscription(listSegnaLette,CallbackPushListSubscription);
        }

        /// <summary>
        /// Every element must be a SectionPush: the as cast gives null otherwise, and reading
        /// pushNotification then throws.
        /// </summary>
        public void SetPushList(List<SezioneDettaglioFornitura> pushList)
        {
            pushNotificationModels = new List<PushNotificationModel>();
            foreach (var item in pushList)
            {
                pushNotificationModels.Add((item as SectionPush).pushNotification);
            }
            
        }

        /// <summary>
        /// Shows the button as soon as one unread notification is found and hides it when all are
        /// read. With a null or empty list the button is left as it is.
        /// </summary>
        public void VerifiyVisibilityButtonLeggiTutte()
        {
            if(pushNotificationModels!=null && pushNotificationModels.Count>0)
            {
                foreach (var item in pushNotificationModels)
                {
                    if (!item.isRead)
                    {
                        iview.SetVisibleButtonLeggiTutte(true);
                        return;
                    }
                }

                iview.SetVisibleButtonLeggiTutte(false);
            }
        }

    }
}
