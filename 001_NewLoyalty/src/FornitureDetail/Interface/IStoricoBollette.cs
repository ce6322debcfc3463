/*
 * View contract for bill history: a section list, closing, and ShowTYPOrKOP with a ThankYouModel.
 * The bill and PDF callbacks are inherited.
 */
using System.Collections.Generic;
using NewLoyalty.Forniture.Interface;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.FornitureDetail.Interface
{
    public interface IStoricoBollette : ISectionBolletteListener, IBaseView, IDownload
    {
        void GetListBollette(List<SezioneDettaglioFornitura> listBollette);

        void ClosePage();

        void ShowTYPOrKOP(ThankYouModel model);
    }
}
