/*
 * Dispatches a parsed Eumetra action to the page. Consents and close go to the IEumetra view. A
 * session expiry becomes a GEN10 error shown as an alert through Connector. notApplicable and
 * unmatched actions, including startProcess and a null response, do nothing.
 */
using NewLoyalty.Models.Rest.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.Utils;
using NewLoyalty.WebViewFE;
namespace NewLoyalty.Models.Eumetra
{
    public class EumetraPresenter
    {
        private IEumetra iEumetra;
        private WebViewFEPresenter webViewFEPresenter;
        private string SESSION_EXPIRED = "Sessione scaduta";
        private string DESCRIPTION = "description";
        public EumetraPresenter(IEumetra iEumetra, WebViewFEPresenter webViewFEPresenter)
        {
            this.iEumetra = iEumetra;
            this.webViewFEPresenter = webViewFEPresenter;
        }
        public void BridgeEumetra(EumetraResponse response)
        {
            Logger.Log("Procedura di react Eumetra Elaboro: [" + response?.action.ToString() + "] ");
            // With a null response the switched value is null, so no case runs.
            switch (response?.action)
            {
                case NewLoyalty.Models.Eumetra.Eumetra.EumetraActionsEnumeration.goToConsents:
                    iEumetra?.OpenConsentsSection();
                    break;
                case NewLoyalty.Models.Eumetra.Eumetra.EumetraActionsEnumeration.closeSurvey:
                    iEumetra?.ClosePage();
                    break;
                case NewLoyalty.Models.Eumetra.Eumetra.EumetraActionsEnumeration.sessionExpired:
                    Expired(response?.parametri?.payload);
                    break;
                case NewLoyalty.Models.Eumetra.Eumetra.EumetraActionsEnumeration.notApplicable:
                    break;
            }
        }
        /// <summary>
        /// Uses the payload's "description" value as the alert text, or "Sessione scaduta" when the
        /// payload, its values or that entry are missing or empty.
        /// </summary>
        private void Expired(EumetraPayload payload)
        {
            string DescriptionMessage = string.Empty;
            if (payload != null && payload.values != null && payload.values.Count > 0 && payload.values.ContainsKey(DESCRIPTION))
            {
                payload.values.TryGetValue(DESCRIPTION, out DescriptionMessage);
            }
            DescriptionMessage = string.IsNullOrEmpty(DescriptionMessage) ? SESSION_EXPIRED : DescriptionMessage;
            Status error = new Status();
            error.result = "GEN10";
            error.description = DescriptionMessage;
            // Shows the error with GEN10 and TypeRequest.AutomaticShowAlert.
            Connector.Instance.ManagementError("React Eumetra", error,false, TypeRequest.AutomaticShowAlert, null);
        }
    }
}
