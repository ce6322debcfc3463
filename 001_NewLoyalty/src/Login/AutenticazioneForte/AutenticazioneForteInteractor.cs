/*
 * Performs the strong-authentication call. It builds a request from the customer or contract
 * number plus identity data from persistent settings and the session's login response, then posts
 * it to the authentication microservice. On success it stores the returned token in settings and
 * in SessionManager. A status code of -1 becomes an error alert and a null result, and each
 * outcome is tracked through ConstantAnalytics.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Login.Model;
using NewLoyalty.Managers;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.ServiceError.Model;

namespace NewLoyalty.Login.AutenticazioneForte
{
    public class AutenticazioneForteInteractor
    {
        public AutenticazioneForteInteractor()
        {
        }

        public async Task<StrongAuthenticationResponse> StrongAuthentication(string CodiceCliente, string NumeroContratto)
        {
            var device = ServiceBoot.Instance.GetDevice;
            var version = ServiceBoot.Instance.GetVersionManager;
            var _settings = ServiceBoot.Instance.GetShareSettings;

            // This label is for analytics only: an empty CodiceCliente means the caller sent a
            // contract number.
            var codiceAut = string.IsNullOrEmpty(CodiceCliente) ? "codice contratto" : "numero utente";

            // SessionManager.Instance.loginResponse must be set before this call, since its fields
            // are read without a null check; Username falls back to the session username when
            // userEmail is empty.
            var request = new StrongAuthenticationRequest()
            {
                content = new StrongAuthenticationRequest.DataContent()
                {
                    UserUPN = _settings.GetString("Login_userUPN", true),
                    NumeroCliente = CodiceCliente,
                    NumeroContratto = NumeroContratto,
                    Username = !string.IsNullOrEmpty(SessionManager.Instance.loginResponse.userEmail) ? SessionManager.Instance.loginResponse.userEmail : SessionManager.Instance.Username,
                    AppVer = version.GetVersion(),
                    CountryFiscalCode = SessionManager.Instance.loginResponse.countryFiscalCode,
                    EvvanixId = SessionManager.Instance.loginResponse.evvanixId
                }

            };

            var response = await Connector.Instance.PostRequestAsync<StrongAuthenticationResponse>("v1/strong", request, MicroservicesNames.AUTHENTICATION, TypeRequest.ManualShowAlertWithStatus);
            if (response != null && response.Data is StrongAuthenticationResponse)
            {
                var data = response.Data as StrongAuthenticationResponse;
                // The -1 branch runs only while no alert is showing; if one already is, the
                // response falls through to the token check below.
                if (response.Status.code == "-1" && !ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    Helper.ConstantAnalytics.TracciaStrongAuth(Helper.ConstantAnalytics.StrongAuthType.StrongAuthKO, _settings.GetString("Login_userUPN", true), codiceAut, response.Status.description);
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorStrongAuth(response.Status.description));
                    return null;
                }

                if (!string.IsNullOrEmpty(data.token))
                {
                    _settings.Set("Login_token", data.token, true);
                    SessionManager.Instance.Token = data.token;
                    Helper.ConstantAnalytics.TracciaStrongAuth(Helper.ConstantAnalytics.StrongAuthType.StrongAuthOK, _settings.GetString("Login_userUPN", true), codiceAut, "");
                }

				return (StrongAuthenticationResponse)response.Data;
            }
			return null;
        }
    }
}
