/*
 * Base for JSON request bodies that fills the shared data and gen sections when an instance is
 * constructed. Field initializers take the device, version and settings services from
 * ServiceBoot.Instance. The constructor then builds four AppKey entries and a Data object from
 * those services, chooses which username to send, and creates a Gen holding a fresh GUID and the
 * session SID. Subclasses only add their own properties on top of this.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Managers;
using NewLoyalty.Utils.Core;
using Newtonsoft.Json;

namespace NewLoyalty.Models.REST.Commons
{
    public class HerokuBaseRequest
    {
        /// <summary>
        /// These initializers run before the constructor body, so an exception thrown while
        /// resolving a service escapes the try block below.
        /// </summary>
        readonly IGetDevice _device = ServiceBoot.Instance.GetDevice;
        readonly IAppVersionManager _versionManager = ServiceBoot.Instance.GetVersionManager;
        readonly ISharedSettingsManager shareSetting = ServiceBoot.Instance.GetShareSettings;

        public HerokuBaseRequest()
        {
            try
            {

                var keys = new List<AppKey>();

                var key = new AppKey() { key = "APP_VER", value = _versionManager.GetVersion() };
                keys.Add(key);

                key = new AppKey() { key = "OS", value = _device.OS };
                keys.Add(key);

                key = new AppKey() { key = Proxy.ConstantConnector.APP, value = Helper.Constants.ChannelKey };
                keys.Add(key);

                key = new AppKey() { key = "DEVICE", value = _device.Device };
                keys.Add(key);

                // The version and OS appear both here and in the keys list above, read again from
                // the same services.
                Data = new Data() { appVersion = _versionManager.GetVersion(), so = _device.OS, idDispositivo = _device.ID, provenienza = _device.FROM , device = _device.Device};

                string email = SessionManager.Instance.Username;
                string emailTmp = SessionManager.Instance.UsernameTmp;
                string saveEmail = shareSetting.GetString("Login_email");

                // The saved login email is replaced by the temporary username when both exist and
                // differ, otherwise by the session username under the same condition. With saved
                // a, temporary b and session c, the result is b. If nothing is saved, the value
                // stays null even when a session username exists.
                if (emailTmp != null && saveEmail != null && emailTmp != saveEmail)
                    saveEmail = emailTmp;
                else if (email != null && saveEmail != null && email != saveEmail)
                    saveEmail = email;

                // The tid is a new GUID for every request object, so two requests built in the
                // same session share sid but never tid.
                this.Gen = new Gen() { tid = Guid.NewGuid().ToString(), sid = SessionManager.Instance.SID.ToString(), username = saveEmail, keys = keys };
            }
            catch (Exception ex)
            {
			// The exception is logged and swallowed, so a failure before an assignment leaves Data
			// or Gen null on a request that is otherwise usable.
			Utils.Logger.Log(ex);
            }
        }

        [JsonProperty("data")]
        public Data Data { get; set; }

        [JsonProperty("gen")]
        public Gen Gen { get; set; }
    }

	
}
