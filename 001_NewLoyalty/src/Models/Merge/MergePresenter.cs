/*
 * Drives a merge or migration flow that runs as a web page inside the view. The page sends actions
 * that BridgeAppMerge dispatches, and on startProcess the presenter answers by building a
 * MergeRequest from session data and evaluating it in the page as a javascript call. Loader, web
 * view, alert and navigation calls all go through the IMerge view, and alerts are skipped while
 * one is already visible. On a successful end, a migration logs in again through LoginInteractor
 * with the returned token, whereas a merge checks the outcome string and navigates home.
 */
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Registration;
using NewLoyalty.ServiceError.Interface;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using NewLoyalty.WebViewFE;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NewLoyalty.Models.Merge

{
    public class MergePresenter
    {
        private IMerge view;
        private LoginInteractor interactor;
        private WebViewFEPresenter webViewFEPresenter;
        public MergePresenter(IMerge view, WebViewFEPresenter webViewFEPresenter)
        {
            this.view = view;
            // The interactor is created for ViewType.PrimoAccesso and is used only by LoginStrong
            // to log in again after a migration.
            interactor = new LoginInteractor(ViewType.PrimoAccesso);
            this.webViewFEPresenter = webViewFEPresenter;
        }

        /// <summary>
        /// Holds the last payload built by either Prepare method. Each method resets it to empty
        /// first, so a failure before serialization returns an empty script rather than an older
        /// one.
        /// </summary>
        string inputMocK;
        /// <summary>
        /// The two format strings nest: the serialized request becomes the argument of
        /// EEMWAR.receive, which is then wrapped as a javascript: call ending in a semicolon. For
        /// example, {"A":1} becomes javascript:EEMWAR.receive({"A":1});.
        /// </summary>
        private string script = "javascript:{0};";
        private string libAction = "EEMWAR.receive({0})";

        /// <summary>
        /// Resolved once, when the presenter is built. It is used directly for the logout alert, so
        /// that alert does not go through the visibility check in ShowAlert.
        /// </summary>
        IErrorManager alert = ServiceBoot.Instance.GetErrorManager;

        /// <summary>
        /// Builds the configProcess payload for a merge. The contact email falls back to the
        /// session username when the registration email is null or empty. personalId takes the
        /// upper-cased registration cf, then the login response's cf, then an empty string. Members
        /// left null, such as firstName, attributes or consents, are dropped from the JSON by
        /// NullValueHandling.Ignore.
        /// </summary>
        private string PrepareInputSecondAccess()
        {
            inputMocK = string.Empty;
            String tipoOperation = GetStringForTipoOperation(TipoOperation.MERGE);
            MergeRequest mergeRequest = new MergeRequest();
            mergeRequest.ip_address = ServiceBoot.Instance.GetDevice.GetIpAddress();
            mergeRequest.idProcesso = SessionManager.Instance.SID.ToString();
            mergeRequest.tipoOperazione = tipoOperation;
            mergeRequest.requestAction = GetStringForRequestAction(RequestAction.CONFIG_PROCESS);
            mergeRequest.preferredContactType = "EMAIL";
            string _email = SessionManager.Instance.RegisterRequest.Content.email;
            if (string.IsNullOrEmpty(_email))
            {
                _email = SessionManager.Instance.Username;
            }
            mergeRequest.email = _email ?? string.Empty;
            mergeRequest.countryCode = "IT";
            mergeRequest.touchpoint = "mobile";
            mergeRequest.sourceChannel = "EVVANIX_ENERGIA_APP";
            mergeRequest.personalIdCountry = "IT";
            string _cf = SessionManager.Instance.RegisterRequest.Content.cf?.ToUpper();
            mergeRequest.personalId = _cf ?? (SessionManager.Instance.loginResponse.cf != null ? SessionManager.Instance.loginResponse.cf : string.Empty);

            string evvanixID = SessionManager.Instance.JWTToken.EvvanixID;
            mergeRequest.evvanixId = evvanixID ?? string.Empty;
            mergeRequest.jwtToken = SessionManager.Instance.Token;
            inputMocK = JsonConvert.SerializeObject(mergeRequest, Formatting.None,
            new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });
            inputMocK = String.Format(script, String.Format(libAction, inputMocK));
            return inputMocK;
        }

        /// <summary>
        /// Builds the configProcess payload for a migration, adding the migration token, name,
        /// phone, legacy user id, a personalId claim, consents and metadata. Any exception is
        /// logged and the method returns inputMocK as it stands, which is empty when the failure
        /// comes before serialization.
        /// </summary>
        private string PrepareInputFirstAccess()
        {
            try
            {
                inputMocK = string.Empty;
                String tipoOperation = GetStringForTipoOperation(TipoOperation.MIGRAZIONE);
                MergeRequest mergeRequest = new MergeRequest();
                mergeRequest.ip_address = ServiceBoot.Instance.GetDevice.GetIpAddress();
                mergeRequest.idProcesso = SessionManager.Instance.SID.ToString();
                mergeRequest.tipoOperazione = tipoOperation;
                mergeRequest.requestAction = GetStringForRequestAction(RequestAction.CONFIG_PROCESS);
                mergeRequest.personalIdCountry = "IT";


                mergeRequest.preferredContactType = "EMAIL";
                string migrationToken = SessionManager.Instance.MigrationToken;
                mergeRequest.token = migrationToken ?? string.Empty;
                string _email = SessionManager.Instance.RegisterRequest.Content.email;
                // Unlike the merge payload, only a null email falls back to the username; an empty
                // email is sent as it is.
                mergeRequest.email = _email ?? SessionManager.Instance.Username;
                string _nome = SessionManager.Instance.RegisterRequest.Content.nome;
                mergeRequest.firstName = _nome ?? string.Empty;
                string _cognome = SessionManager.Instance.RegisterRequest.Content.cognome;
                mergeRequest.lastName = _cognome ?? string.Empty;
                mergeRequest.countryCode = "IT";
                string _phone = SessionManager.Instance.RegisterRequest.Content.phoneNumber;
                mergeRequest.phoneNumber = _phone ?? string.Empty;
                string _iduser = SessionManager.Instance.RegisterRequest.Content.legacyUserId;
                mergeRequest.legacyUserId = _iduser ?? string.Empty;
                mergeRequest.touchpoint = "APP";
                mergeRequest.sourceChannel = "EVVANIX_ENERGIA_APP";
                mergeRequest.migrationChannel = "EVVANIX_ENERGIA_APP";

                // The claim value is the upper-cased registration cf. When cf is null, the value
                // is null and is left out of the JSON.
                RegistrationAccountRequest.Attributes attributes = new RegistrationAccountRequest.Attributes
                {
                    country = "IT",
                    claims = new List<RegistrationAccountRequest.Claims>
                    {
                        new RegistrationAccountRequest.Claims
                        {
                            name = "personalId",
                            value = SessionManager.Instance.RegisterRequest.Content.cf?.ToUpper()
                        }
                    }
                };


                mergeRequest.attributes = new List<RegistrationAccountRequest.Attributes>
                    {
                        attributes
                    };
                // Legacy consents are used whenever that list is not null, even when it is empty.
                // The other list is read only when the legacy list is null. With both lists null,
                // the payload carries an empty consents array.
                List<ConsentsMerge> consentsMerge =new List<ConsentsMerge>();
                if (SessionManager.Instance.RegisterRequest.Content.listConsentsLegacy != null)
                {
                    foreach (var item in SessionManager.Instance.RegisterRequest.Content.listConsentsLegacy)
                    {
                        string _id = item.id;
                        int id = 0;
                        // Ids that are not integers become -1: "12" gives 12, while "A1" or null
                        // gives -1. Every consent built here is sent as given.
                        if (!int.TryParse(_id, out id))
                        {
                            id = -1;
                        }
                        ConsentsMerge consentSend = new ConsentsMerge
                        {
                            id = id,
                            channel = "EVVANIX_ENERGIA_APP",
                            given = true,
                            group = item.group,
                            language = item.language
                        };
                        consentsMerge.Add(consentSend);
                    }
                }

                else if (SessionManager.Instance.RegisterRequest.Content.listConsentsDatiMancati != null)
                {
                    foreach (var item in SessionManager.Instance.RegisterRequest.Content.listConsentsDatiMancati)
                    {
                        string _id = item.id;
                        int id = 0;
                        if (!int.TryParse(_id, out id))
                        {
                            id = -1;
                        }
                        ConsentsMerge consentSend = new ConsentsMerge
                        {
                            id = id,
                            channel = "EVVANIX_ENERGIA_APP",
                            given = true,
                            group = item.group,
                            language = item.language
                        };
                        consentsMerge.Add(consentSend);
                    }
                }
                mergeRequest.consents = consentsMerge;


                mergeRequest.metaData = new MetaData { language = "it_IT", processChannel = "EVVANIX_ENERGIA_APP" }; ;

                inputMocK = JsonConvert.SerializeObject(mergeRequest, Formatting.None,
                    new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    });

                // Logs only the action and the operation type, not the payload itself.
                Logger.Log("INPUT DA INVIARE: " + mergeRequest.requestAction + " " + mergeRequest.tipoOperazione);

                inputMocK = String.Format(script, String.Format(libAction, inputMocK));
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }

            return inputMocK;
        }

        /// <summary>
        /// Navigates home only when the session holds a token. Without one, the retry alert is
        /// shown with closePage set.
        /// </summary>
        private void GoToHome()
        {
            if (SessionManager.Instance.Token != null)
            {
                view.GoToHome(TypeGoToLogin.HOME);
            }
            else
            {
                ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), true);
            }
        }

        /// <summary>
        /// Logs in again with the token returned by a migration, keeping the loader visible during
        /// the await. It then routes by the resulting TypeGoToLogin: AUTENTICAZIONE_FORTE,
        /// PROSPECT_PURO and HOME go to the matching view destination, and anything else clears the
        /// stored Login_email and shows the ProfiloUnico alert. In mock mode, that clearing and
        /// alert happen whatever the login returned. Callers do not await it, so BridgeAppMerge
        /// returns before navigation happens.
        /// </summary>
        private async Task LoginStrong(string accessToken,bool isOIDC=false)
        {
            view.Loader(true);
            TypeGoToLogin type = await interactor.LoginAfterMerge(accessToken, isOIDC: isOIDC);
            view.Loader(false);

            if (Helper.Constants.TYPE_SERVICE_POINTER == Helper.BasePointerService.Mock)
            {
                ServiceBoot.Instance.GetShareSettings.Set("Login_email", string.Empty, true);
                ShowAlert(ErrorModel.ProfiloUnico(), true);
                return;
            }

            if (type == TypeGoToLogin.AUTENTICAZIONE_FORTE)
            {
                view.GoToHome(TypeGoToLogin.AUTENTICAZIONE_FORTE);
            }
            else if (type == TypeGoToLogin.PROSPECT_PURO)
            {
                view.GoToHome(TypeGoToLogin.PROSPECT_PURO);
            }
            else if (type == TypeGoToLogin.HOME)
            {
                view.GoToHome(TypeGoToLogin.HOME);
            }
            else
            {
                ServiceBoot.Instance.GetShareSettings.Set("Login_email", string.Empty, true);
                ShowAlert(ErrorModel.ProfiloUnico(), true);
            }
        }

        /// <summary>
        /// Skips the alert when the error manager already shows one, so a burst of error actions
        /// produces a single alert.
        /// </summary>
        private void ShowAlert(ErrorModel error, bool closePage)
        {
            if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                view.ShowAlert(error, closePage);
            }
        }

        /// <summary>
        /// Entry point for every action the page sends; IsStartService is called before each
        /// dispatch. Actions without a case in the switch, such as notApplicable, do nothing beyond
        /// the log line.
        /// </summary>
        public void BridgeAppMerge(MergeResponse response)
        {
            Logger.Log("Procedura di merge Elaboro: [" + response.action + "] ");
            webViewFEPresenter.IsStartService();
            switch (response.action)
            {
                case MergeActionsEnumeration.startProcess:
                    // The loader stays on after the script is evaluated. In this method, only
                    // stopLoader, logout or the two end actions turn it off again.
                    view.Loader(true);
                    // In mock mode the page gets no script. Instead the login routine runs
                    // straight away, and in that mode it ends with the ProfiloUnico alert.
                    if (Helper.Constants.TYPE_SERVICE_POINTER == Helper.BasePointerService.Mock)
                    {
                        var input = PrepareInputFirstAccess();
                        view.Loader(false);
                        LoginStrong((Helper.Constants.TYPE_SERVICE_POINTER == Helper.BasePointerService.Mock) + "").ContinueWith(arg => { });
                        return;
                    }
                    // The operation type chosen at registration decides which payload is sent:
                    // MIGRAZIONE gets the first-access payload, and anything else gets the merge
                    // payload.
                    if (SessionManager.Instance.RegisterRequest.Content.tipoOperation == TipoOperation.MIGRAZIONE)
                    {
                        view.EvaluateJavascript(PrepareInputFirstAccess());
                    }
                    else
                    {
                        view.EvaluateJavascript(PrepareInputSecondAccess());
                    }
                    break;
                case MergeActionsEnumeration.startLoader:
                    view.Loader(true);

                    break;
                case MergeActionsEnumeration.stopLoader:

                    view.Loader(false);
                    // stopLoader is the only action here that reveals the web view.
                    view.ShowWebView();
                    break;
                case MergeActionsEnumeration.openInExternal:
                    Logger.Log("openInExternal" + response.parametri.extLink);
                    view.OpenExternalBrowser(response.parametri.extLink);
                    break;
                case MergeActionsEnumeration.trackAnalytics:
                    Logger.Log("MergeActionsEnumeration.trackAnalytics");

                    try
                    {
                        // trackAction takes precedence, and trackState is reported only when no
                        // trackAction is present. A missing track reports nothing. Analytics
                        // failures are logged without ending the flow.
                        if (response.parametri.track != null && response.parametri.track.trackAction != null)
                        {
                            Helper.ConstantAnalytics.ActionMerge(response.parametri.track.trackAction);
                        }
                        else if (response.parametri.track != null && response.parametri.track.trackState != null)
                        {
                            Helper.ConstantAnalytics.TrackStateMerge(response.parametri.track.trackState);
                        }
                    }
                    catch (Exception ex)
                    {

                        Logger.Log(ex);
                    }
                    break;
                case MergeActionsEnumeration.logout:
                    view.Loader(false);
                    // Goes straight to the error manager, so this alert appears even when another
                    // alert is visible.
                    alert.ShowAlert(ErrorModel.Logout());


                    break;
                case MergeActionsEnumeration.endWithError:
                    view.Loader(false);
                    Logger.Log("endWithError esito " + response.parametri.codiceEsito + " descr " + response.parametri.descrEsito);
                    // Only a non-null code leads to the detailed message, and only outside
                    // production. For example, descr "Timeout", code "E01", no url and tid "7"
                    // give "Timeout [E01] [] [7]". An empty code still takes this branch, while a
                    // null code shows the generic alert.
                    if (response.parametri.codiceEsito != null)
                    {
                        string descrizione = !string.IsNullOrEmpty(response.parametri.descrEsito) ? response.parametri.descrEsito : string.Empty;
                        string codice = !string.IsNullOrEmpty(response.parametri.codiceEsito) ? response.parametri.codiceEsito : string.Empty;
                        string url = !string.IsNullOrEmpty(response.parametri.url) ? response.parametri.url : string.Empty;
                        string tid = !string.IsNullOrEmpty(response.parametri.tid) ? response.parametri.tid : string.Empty;

                        string message = descrizione + " [" + codice + "] [" + url + "] [" + tid + "]";



                        if (Helper.Constants.IsProd())
                        {
                            ShowAlert(ErrorModel.ErrorServiziNonDisponibile(), true);
                        }
                        else
                        {
                            ShowAlert(NewLoyalty.ServiceError.Service.ErrorService.CustomError("Errore", message, "ok"), true);
                        }
                    }
                    else
                    {
                        ShowAlert(ErrorModel.ErrorServiziNonDisponibile(), true);
                    }

                    break;
                case MergeActionsEnumeration.endWithSuccess:

                    view.Loader(false);
                    // For a migration the page returns a token: result is tried before resultOidc,
                    // and the MERGE setting is stored as OK before logging in. When both are null
                    // or empty, the generic alert is shown instead.
                    if (SessionManager.Instance.RegisterRequest.Content.tipoOperation == TipoOperation.MIGRAZIONE)
                    {
                        if (String.IsNullOrEmpty(response.parametri.result) && String.IsNullOrEmpty(response.parametri.resultOidc))
                        {
                            ShowAlert(ErrorModel.ErrorServiziNonDisponibile(), true);
                        }
                        else if (response.parametri.result != null)
                        {
                            ServiceBoot.Instance.GetShareSettings.Set("MERGE", "OK", true);
                            LoginStrong(response.parametri.result).ContinueWith(arg => { });
                        }
                        else if (response.parametri.resultOidc != null)
                        {
                            ServiceBoot.Instance.GetShareSettings.Set("MERGE", "OK", true);
                            LoginStrong(response.parametri.resultOidc,true).ContinueWith(arg => { });
                        }
                        else
                        {
                            ShowAlert(ErrorModel.ErrorServiziNonDisponibile(), true);
                        }
                    }
                    else
                    {
                        // For a merge, only an esito of OK or SECONDARYACCESSUNIQUEID_OK counts as
                        // success. The inner break skips the generic alert below, which any other
                        // or empty esito reaches.
                        if (!String.IsNullOrEmpty(response.parametri.esito))
                        {
                            if (response.parametri.esito == "OK" || response.parametri.esito == "SECONDARYACCESSUNIQUEID_OK")
                            {
                                if (SessionManager.Instance.loginResponse != null)
                                {
                                    // The user type is compared case-insensitively through
                                    // ToUpper, so "USERPROSPECTPURO" also matches. Pure prospects
                                    // skip the token check in GoToHome.
                                    if (SessionManager.Instance.loginResponse.userType != null && SessionManager.Instance.loginResponse.userType.ToUpper() == "userProspectPuro".ToUpper())
                                    {
                                        view.GoToHome(TypeGoToLogin.PROSPECT_PURO);
                                    }
                                    else
                                    {
                                        GoToHome();
                                    }

                                }
                                else
                                {
                                    GoToHome();
                                }
                                break;
                            }
                        }

                        ShowAlert(ErrorModel.ErrorServiziNonDisponibile(), true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only CONFIG_PROCESS has a wire value; every other action maps to an empty string.
        /// </summary>
        string GetStringForRequestAction(RequestAction value)
        {
            switch (value)
            {
                case RequestAction.CONFIG_PROCESS:
                    return "configProcess";
                default:
                    return String.Empty;
            }
        }
        /// <summary>
        /// Maps the two operation types to their lowercase wire values; any other value gives an
        /// empty string.
        /// </summary>
        String GetStringForTipoOperation(TipoOperation value)
        {
            switch (value)
            {
                case TipoOperation.MIGRAZIONE:
                    return "migrazione";
                case TipoOperation.MERGE:
                    return "merge";
                default:
                    return String.Empty;
            }
        }
    }
}
