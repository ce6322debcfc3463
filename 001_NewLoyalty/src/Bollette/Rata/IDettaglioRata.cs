/*
 * Declares the instalment-detail view, which receives its section list, starts SIA payment of an
 * instalment and checks the payment email.
 */
using NewLoyalty.Bollette.Model;
using NewLoyalty.Models.Sia;
using NewLoyalty.Utils.Core;
using System.Collections.Generic;

namespace NewLoyalty.Bollette.Rata
{
    public interface IDettaglioRata : IBaseView
    {
        void GetSezioni(List<TipoSezioneBolletta> listaSezioni);

        void StartSiaPagamentiRata(SiaPagamentiModel siaPagamentiModel);

        void CheckEmailPagamenti(SiaPagamentiModel pagamentiModel);
    }
}
