/*
 * History screen contract. One call supplies the sections, an information message and whether the
 * table is visible.
 */
using System.Collections.Generic;
using NewLoyalty.QRCode.Model;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.QRCode
{
    public interface IStoricoPagamentiQRCode: IBaseView
    {
        void ClosePage();

        void PopulateList(List<SezioneDettaglioStorico> list, string msgInformativo, bool isVisibleTableView);
    }
}
