using NewLoyalty.OreFree.MVP.Models;
using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    public class ModificaFasciaFragment : BaseFragment
    {
        public static ModificaFasciaFragment CreateInstance(ModelGestioneOreFree model)
        {
            return new ModificaFasciaFragment();
        }
    }
}
