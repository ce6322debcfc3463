/*
 * E-box card view contract, also outside IBaseView. SetCardInfo takes a BalanceFormatted, four
 * strings and a footer visibility flag; the rest set title, description, button and alert, and
 * open an external browser.
 */
using NewLoyalty.Models.Alert;
using NewLoyalty.Subscription.Model;
using NewLoyalty.Subscription.Rest;

namespace NewLoyalty.FornitureDetail.Presenter
{
    public interface IEBoxView
    {
        void SetTitle(string title);

        void SetDescription(string description);

        void SetCardInfo(BalanceFormatted saldo, string totale, string update, string cap, string date, bool visibilityFooter);

        void OnViewReady();

        void ShowAlert(ConfermaModel confermaModel);

        void SetButtonTitle(string title);

        void OpenExternalBrowser(string title);
    }
}
