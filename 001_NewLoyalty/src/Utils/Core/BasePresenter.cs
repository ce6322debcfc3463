/*
 * Base for presenters, holding the check that the session's app configuration is usable and the
 * recovery that reloads it. CheckAppConfig accepts the current SessionManager configuration when
 * AppConfigIntegrity passes, and otherwise rebuilds it from stored or bundled JSON.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models;
using NewLoyalty.Proxy;
using NewLoyalty.ServiceError.Model;

namespace NewLoyalty.Utils.Core
{
    public class BasePresenter
    {
        public BasePresenter()
        {
        }

        /// <summary>
        /// A configuration counts as complete when the app section and its tour, login and supporto
        /// sections exist and timeoutAPI is non-zero.
        /// </summary>
        public bool AppConfigIntegrity(AppConfig appConfig)
        {
            return appConfig != null
            && appConfig.app != null
            && appConfig.app.tour != null
            && appConfig.app.login != null
            && appConfig.app.supporto != null
            && appConfig.app.timeoutAPI != 0;
        }

        public async Task<bool> CheckAppConfig()
        {
            Logger.Log("Checking configuration file integrity");

            if (AppConfigIntegrity(SessionManager.Instance.AppConfig))
            {
                return true;
            }

            Logger.Log("Restoring configuration file");

            // conf.json from storage is the first choice. When LoadFileConf is set or the service
            // pointer is Mock, it is replaced by the bundled prod or dev mock, chosen by
            // Constants.IsProd().
            var jsonAppConfig = await ServiceBoot.Instance.GetStorageManager.LoadFileConfiguration(
                    "conf.json", true);

            if (Helper.Constants.LoadFileConf || Helper.Constants.TYPE_SERVICE_POINTER == Helper.BasePointerService.Mock)
            {
                if (Helper.Constants.IsProd())
                {
                    jsonAppConfig = HelperConnector.GetMock("ConfigurazioneProd",".json");
                }
                else
                {
                    jsonAppConfig = HelperConnector.GetMock("ConfigurazioneDev",".json");
                } 
            }
            if (!string.IsNullOrEmpty(jsonAppConfig))
            {
                try
                {
                    var appConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<AppConfig>(jsonAppConfig);
                    // The restored object is stored without running AppConfigIntegrity again; it
                    // only needs to deserialize to non-null. Parse errors are logged, and the
                    // method then returns false.
                    if (appConfig != null)
                    {
                        SessionManager.Instance.AppConfig = appConfig;
                        Helper.Constants.SetConfLog(SessionManager.Instance.AppConfig.app.isTimeTrackEnabled);
                        Logger.Log("Restored configuration file");
                        return true;
                    }
                }
                catch (Exception e)
                {
                    Logger.Log(e.ToString());
                }
            }

            return false;
        }
    }
}
