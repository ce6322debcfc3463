/*
 * Drives a chat and support info screen: Init picks the subtitle, description and CTA label, and
 * CtaTapped sends the tap either to an in-app chat web view or to the support form. The support
 * path first posts to an encryption endpoint and keeps the returned cf and mail values in fields.
 * OpenFormSupporto then builds the form link from those values, and ComposeUrl appends device and
 * user parameters according to configuration flags. Session state such as the token, username and
 * login response comes from SessionManager, and all screen output goes through the ISnodoChat
 * reference.
 */
using System.Threading.Tasks;
using NewLoyalty.Chat.Interface;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Supporto;
using NewLoyalty.Supporto.Model;
using System;
using NewLoyalty.Enumerators;
using NewLoyalty.Models;
using System.Collections.Generic;
using NewLoyalty.WebViewFE;
using System.Text.RegularExpressions;
using NewLoyalty.Utils;
using System.Linq;
using NewLoyalty.Proxy;

namespace NewLoyalty.Chat.Presenter
{
    public class SnodoChatPresenter
    {
        private ISnodoChat _iview;
        /// <summary>
        /// cfbase64 and usermailbase64 are set only by a successful EncryptionSupport and are read
        /// by OpenFormSupporto(true); until then they are null, which string concatenation turns
        /// into empty text.
        /// </summary>
        private string subTitle, description, cfbase64, usermailbase64;
        /// <summary>
        /// Matches an opening anchor tag with a quoted href. The \1 backreference forces the
        /// closing quote to be the same as the opening one, so href="x" and href='x' match but
        /// href="x' does not.
        /// </summary>
        private string regex = "<a\\s+(?:[^>]*?\\s+)?href=([\"'])(.*?)\\1>";
        /// <summary>
        /// This initializer runs once, when the presenter is built. If the session's AppConfig
        /// object is replaced later, this field still holds the old one, while several methods read
        /// SessionManager.Instance.AppConfig directly.
        /// </summary>
        private AppConfig appConfig = SessionManager.Instance.AppConfig;
        private ChatOperationType chatOperationType;
        /// <summary>
        /// Set by Init: true when the fallback title and body from config replaced the texts passed
        /// in.
        /// </summary>
        public Boolean IsDefaultCopy { get; set; }

        public SnodoChatPresenter(string subTitle, string description, ChatOperationType chatOperationType, ISnodoChat _iview)
        {
            this._iview = _iview;
            this.subTitle = subTitle;
            this.description = description;
            this.chatOperationType = chatOperationType;
        }

        /// <summary>
        /// Leaves the view, texts and operation type at their defaults. ChatConfig uses no instance
        /// state, so it works on an instance built this way.
        /// </summary>
        public SnodoChatPresenter()
        {
        }

        public void Init()
        {
            // Example: a description of "Call us" has no anchor, so both texts fall back to the
            // config defaults; a description containing <a href="x"> keeps the passed texts.
            // Regex.Match throws on a null description, so description must be set before Init
            // runs.
            if (!Regex.Match(description, regex).Success)
            {
                subTitle = SessionManager.Instance.AppConfig.app.supporto.infoMessageChatTitleDefault;
                description = SessionManager.Instance.AppConfig.app.supporto.infoMessageChatBodyDefault;
                IsDefaultCopy = true;
            }
            else
            {
                IsDefaultCopy = false;
            }

            // The page title always comes from config, whatever was passed in. The ?. calls skip
            // the view when none was supplied.
            _iview?.SetTitle(appConfig.app.supporto.snodoLiveChatTitlePage);
            _iview?.SetSubTitle(subTitle);
            _iview?.SetDescription(description);
            SetCtaLabel();
        }

        private void SetCtaLabel()
        {
            // Any operation type other than the two handled cases gets an empty label.
            switch (chatOperationType)
            {
                case ChatOperationType.AVVIA_CHAT:
                    {
                        _iview?.SetCtaLabel(appConfig.app.supporto.snodoLiveChatCtaAvviaChatLabel);
                        break;
                    }
                case ChatOperationType.RICHIEDI_SUPPORTO:
                    {
                        _iview?.SetCtaLabel(appConfig.app.supporto.snodoLiveChatCtaSupportoLabel);
                        break;
                    }
                default:
                    {
                        _iview?.SetCtaLabel(string.Empty);
                        break;
                    }
            }
        }

