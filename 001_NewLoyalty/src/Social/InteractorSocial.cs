/*
 * Exchanges an OAuth2 authorization code for tokens and reports the outcome to the ISocial view.
 * StartRequest posts grant_type, code and redirect_uri to ConfigSocialLogin's token address with
 * its Basic header. A returned id_token is stored in SessionManager and the view is asked to close
 * and log in; every other outcome ends in a service-unavailable alert that closes the page.
 * StringContent is a separate helper that turns a payload into a JSON body.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;

namespace NewLoyalty.Social
{
    public class InteractorSocial
    {
        ISocial iview;
        ConfigSocialLogin config;
        public InteractorSocial(ISocial iview, ConfigSocialLogin config)
        {
            this.iview = iview;
            this.config = config;
        }

        public async Task StartRequest(string code) 
        {
            var RequestSocial = new RequestSocial();
            RequestSocial.code = code;
            RequestSocial.grant_type = config.GrantType;
            RequestSocial.redirect_uri = config.Callback_URL;

            // Key names come from RequestSocial. The redirect_uri is the same Callback_URL sent in
            // the authorize request, which OAuth2 requires to match.
            List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
            parameters.Add(new KeyValuePair<string, string>(RequestSocial.Key_grant_type, RequestSocial.grant_type));
            parameters.Add(new KeyValuePair<string, string>(RequestSocial.Key_code, RequestSocial.code));
            parameters.Add(new KeyValuePair<string, string>(RequestSocial.Key_redirect_uri, RequestSocial.redirect_uri));

            try
            {
                this.iview.Loader(true);
                var response = await Connector.Instance.PostApplicationEncodeSocial<ResponseSocial>(config.RequestToken(), parameters, this.config.Authorization());

                this.iview.Loader(false);
                if (response != null && response.Data != null && response.Data is ResponseSocial)
                {
                    var data = response.Data as ResponseSocial;
                    SessionManager.Instance.TokenSocial = data.id_token;
                    // An empty or missing id_token is treated like a failed call and falls through
                    // to the alert below.
                    if(!String.IsNullOrEmpty(SessionManager.Instance.TokenSocial))
                    {
                        this.iview.ClosePageAndLoginStrong();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.Logger.Log(ex);
                this.iview.Loader(false);
            }
            // Reached on a null response, unexpected data, an empty token or an exception; the
            // alert's handler closes the page.
            ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibile(), (sender, e) =>
            {
                this.iview.ClosePage();
            });
        }

        /// <summary>
        /// Null properties are left out of the JSON, and the serialized text is also handed back
        /// through jsonRequest.
        /// </summary>
        public System.Net.Http.HttpContent StringContent(object payload, out string jsonRequest)
        {
            var jsonPayload = JsonConvert.SerializeObject(payload, Formatting.None, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });
            jsonRequest = jsonPayload;
            var result = new System.Net.Http.StringContent(jsonPayload, System.Text.Encoding.UTF8, "application/json");
            result.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            return result;
        }
    }
}
