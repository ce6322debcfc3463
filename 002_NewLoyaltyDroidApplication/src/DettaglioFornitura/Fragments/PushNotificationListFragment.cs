using System.Collections.Generic;
using NewLoyalty.FornitureDetail;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    public class PushNotificationListFragment : BaseFragment
    {
        public static PushNotificationListFragment CreateInstance(List<SezioneDettaglioFornitura> sezioni, Card card)
        {
            return new PushNotificationListFragment();
        }
    }
}