        public void CtaTapped()
        {
            // Other operation types fall through and do nothing.
            switch (chatOperationType)
            {
                case ChatOperationType.AVVIA_CHAT:
                    {
                        OpenChat();
                        break;
                    }
                case ChatOperationType.RICHIEDI_SUPPORTO:
                    {
                        // An empty token gives LOGIN. With a token, IsChatFromForniture chooses
                        // FORNITURE, and otherwise the suffix is SUPPORTO.
                        var suffixEvent = string.IsNullOrEmpty(SessionManager.Instance.Token) ? "LOGIN" : SessionManager.Instance.IsChatFromForniture ? "FORNITURE" : "SUPPORTO";
                        ConstantAnalytics.TracciaChatApp(ConstantAnalytics.ChatType.richiedisupporto, ConstantAnalytics.Chat.ChatAppAction, suffixEvent);
                        OpenSupporto();
                        break;
                    }
            }
        }

        private void OpenChat()
        {
            ConfigWebView configWebView = ChatConfig();
            if (_iview != null)
            {
                _iview.OpenUrlInterno(configWebView.url, "Chat", ColorApp.MAGENTA, configWebView);
            }
        }

        public ConfigWebView ChatConfig()
        {
            ConfigWebView configWebView = new ConfigWebView { typeWebView = TypeWebView.CHAT };
            // An empty token selects the pre-login parameter set; any token selects the post-login
            // set.
            Dictionary<String, String> parameters = String.IsNullOrEmpty(SessionManager.Instance.Token) ? WebViewUtility.CreatePreLoginChatParametersDictionary() : WebViewUtility.CreatePostLoginChatParametersDictionary();
            string url = AppConfig.Link.GetUrl("chatUrl", true);
            // The builder calls set the parameters, POST method and URL on the same object, which
            // is then returned.
            configWebView.SetParameters(parameters).SetMethod(ConfigWebView.HttpMethodEnum.POST).SetUrl(url);
            return configWebView;
        }

        private void OpenSupporto()
        {
            // The task is not awaited, so the callers return at once, and the form is opened later
            // from inside EncryptionSupport.
            StartEncryption().ContinueWith((arg) =>
            {

            });
        }

        private async Task StartEncryption()
        {
            await EncryptionSupport();
        }

