/*
 * Declares the bill-detail view. It shows a section list, opens receipt HTML, instalment plans and
 * single instalments, and starts SIA payment or checks its email. It also inherits download
 * handling from IDownload.
 */
using NewLoyalty.Bollette.Model;
using NewLoyalty.Forniture.Interface;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Sia;
using NewLoyalty.Utils.Core;
using System.Collections.Generic;

namespace NewLoyalty.Bollette.Interface
{
    public interface IDettaglioBolletta : IDownload, IBaseView
    {
        void GetSezioni(List<TipoSezioneBolletta> listaSezioni);

        void GoToRicevuta(string htmlm, string title);

        void GoToDettaglioDiRateizzazione(Bolletta bolletta);

        void UpdateSectionTitle(string title);

        void GoToDettaglioRata(ElencoRate bolletta);

        /// <summary>
        /// Refreshes one row in place, addressed by its section index and its row index.
        /// </summary>
        void UpdateSection(DettaglioBollettaModel modelSection, int positionSection, int positionRow);

        void StartSiaPagamenti(SiaPagamentiModel pagModel);

        void BackPage();

        void ShowAlert(ConfermaModel model);

        void CheckEmailPagamenti(SiaPagamentiModel pagModel);
    }
}
