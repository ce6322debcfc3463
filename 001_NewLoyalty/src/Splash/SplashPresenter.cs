/*
 * Runs the splash startup sequence. It logs the install state, sends the locally stored app config
 * version to the version check, and stores any valid config the server returns. It then routes to
 * the error alert, the tour, Snodo or login. LoadConfigurationFile fills
 * SessionManager.Instance.AppConfig from conf.json or a bundled mock, and both the version lookup
 * and the reload after a download depend on it. Navigation passes through GestioneCheck twice: the
 * first pass hands off to GestioneSpecialCase, and the second pass, with Check false, calls the
 * view.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NewLoyalty.CheckVersion;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Logging.Piattaforma;
using NewLoyalty.Managers;
using NewLoyalty.Models;
using NewLoyalty.Proxy;
using NewLoyalty.PushNotification.Services;
using NewLoyalty.ServiceError.Interface;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.ServiceError.Service;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Splash
{
    public class SplashPresenter : BasePresenter
    {
        private readonly ISplashView view;
        private readonly CheckVersionInteractor interactor;
        private CheckVersionResponse checkResponse;
        private readonly IErrorManager errorManager = ServiceBoot.Instance.GetErrorManager;
        ErrorModel errorModel = ErrorModel.ErrorServiziNonDisponibile();
        private readonly Interface.ISharedSettingsManager shareSetting = ServiceBoot.Instance.GetShareSettings;

        public SplashPresenter(ISplashView view)
        {
            this.view = view;
            interactor = new CheckVersionInteractor();
            // Each new splash presenter clears the session's KO page flag.
            SessionManager.Instance.IsShowedKoPage = false;
        }

        public void OnViewReady()
        {
        }

        // bisogna usare la config sivuala versione attuale
        // Id095_AppConfigVersionLocal
        // Il client calcola la versione locale della AppConfig presente in persistente usando la property [app.versionNumber] e la invia nell’header della chiamata REST
        async Task<int> GetAppConfigVersionAsync()
        {
            // Version 0 is sent when the config cannot be loaded. A config the session already
            // holds still supplies its versionNumber, even when this reload failed.
            int version = 0;
            if (!await LoadConfigurationFile())
            {
                Logger.Log("****** App Config Non Caricato: Corrotto/Non presente. Setto versione a 0 *******");
                version = 0;
            }

            if (SessionManager.Instance.AppConfig != null && SessionManager.Instance.AppConfig.app != null)
            {
                version = SessionManager.Instance.AppConfig.app.versionNumber;
            }
            return version;
        }

        /// <summary>
        /// Controlla l'ultima versione dell'applicazione.
        /// </summary>
        public async Task CallCheckVersion()
        {

            // ottengo la situazione
            int state = view.DetectFirstInstallationOrUpdate();
            // 0 means first install, 1 a normal run, and any other value an update; only the
            // logged text differs.
            if (state == 0) // first install
            {
                //Scrivo su file di log
                GWLogInteractor.TragetLogging("First app installation", false);
            }
            else
            {
                GWLogInteractor.TragetLogging(state == 1 ? "Normal run" : "App update", false);

            }


            view.Loader(true);
            // The tour flag is read before any network call; false sends the user to the tour.
            bool firstOpening = shareSetting.GetBoolean("tour_init", false);

            int versionFileConf = await GetAppConfigVersionAsync();

            var response = await interactor.GetVersionResult(versionFileConf);
            checkResponse = response as CheckVersionResponse;
            view.Loader(false);

            // A null result, or one that is not a CheckVersionResponse, is only logged; the loader
            // stays hidden and there is no navigation.
            if (checkResponse != null && checkResponse != null)
            {
                string token = shareSetting.GetString("Login_token", true);
                string username = shareSetting.GetString("Login_email", true);

                // This starts as whether a config is already loaded, so an existing config still
                // lets startup continue when the server sends none or saving it fails.
                bool resultFileConf = SessionManager.Instance.AppConfig != null;

                // A server config is saved and reloaded only if it deserializes and passes the
                // integrity check; resultFileConf then reflects the reload.
                if (!string.IsNullOrEmpty(checkResponse.AppConfig) && !IsFileDamage(checkResponse.AppConfig))
                {
                    if (await ServiceBoot.Instance.GetStorageManager.SaveFile("conf.json", checkResponse.AppConfig, true))
                    {
                        GWLogInteractor.TragetLogging("SALVATAGGIO_NOUVA_CONFIG_OK", true);
                        resultFileConf = await LoadConfigurationFile() && SessionManager.Instance.AppConfig != null;
                    }
                }

                // The routing order is missing config, then tour, then missing credentials, then
                // login, and the first match returns.
                if (!resultFileConf)
                {
                    GWLogInteractor.TragetLogging("LETTURA_PESENTE_CONFIG_NON_CORRETTA", true);
                    GestioneCheck(TypePage.Error);
                    return;
                }

                if (!firstOpening)
                {
                    GestioneCheck(TypePage.GoToTour);
                    return;
                }
                if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(username))
                {
                    GWLogInteractor.TragetLogging($"IsNullOrEmpty(token)|| IsNullOrEmpty(username);EMAIL={string.IsNullOrEmpty(username)};TOKEN={string.IsNullOrEmpty(token)}", false);
                    GestioneCheck(TypePage.GoToSnodo);
                    return;
                }
                else
                {
                    GWLogInteractor.TragetLogging($"SplashPresenter_LOGIN_SILENTE;EMAIL={string.IsNullOrEmpty(username)};TOKEN={string.IsNullOrEmpty(token)}", false);
                }

                // The stored credentials are copied into the session before the login route is
                // taken.
                SessionManager.Instance.Token = token;
                SessionManager.Instance.Username = username;
                GestioneCheck(TypePage.GoToLogin);
                return;
            }
            else
            {
                GWLogInteractor.TragetLogging("CheckVersionResponse Null o non valida", true);
            }
        }
        void ShowError()
        {

            // The generic service error is shown only when no other alert is visible, so alerts do
            // not stack.
            if (!errorManager.IsAlertVisible())
            {
                errorManager.ShowAlert(errorModel);
            }
        }

        void RegPushNotification()
        {
            PushInteractor.Instance.RegPushNotification(SessionManager.Instance.PushRegistrationToken);
        }

        void GestioneSpecialCase(TypePage type)
        {
            // When the server flags a special case, navigation waits until the user dismisses a
            // notice showing the status description.
            if (checkResponse != null && checkResponse != null && checkResponse.Status != null && checkResponse.Status.isSpecialCase)
            {

                errorManager.ShowAlert(ErrorService.CustomError("Avviso", checkResponse.Status.description, "ok"), delegate
                {
                    GestioneCheck(type, false);
                });

                return;
            }

            GestioneCheck(type, false);
        }

        void GestioneCheck(TypePage type,bool Check = true)
        {
            GWLogInteractor.TragetLogging($"GestioneCheck type {type.ToString()} check {Check}", false);
            // With Check true, only Error acts here, and it returns without the special-case step.
            // Other types fall through to GestioneSpecialCase, which calls back with Check false
            // to navigate. Types not listed navigate nowhere.
            switch (type)
            {
                case TypePage.Error:
                    {
                        errorManager.ShowAlert(ErrorModel.ErrorFileConfig());
                        return;
                    }
                case TypePage.GoToTour:
                    {
                        if (!Check)
                        {
                            view.GoToTour();
                        }
                        break;
                    }
                case TypePage.GoToSnodo:
                    {

                        if (!Check)
                        {
                            view.GoToSnodo();
                        }

                        break;
                    }
                case TypePage.GoToHomeProspect:
                    {
                        if (!Check)
                        {
                            view.GoToHomeProspect();
                        }
                        break;
                    }
                case TypePage.GoToLogin:
                    {
                        if (!Check)
                        {
                            view.GoToLogin();
                        }
                        break;
                    }
                default:
                    break;
            }

            // Only the first pass recurses; the second pass, with Check false, ends the chain.
            if (Check)
            {
                GestioneSpecialCase(type);
            }
        }


        /// <summary>
        /// Funzione che verifica la definizione di checkResponse.AppConfig
        /// , in caso fosse corrotta come stringa. 
        /// è la prop checkResponse.AppConfig di tipo string
        /// </summary>
        public bool IsFileDamage(string json)
        {
            // Returns false only when the JSON deserializes and AppConfigIntegrity accepts the
            // model. A parse exception is logged and counts as damaged.
            try
            {
                AppConfig model = JsonConvert.DeserializeObject<AppConfig>(json);
                if (AppConfigIntegrity(model))
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
            return true;
        }

        void SetConfLog()
        {
            try
            {
                // Any exception, such as one from a missing config, is logged, and the logging
                // setting is left as it was.
                Constants.SetConfLog(SessionManager.Instance.AppConfig.app.isTimeTrackEnabled);
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        public async Task<bool> LoadConfigurationFile()
        {
            // prelevo il file persistente
            string conf = await ServiceBoot.Instance.GetStorageManager.LoadFileConfiguration("conf.json", true);

            // devo usare il mock?
            if (Constants.LoadFileConf || Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock)
            {
                // In mock mode or when LoadFileConf is set, the bundled Prod or Dev mock replaces
                // the stored file, chosen by Constants.IsProd.
                if (Constants.IsProd())
                {
                    conf = HelperConnector.GetMock("ConfigurazioneProd", ".json");
                }
                else
                {
                    conf = HelperConnector.GetMock("ConfigurazioneDev", ".json");
                }
            }
            // ho un file?
            if (!string.IsNullOrEmpty(conf))
            {
                try
                {
                    // lo converto in una classe
                    AppConfig model = JsonConvert.DeserializeObject<AppConfig>(conf);
                    // Unlike IsFileDamage, no integrity check runs here: any non-null model
                    // becomes the session config and applies its logging setting.
                    if (model != null)
                    {
                        // assegno il file
                        SessionManager.Instance.AppConfig = model;
                        // setto i logger dal file di configurazione
                        SetConfLog();
                        return true;
                    }
                }
                catch (Exception e)
                {
                    Logger.Log(e.ToString());
                }
            }
            // Reached for an empty file, a null model or a parse error, leaving the session config
            // unchanged.
            return false;
        }
    }
}
