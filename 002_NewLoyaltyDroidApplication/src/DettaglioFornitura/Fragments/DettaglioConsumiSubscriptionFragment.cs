using System.Collections.Generic;
using NewLoyalty.Subscription.Rest;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    public class DettaglioConsumiSubscriptionFragment : BaseFragment
    {
        public static DettaglioConsumiSubscriptionFragment CreateInstance(List<SubscriptionDailyConsumption> consumptions, Recap recap, Card card, string startDate, string endDate, string code)
        {
            return new DettaglioConsumiSubscriptionFragment();
        }
    }
}