        /// <summary>
        /// Without a token, the user is sent to GoToChiamaci when online, or shown a network error
        /// otherwise. With a token, the user goes to the support form through the encryption call.
        /// </summary>
        public void GoToRichiediSupporto()
        {
            if (String.IsNullOrEmpty(SessionManager.Instance.Token))
            {
                if (ServiceBoot.Instance.GetDevice.HasInternetConnection())
                {
                    _iview?.GoToChiamaci(false);
                }
                else
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorNetwork(), null);
                }
            }
            else
            {
                OpenSupporto();
            }

        }

        /// <summary>
        /// Both success and failure end in OpenFormSupporto: success passes the encrypted values,
        /// and failure uses the plain link. The return value only tells the caller which of the two
        /// happened.
        /// </summary>
        public async Task<TypeResponseEncryption> EncryptionSupport()
        {
            try
            {
                EncryptionRequest encryptionRequest = CreateBaseEncryptionRequest();
                var response = await NewLoyalty.Proxy.Connector.Instance.PostRequestAsync<EncryptionResponse>("v1/encryption", encryptionRequest, MicroservicesNames.FEINTEGRATION, TypeRequest.ManualShowAlert, 1000, null, null);
                // The is check also rejects null data. Success needs the right data type and
                // IsResponseSuccess.
                if (response != null && response.Data != null && response.Data is EncryptionResponse)
                {
                    var dataObject = response.Data as EncryptionResponse;
                    if (response.IsResponseSuccess())
                    {
                        cfbase64 = dataObject.cf;
                        usermailbase64 = dataObject.mail;
                        OpenFormSupporto(true);
                        return TypeResponseEncryption.OK;
                    }
                }

                // Reached when the response is null, has the wrong data type, or is not
                // successful.
                OpenFormSupporto(false);
            }
            catch (Exception ex)
            {
                // Also catches a missing login response, since CreateBaseEncryptionRequest
                // dereferences it before any request is sent.
                Logger.Log(ex);
                OpenFormSupporto(false);
            }

            return TypeResponseEncryption.ERROR;
        }

        private EncryptionRequest CreateBaseEncryptionRequest()
        {
            // The only value sent is evvanixId from the login response, so this needs a logged-in
            // session.
            return new EncryptionRequest
            {
                Content = new EncryptionRequest.DataContent
                {
                    UniqueId = SessionManager.Instance.loginResponse.evvanixId,
                }
            };
        }

        public void OpenFormSupporto(bool resultEncryptionOk)
        {
            AppConfig.FunzionalitaDinamiche funzionalitaDinamiche;
            // If the key is missing, TryGetValue leaves funzionalitaDinamiche null, and the
            // whitelist branch is skipped.
            SessionManager.Instance.AppConfig.app.funzionalitaDinamiche.TryGetValue("messengerScrivici",
                out funzionalitaDinamiche);

                string link = "";
            // The CTA title depends on login state, not on whether encryption worked.
            string titoloCta = SessionManager.Instance.IsUserLoggedIn() ? "Richiedi supporto" : "Non riesco ad accedere";
            // Example: with encryption OK, the link is the scrivici URL followed by
            // &CF=<cf>&email=<mail>; otherwise it is the bare scrivici URL.
            if (resultEncryptionOk)
                link = AppConfig.Link.GetUrl("scrivici", true) + "&CF=" + cfbase64 + "&email=" + usermailbase64;
            else
                link = AppConfig.Link.GetUrl("scrivici", true);

            if (funzionalitaDinamiche != null && funzionalitaDinamiche.enable == true &&
                funzionalitaDinamiche.whitelist != null)
            {

                // Lowercases the whitelist and stores the result back on the shared config object,
                // so the change lasts beyond this call.
                funzionalitaDinamiche.whitelist = funzionalitaDinamiche.whitelist.Select(x => x.ToLower()).ToList();

                // The check uses the trimmed session username as it is.
                if (funzionalitaDinamiche.whitelist.Contains(SessionManager.Instance.Username.Trim()))
                {
                    if (resultEncryptionOk)
                        link = AppConfig.Link.GetUrl("scrivici", true) + "&CF=" + cfbase64 + "&email=" + usermailbase64;
                    else
                        link = AppConfig.Link.GetUrl("scrivici", true);

                    // A whitelisted user gets GoToScrivici once here with the composed link.
                    var composedLink = ComposeUrl(link);
                    _iview.GoToScrivici(composedLink, titoloCta, composedLink.Contains("m.me"));
                    return;
                }
            }

            // The link is non-empty here unless GetUrl returned an empty string.
            if (!String.IsNullOrEmpty(link))
            {
                var newLink = ComposeUrl(link);
                // The third argument tells the view whether the composed link contains the
                // substring m.me.
                _iview.GoToScrivici(newLink, titoloCta, newLink.Contains("m.me"));
            }
        }

        /// <summary>
        /// Each flag is checked on its own, and every enabled flag appends its parameters to the
        /// end of the URL. Values are URL-encoded, but parameter names from config are not.
        /// Example: with the first flag on and formSO set to "os", "base?a=1" becomes
        /// "base?a=1&amp;os=&lt;encoded OS&gt;&amp;…".
        /// </summary>
        private string ComposeUrl(String url)
        {
            if (appConfig.app.formSupporto.supportFormParametersEnabled)
            {
                string strSO = appConfig.app.formSupporto.formSO;
                string strDeviceType = appConfig.app.formSupporto.formDeviceType;
                string channel = appConfig.app.formSupporto.channel;
                string formPostLogin = appConfig.app.formSupporto.formPostLogin;

                url = url + "&" + strSO + "=" + System.Net.WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.OS)
                    + "&" + strDeviceType + "=" + System.Net.WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.GetDeviceName())
                    + "&" + channel + "=" + System.Net.WebUtility.UrlEncode(formPostLogin);
            }

            // Appends the same three parameters as the block above, so when both flags are on they
            // appear twice.
            if (SessionManager.Instance.AppConfig.app.formSupporto.supportFormParametersSimpleParamsEnabled)
            {
                string strSO = appConfig.app.formSupporto.formSO;
                string strDeviceType = appConfig.app.formSupporto.formDeviceType;
                string channel = appConfig.app.formSupporto.channel;
                string formPostLogin = appConfig.app.formSupporto.formPostLogin;

                url = url + "&" + strSO + "=" + System.Net.WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.OS)
                    + "&" + strDeviceType + "=" + System.Net.WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.GetDeviceName())
                    + "&" + channel + "=" + System.Net.WebUtility.UrlEncode(formPostLogin);
            }

            if (SessionManager.Instance.AppConfig.app.formSupporto.supportFormParametersScriviciEnabled)
            {
                string username = appConfig.app.formSupporto.formUsername;
                string strCF = appConfig.app.formSupporto.formCF;

                // Adds the login response cf and the session email under names taken from config;
                // this needs loginResponse to be set.
                url = url + "&" + strCF + "=" + System.Net.WebUtility.UrlEncode(SessionManager.Instance.loginResponse.cf)
                    + "&" + username + "=" + System.Net.WebUtility.UrlEncode(SessionManager.Instance.UserEmail);
            }

            return url;
        }
    }
}
