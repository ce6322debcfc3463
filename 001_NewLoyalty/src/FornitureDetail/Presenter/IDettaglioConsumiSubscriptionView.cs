/*
 * View contract for subscription consumption detail. It does not extend IBaseView, so it declares
 * its own Loader and ShowAlert, and its GoToConsumptionDetail carries no start or end dates.
 */
using System.Collections.Generic;
using NewLoyalty.Models.Alert;
using NewLoyalty.Subscription.Model;
using NewLoyalty.Subscription.Rest;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.FornitureDetail.Presenter
{
    public interface IDettaglioConsumiSubscriptionView
    {
        void SetTitle(string title);

        void SetDescription(string description);


        void OnBindReady();

        void ShowAlert(ConfermaModel confermaModel);

        void Loader(bool isShow);

        void GoToConsumptionDetail(List<SubscriptionDailyConsumption> subscriptionDailyConsumptions, Recap recap);

        void SetCalendarModel(CalendarModel calendarModel);

        void GoToConsumptionDetailWithErrorOrUpdate(string code);
    }
}
