using System.Collections.Generic;
using NewLoyalty.FornitureDetail;
using NewLoyalty.Subscription.Rest;
using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    public class ArchivioEBoxFragment : BaseFragment
    {
        public static ArchivioEBoxFragment CreateInstance(SectionEbox sectionEbox, List<ResponseTopEbox.MoneyBox> moneyBoxes, Summary summary, bool isInfoMessageVisible)
        {
            return new ArchivioEBoxFragment();
        }
    }
}
