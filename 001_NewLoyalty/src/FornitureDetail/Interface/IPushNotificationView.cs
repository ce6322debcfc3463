/*
 * View contract for a supply's push notification list: toolbar and button titles, visibility of
 * the read-all button, list refresh, and the same two consumption-detail navigations that
 * IFornitureDetail declares.
 */
using NewLoyalty.Subscription.Rest;
using NewLoyalty.Utils.Core;
using System.Collections.Generic;

namespace NewLoyalty.FornitureDetail.Interface
{
    public interface IPushNotificationView : IBaseView
    {
        void SetToolBar(string title);

        void GoToConsumptionDetail(List<SubscriptionDailyConsumption> getLastDailyConsumptions, Recap recap, string startDate, string endDate);

        void RefreshListPushNotificationsSubscrition();

        void SetButtonTitle(string title);

        void SetVisibleButtonLeggiTutte(bool visibility);

        void GoToConsumptionDetailWithErrorOrUpdate(string code);
    }
}
