/*
 * View contract for the home screen: tab switching, footer and badge updates, consumption detail
 * for a Card, internal URLs, section navigation through a NavigationModel, Fibra pages, VoIP and
 * consents. GetRiconoscimento is the only member that returns a value.
 */
using NewLoyalty.Home.Enums;
using NewLoyalty.Utils.Core;
using NewLoyalty.Managers.Navigation;
using System.Collections.Generic;
using NewLoyalty.Subscription.Rest;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.WebViewFE;
using NewLoyalty.Helper;

namespace NewLoyalty.Home.Interface
{
    public interface IHome : IBaseView
    {
        /// <summary>
        /// C# takes an optional parameter's default from the type the call goes through, so a call
        /// made via IHome without fromPush passes false, whatever the implementation declares.
        /// </summary>
        void HomeTabClicked(Tabs tab, bool fromPush = false);

        void GoToIscrizioneLoyalty();

        void UpdateFooterBar();

		void UpdateAppIconBadge(int number);

		void GoToConsumptionDetail(List<SubscriptionDailyConsumption> getLastDailyConsumptions, Recap recap, string startDate, string endDate, Card card);

        void GoToConsumptionDetailWithErrorOrUpdate(Card card, string code);

		void OpenUrlInterno(string url, string title, string color, ConfigWebView config);

		ConstantAnalytics.TypeRiconoscimento GetRiconoscimento();

		void GoToSection(NavigationModel nModel);

        void GoToFibra(string url, string title, TypeWebView type = TypeWebView.FIBRA);

        void OpenChiamataVoip();

        void CheckVoip();

        void GoToConsents();
    }
}
