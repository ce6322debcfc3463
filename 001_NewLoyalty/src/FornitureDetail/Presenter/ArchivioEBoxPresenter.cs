/*
 * Drives the e-Box archive screen. The constructor keeps the view, the supply Summary and the
 * info-message flag. Bind fills the view with config texts and with a balance card built from the
 * summary, then signals that the view is ready. OnResume sends an analytics event that carries the
 * info-message flag. TapInfo shows an informational alert, and the other-info button opens an
 * external page.
 */
using NewLoyalty;
using NewLoyalty.Forniture.Model;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Subscription.Helper;
using NewLoyalty.Subscription.Rest;
using NewLoyalty.Utils;

namespace NewLoyalty.FornitureDetail.Presenter
{
    public class ArchivioEBoxPresenter
    {
        private IEBoxView view;
        private Summary summary;
        private bool isInfoMessageVisbile;
        /// <summary>
        /// TITLE and DESCRIPTION are read from SessionManager's app config when the presenter is
        /// constructed, so the config must already be loaded by then.
        /// </summary>
        private string TITLE = SessionManager.Instance.AppConfig.app.subscription.eBoxSection;
        private string DESCRIPTION = SessionManager.Instance.AppConfig.app.subscription.storicoEBoxDescription;

        public ArchivioEBoxPresenter(IEBoxView view, Summary summary, bool isInfoMessageVisbile)
        {
            this.view = view;
            this.summary = summary;
            this.isInfoMessageVisbile = isInfoMessageVisbile;
        }

        public void Bind()
        {
            view.SetTitle(TITLE);
            view.SetDescription(DESCRIPTION);
            view.SetButtonTitle("Maggiori Informazioni");
            // When summary is null, FormatBalance receives null instead of throwing here.
            BalanceFormatted balanceFormatted = SubscriptionHelper.FormatBalance(summary?.cumulativeAmount);
            // The near-cap flag compares capStatus with "avvicinamento cap" after lower-casing
            // both sides, so "AVVICINAMENTO CAP" gives true. The update caption appends
            // refPeriodEndDate exactly as received.
            view.SetCardInfo(balanceFormatted, "Totale", "Aggiornato con la tua ultima ricevuta", summary.cap, "Aggiornato il "+ summary.refPeriodEndDate, summary.capStatus.ToLower().Equals("avvicinamento cap".ToLower()));
            // OnViewReady comes after every setter, so the view already holds all its texts when
            // it reacts.
            view.OnViewReady();
        }


        public void OnResume()
        {
            ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.mioEbox, ConstantAnalytics.EeVecchioPianoValue, string.Empty, isInfoMessageVisbile);
        }

        public void TapInfo()
        {
            string title = SessionManager.Instance.AppConfig.app.subscription.aggiornamentoEbox.title;
            string description = SessionManager.Instance.AppConfig.app.subscription.aggiornamentoEbox.description;
            string firstButton = string.Empty;
            string secondButton = string.Empty;
            bool hiddenCloseButton = false;

            ConfermaModel confermaModel = new ConfermaModel();
            confermaModel.UniqueId = false;
            confermaModel.Title = title;
            confermaModel.SubTitle = description;
            confermaModel.FirstButton = firstButton;
            confermaModel.SecondButton = secondButton;
            confermaModel.HiddenCloseButton = hiddenCloseButton;
            // The alert has empty button texts, a hidden first button, no cancel button and a
            // visible close button, and CloseOnResult is false.
            confermaModel.HiddenFirstButton = true;
            confermaModel.ShowCancelButton = false;
            confermaModel.CloseOnResult = false;
            view.ShowAlert(confermaModel);
        }

        public void OnOtherInfoButtonClick()
        {
            view?.OpenExternalBrowser("https://www.energia.example/it/supporto/faq/come-funziona-e-box");
        }
        
    }
}
