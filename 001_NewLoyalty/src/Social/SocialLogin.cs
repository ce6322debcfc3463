/*
 * Drives a social login shown in a web view by inspecting each URL the view is about to load. A
 * redirect to the callback that carries a code starts the token exchange in InteractorSocial and
 * blocks the load. The registration-completed page closes the view, and password links are opened
 * outside. StartRequestToken records that the exchange has begun, so later errors do not raise a
 * second alert.
 */
using System;
using Newtonsoft.Json;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Proxy;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;

namespace NewLoyalty.Social
{
    public class SocialLogin
    {
        InteractorSocial interactor;
        ISocial iview;
        TypeSocial typeSocial;
        ConfigSocialLogin config;
        bool StartRequestToken;

        public SocialLogin(ISocial iview, TypeSocial typeSocial)
        {
            this.StartRequestToken = false;

            this.iview = iview;
            this.typeSocial = typeSocial;
            this.config = new ConfigSocialLogin();
            this.interactor = new InteractorSocial(this.iview, config);
        }

        public void OnViewReady() 
        {
            // Clears any token left from an earlier session, so only a new exchange can set it.
            SessionManager.Instance.TokenSocial = string.Empty;
        }

        public void Error()
        {
            // Skipped once the code exchange has started, since InteractorSocial then reports
            // failures itself, and also while another alert is on screen.
            if (!StartRequestToken && !ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibile(), (sender, e) =>
                {
                    this.iview.ClosePage();
                });
            }
        }

        bool CheckLink(string link) 
        {
            bool valueReturn = false;
            if(link.Contains("reset-password") 
               || 
               link.Contains("recupera-password") 
               || 
               link.Contains("login.insert-mail"))
            {
                this.iview.Loader(false);
                this.iview.OpenInExternal(link);
                return true;
            }
            return valueReturn;
        }

        public bool ShouldStartLoad(string request) 
        {
            Logger.Log(request);

            try 
            { 
                if(request.Contains(config.Callback_URL) && request.Contains(config.Callback_CODE))
                {
                    // Example: "<callback>/?code=abc&state=x" splits so that the first segment is
                    // "<callback>/?code=abc". Replacing "code=" with "*" and splitting on '*'
                    // leaves "abc" in token[1]. A code outside the first segment falls through to
                    // CheckLink.
                    var urlParams = request.Split('&');
                    if(urlParams[0].Contains(config.Callback_CODE))
                    {
                        var token = urlParams[0].Replace(config.Callback_CODE, "*").Split('*');
                        this.StartRequestToken = true;
                        this.StartSocial(token[1]);
                        // Returning false stops the web view from loading the callback page.
                        return false;
                    }
                } 
                else if(request.Equals(config.RegistrationCompleted()))
                {
                    this.iview.ClosePage();
                    return true;
                }

                // Its result is ignored, so the load is still allowed after a link has been opened
                // outside.
                this.CheckLink(request);
            }
            catch (Exception ex) 
            {
                Logger.Log(ex);
                this.Error();
            }
            return true;
        }

        void StartSocial(string code) 
        {
            // Not awaited, so ShouldStartLoad returns at once; results reach the view through
            // InteractorSocial's calls on ISocial.
            this.interactor?.StartRequest(code).ContinueWith((arg) => 
            {});
        }
    }
}
