/*
 * Prospect view contract: assistance, plus separate SI and NO confirm pages, each taking a
 * ConfermaModel.
 */
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.HomeProspect.Presenter
{
    public interface IProspectView : IBaseView
    {
        void GoToAssistenza();

        void ShowConfirmPageSI(ConfermaModel confermaModel);

        void ShowConfirmPageNO(ConfermaModel confermaModel);
    }
}
