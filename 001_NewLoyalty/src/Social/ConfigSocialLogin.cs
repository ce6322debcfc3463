/*
 * Supplies the environment-specific settings for an OAuth2 authorization-code login through an
 * external identity provider. Client id and Basic credentials follow
 * Constants.TYPE_SERVICE_POINTER, while the authorize, token and registration-completed addresses
 * follow Constants.IsProd and IsCorr. A non-empty UrlKeys.BackendUrlSetting overrides the
 * authorize and token hosts. InteractorSocial uses GrantType, Callback_URL, RequestToken and
 * Authorization for the token exchange, while SocialLogin uses Callback_URL, Callback_CODE and
 * RegistrationCompleted to recognize redirects in the web view.
 */
using NewLoyalty.Helper;
namespace NewLoyalty.Social
{
    public class ConfigSocialLogin
    {
        /// <summary>
        /// When TYPE_SERVICE_POINTER matches none of the four cases, the initial value is returned
        /// unchanged and goes into the client_id parameter.
        /// </summary>
        public string ServiceProvider() 
        {
            var serviceProvider = "";
            switch (Constants.TYPE_SERVICE_POINTER)
            {
                case BasePointerService.Prod:
                    serviceProvider = "PROD_CLIENT_ID";
                    break;
                case BasePointerService.Dev:
                   serviceProvider = "DEV_CLIENT_ID";
                    break;
                case BasePointerService.Stage:
                   serviceProvider = "STAGE_CLIENT_ID";
                    break;
                case BasePointerService.Corr:
                   serviceProvider = "CORR_CLIENT_ID";
                    break;
            }
            return serviceProvider;
        }


        /// <summary>
        /// Returns a complete Authorization header value with the Basic scheme. It is chosen by the
        /// same switch as ServiceProvider, so client id and credentials always belong to one
        /// environment.
        /// </summary>
        public string Authorization()
        {
            var auth = "";
            switch (Constants.TYPE_SERVICE_POINTER)
            {
                case BasePointerService.Prod:
                    auth = "Basic PROD_CLIENT_CREDENTIALS";
                    break;
                case BasePointerService.Dev:
                   auth = "Basic DEV_CLIENT_CREDENTIALS";
                    break;
                case BasePointerService.Stage:
                   auth = "Basic STAGE_CLIENT_CREDENTIALS";
                    break;
                case BasePointerService.Corr:
                   auth = "Basic CORR_CLIENT_CREDENTIALS";
                    break;
            }
            return auth;
        }

        /// <summary>
        /// Must equal the redirect_uri sent by GetUrl and in the token request, and SocialLogin
        /// matches web view URLs against it, so all three change together.
        /// </summary>
        public string Callback_URL
        {
            get 
            {
                if(!Constants.IsProd())
                {
                    return "http://loalhost:8080";
                }
                return "http://callback.example:8080";
            }
        }

        public string Callback_CODE
        {
            get 
            {
                return "code=";
            }
        }

        public string GrantType
        {
            get 
            {
                return "authorization_code";
            }
        }
        /// <summary>
        /// Checked in the order prod, corr, then the fallback. SocialLogin compares loaded URLs to
        /// this string with Equals, so a trailing slash matters.
        /// </summary>
        public string RegistrationCompleted()
        {
            if(Constants.IsProd())
            {
                return "https://www.utility.example/";
            }
            if(Constants.IsCorr())
            {
                return "https://www-corr.utility.example";
            }
            return "https://www-coll1.utility.example/";
        }

        /// <summary>
        /// Example: with BackendUrlSetting set and TypeSocial.google, the result is that setting +
        /// "/oauth2/authorize?response_type=code&amp;client_id=" + ServiceProvider() +
        /// "&amp;scope=openid&amp;redirect_uri=" + Callback_URL + "&amp;fidp=google", since enum
        /// ToString gives the member name.
        /// </summary>
        public string GetUrl(TypeSocial typeSocial)
        {
            if(!string.IsNullOrEmpty(UrlKeys.BackendUrlSetting))
            {
                return UrlKeys.BackendUrlSetting + "/oauth2/authorize?response_type=code" +
                "&client_id=" + this.ServiceProvider() +
                "&scope=openid" +
                "&redirect_uri=" + this.Callback_URL +
                "&fidp=" + typeSocial.ToString();
            }
            if(Constants.IsProd())
            {
                return "https://accounts.utility.example/oauth2/authorize?response_type=code" +
                "&client_id=" + this.ServiceProvider() +
                "&scope=openid" +
                "&redirect_uri=" + this.Callback_URL +
                "&fidp=" + typeSocial.ToString();
            }
            if(Constants.IsCorr())
            {
                return "https://accounts-corre.utility.example:443/oauth2/authorize?response_type=code" +
                "&client_id=" + this.ServiceProvider() +
                "&scope=openid" +
                "&redirect_uri=" + this.Callback_URL +
                "&fidp=" + typeSocial.ToString();
            }
            return "https://accounts-coll.utility.example:9443/oauth2/authorize?response_type=code" +
               "&client_id=" + this.ServiceProvider() +
               "&scope=openid" +
               "&redirect_uri=" + this.Callback_URL +
               "&fidp=" + typeSocial.ToString();
        }

        /// <summary>
        /// Picks the host in the same order as GetUrl, so in every environment the token endpoint
        /// sits on the same host as the authorize endpoint.
        /// </summary>
        public string RequestToken()
        {
            if(!string.IsNullOrEmpty(UrlKeys.BackendUrlSetting))
            {
                return UrlKeys.BackendUrlSetting + "/oauth2/token";
            }
            if(Constants.IsProd())
            {
                return "https://accounts.utility.example/oauth2/token";
            }
            if(Constants.IsCorr())
            {
                return "https://accounts-corre.utility.example:443/oauth2/token";
            }
            return "https://accounts-coll.utility.example:9443/oauth2/token";
        }
    }
}
