using System.Collections.Generic;
using NewLoyalty.Subscription.Rest;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    public class TuttiPianiSubscriptionFragment : BaseFragment
    {
        public static TuttiPianiSubscriptionFragment CreateInstance(List<Plan> plans, Card card, string idPianoAttivo, bool isInfoMessageVisible)
        {
            return new TuttiPianiSubscriptionFragment();
        }
    }
}
