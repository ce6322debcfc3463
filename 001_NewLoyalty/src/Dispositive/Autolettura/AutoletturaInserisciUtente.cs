/*
 * Lets a user add a supply by entering a user number. The presenter checks the input, asks its
 * interactor to verify the number with the supply service, then either opens the
 * AutoletturaContoTerzi web flow or shows a failure thank-you page. The view interface supplies
 * the loader, navigation and thank-you callbacks that the presenter drives. The interactor only
 * reports whether the verification call returned a response. InserisciUserNumber is the entry
 * point and starts the check without awaiting it, while OnViewReady only records analytics.
 */
using System;
using System.Threading.Tasks;

using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Models.Rest;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;
using NewLoyalty.Enumerators.Dispositive;
using static NewLoyalty.Dispositive.Autolettura.AutoletturaContoTerzi;
using NewLoyalty.Enumerators;

namespace NewLoyalty.Dispositive.Autolettura
{
    public class AutoletturaInserisciUtente
    {
        /// <summary>
        /// Screen callbacks the presenter drives; Loader comes from IBaseView and is toggled around
        /// the verification request.
        /// </summary>
        public interface IAutoletturaInserisciUtente : IBaseView
        {
            void GoToDispoAutoletturaContoTerzi(SalesForceContainer container);
            void ShowThankYouPage(ThankYouModel model);
        }
        public class InteractoriAutoletturaInserisciUtente
        {
            /// <summary>
            /// Read once from ServiceBoot when the interactor is constructed; its version string
            /// goes into every verification request.
            /// </summary>
            IAppVersionManager _device = ServiceBoot.Instance.GetVersionManager;

            public InteractoriAutoletturaInserisciUtente()
            {
            }
            public async Task<bool> Verifica(string codiceFornitura)
            {
                // Nests the app version and the entered code under the JSON "data" object, as
                // VerificaRequest serializes it.
                var request = new VerificaRequest
                {
                    content = new VerificaRequest.DataContent
                    {
                        AppVer = _device.GetVersion(),
                        CodiceFornitura = codiceFornitura
                    }
                };

                var result = await Connector.Instance.PostRequestAsync<BaseResponse>("v1/verifica", request, MicroservicesNames.SUPPLY, TypeRequest.ManualShowAlert);
                // Success means only that PostRequestAsync returned a non-null response; the
                // response content is not inspected.
                return result != null;
            }
        }

        public class PresenterAutoletturaInserisciUtente
        {
            private readonly IAutoletturaInserisciUtente view;
            private InteractoriAutoletturaInserisciUtente interactor;

            /// <summary>
            /// Fixed labels the view reads for the title, description, field hint and button.
            /// </summary>
            public string GetTitle { get { return "Aggiungi fornitura"; } }
            public string GetDesc { get { return "Inserisci il codice cliente per poter aggiungere l’utenza."; } }
            public string GetNumeroUtente { get { return "Numero utente"; } }
            public string GetButtonName { get { return "Aggiungi utenza"; } }

            public PresenterAutoletturaInserisciUtente(IAutoletturaInserisciUtente view)
            {
                this.view = view;
                interactor = new InteractoriAutoletturaInserisciUtente();
            }

            public void OnViewReady()
            {
                ConstantAnalytics.AutoletturaContoTerzi(ConstantAnalytics.TypeTrackFornitura.INSERISCI_AUTO);
            }

            private async Task GetVerifica(string userNumber)
            {
                // A null or empty number stops here with a generic alert, so the loader is never
                // shown and no request is sent.
                if(string.IsNullOrEmpty(userNumber))
                {
                    ErrorModel model = new ErrorModel("Attenzione", "Inserire un numero utente valido.", "OK", "", "", CodServiceError.ERROR_GENERIC);
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(model);
                    return;
                }

                // The loader is switched off once Verifica completes, whether it returned true or
                // false.
                view.Loader(true);
                bool success = await interactor.Verifica(userNumber);
                view.Loader(false);

                // The thank-you model is built before branching but shown only on failure; the
                // success path navigates instead.
                ThankYouModel model2 = new ThankYouModel();
                model2.CloseTypeEvent = CloseEventType.AUTOLETTURA_CONTO_TERZI;
                if(success)
                {
                    // Clears the AutoletturaContoTerzi presenter's static state before a new flow
                    // is opened with this number.
                    AutoletturaContoTerzi.PresenterAutoletturaContoTerzi.Reset();
                    SFWebViewSettings sFWebViewSettings = new SFWebViewSettings(SectionColor.MAGENTA, "AUTOLETTURA");
                    // The container is built with 0 and magenta settings, configured with the
                    // verified number and a true flag, then handed to the view for navigation.
                    SalesForceContainer model = new SalesForceContainer(0, sFWebViewSettings);
                    model.ConfigAutoread(userNumber, true);
                    view.GoToDispoAutoletturaContoTerzi(model);
                }
                else
                {
                    model2.typeThankYouPage = TypeThankYouPage.KO_PAGE;
                    model2.Title = "Ops! Il codice non è corretto";
                    
                    // The session holder's name is used in upper case, or an empty string when the
                    // data or name is null or empty, so the <name> tag in the subtitle is always
                    // replaced.
                    string name = SessionManager.Instance.datiAnagraficiResponse?.name == null || string.IsNullOrEmpty(SessionManager.Instance.datiAnagraficiResponse?.name) ? "" : SessionManager.Instance.datiAnagraficiResponse?.name.ToUpper();
                    model2.SubTitle = TagManager.ReplaceString("Siamo spiacenti <name>, prova a verificare le informazioni inserite e riprova.", TAG.TAG_NAME, name);
                    model2.FirstButton = "Chiudi";
                    view.ShowThankYouPage(model2);
                }
            }
            public void InserisciUserNumber(string userNumber)
            {
                // Starts the verification without awaiting it, so the caller returns at once; the
                // empty continuation ignores the task's outcome.
                GetVerifica(userNumber).ContinueWith((arg) =>
                {
                });
            }

        }
    }
}
