using System.Collections.Generic;
using NewLoyalty.ScegliTu.Model;
using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    public class ScegliTuFragment : BaseFragment
    {
        public static ScegliTuFragment CreateInstance(List<PianoScegliTu> piani, string codiceFornitura, ScegliTuResult esitoScegliTu)
        {
            return new ScegliTuFragment();
        }
    }
}
