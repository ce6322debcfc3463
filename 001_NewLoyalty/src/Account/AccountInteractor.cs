/*
 * Wraps the account-related backend calls: logout, profile deletion, saving personal data, and
 * fetching provinces, foreign states and municipalities. Every call goes through the shared
 * Connector singleton with a microservice name, an alert mode and a numeric argument (1000 or
 * 5000). Each result is unpacked by checking that response.Data has the expected type, and the
 * method returns null, a default response or false otherwise. Logout also tears down local state:
 * the session, the connector and the persisted super-user flag. The foreign-states request is
 * built from the session's pending registration request, so that request must exist before
 * GetStatiEsteri runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NewLoyalty.Account.DatiPersonali.Model;
using NewLoyalty.Account.Model;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Logging.Piattaforma;
using NewLoyalty.Managers;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;

namespace NewLoyalty.Account
{
    public class AccountInteractor:BaseInteractor
    {
        /// <summary>
        /// Instance wrapper so callers holding an interactor can log out; all of the logic is in
        /// LogoutStatic.
        /// </summary>
        public async Task<BaseResponse> Logout()
        {
            return await LogoutStatic();
        }

        /// <summary>
        /// Returns the LogoutResponse only when the server call succeeded; every other path,
        /// including a thrown exception, returns BaseResponse.DefaultResponse().
        /// </summary>
        public static async Task<BaseResponse> LogoutStatic()
        {
            try
            {            
                ConstantAnalytics.Logout();
            
                // isOkay can become true only on the non-super-user path, after a typed
                // LogoutResponse came back.
                var isOkay = false;
                BaseResponse response = null;
                 // A super user skips the network logout entirely but still gets the local reset
                 // below.
                 if (!Constants.SuperUser)
                 {
                     GWLogInteractor.TragetLogging("RICHISTA_LOGOUT", false);
                     HerokuBaseRequest requestLogout = new HerokuBaseRequest();
                     response = await Connector.Instance.PostRequestAsync<LogoutResponse>("v1/logout", requestLogout, MicroservicesNames.AUTHENTICATION, TypeRequest.AutomaticShowAlert,1000);
                     if (!Constants.SuperUser)
                     if (response != null && response.Data != null && response.Data is LogoutResponse)
                     {
                        isOkay = true;
                     }
                 }

                 // Local cleanup runs after a successful server logout or for a super user; if the
                 // server call fails for a normal user, the session is left intact.
                 if (isOkay || Constants.SuperUser)
                 {
                     // Order: session reset, connector invalidation, logout alert, then the
                     // super-user flag is cleared both in memory and in shared settings, so a
                     // later start does not restore it.
                     SessionManager.Instance.ResetSession(true);
                     Connector.Instance.InvalidateConnector();
                     ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.Logout());
                     Constants.SuperUser = false;
                     ServiceBoot.Instance.GetShareSettings.Set("Set_SuperUser", false);
                 }

                // Super users reach this point with isOkay false and fall through to the default
                // response.
                if (isOkay)
                    return response.Data as LogoutResponse;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            return BaseResponse.DefaultResponse();
        }

        /// <summary>
        /// Deletes the account identified by evvanixId with a DELETE request that has no extra
        /// headers, and returns the DeleteProfileResponse or null. Exceptions are not caught here
        /// and reach the caller.
        /// </summary>
        public static async Task<BaseResponse> EliminaProfilo(string evvanixId)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            // The endpoint is the fixed prefix string, then "v2/account/", then the id,
            // concatenated with no separators.
            string endpoint = "gestione unique id" + "v2/account/" + evvanixId;

            HerokuBaseRequest requestEliminaProfilo = new HerokuBaseRequest();

            BaseResponse response = null;
            response = await Connector.Instance.DeleteRequestAsync<DeleteProfileResponse>(headers, endpoint, MicroservicesNames.REGISTRATION, TypeRequest.AutomaticShowAlert,1000, true);

            if (response != null && response.Data != null && response.Data is DeleteProfileResponse)
                return response.Data as DeleteProfileResponse;

             return null;
        }

        /// <summary>
        /// Sends the personal-data form and returns true only when a response arrives and reports
        /// success; a null response or any exception yields false, and the exception is logged.
        /// </summary>
        public async Task<bool> SalvaAnagrafica(DatiPersonali.DatiAnagraficiModel dati)
        {
            try
            {
               // An empty birth date is sent as null rather than ""; the profession value fills
               // both job_type and job.
               SetDatiAnagraficiRequest requestProfilo = new SetDatiAnagraficiRequest()
        {
            Content = new SetDatiAnagraficiRequest.DataContent()
            {
                Anagrafica = new SetDatiAnagraficiRequest.Anagrafica()
                {
                    birthday = string.IsNullOrEmpty(dati.dataDiNascita) ? null : dati.dataDiNascita,
                    sex = dati.sesso,
                    city = dati.citta,
                    prov = dati.provincia,
                    job_type = dati.professione,
                    job = dati.professione,
                    family = dati.tipologiaDiFamiglia,
                    cf = dati.codiceFiscale,
                    name = dati.nome,
                    surname = dati.cognome,
                    cap = dati.cap
                }
            }
        };
                var response = await Connector.Instance.PostRequestAsync<DatiAnagraficiResponse>("v1/setanagrafica", requestProfilo, MicroservicesNames.AUTHENTICATION, TypeRequest.ManualShowAlert,1000);

                return response != null && response.IsResponseSuccess();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }

            return false;
        }

        /// <summary>
        /// Fetches the province list; returns null when the response or its Data is missing or of
        /// another type.
        /// </summary>
        public static async Task<ProvinceResponse> GetProvince()
        {
            ProvinceRequest requestP = new ProvinceRequest();

            var response = await Connector.Instance.PostRequestAsync<ProvinceResponse>("v1/getprovince", requestP, MicroservicesNames.UTILITY, TypeRequest.AutomaticShowAlert, 5000);

            if (response != null && response.Data != null && response.Data is ProvinceResponse)
                return response.Data as ProvinceResponse;

            return null;
        }

        /// <summary>
        /// Same shape as GetProvince, but the search term is taken from the session's registration
        /// request.
        /// </summary>
        public static async Task<StatiEsteriResponse> GetStatiEsteri() {
            StatiEsteriRequest requestP = CreateStatiEsteriRequest();

            var response = await Connector.Instance.PostRequestAsync<StatiEsteriResponse>("v1/getstati", requestP, MicroservicesNames.UTILITY, TypeRequest.AutomaticShowAlert, 5000);

            if (response != null && response.Data != null && response.Data is StatiEsteriResponse)
                return response.Data as StatiEsteriResponse;

            return null;
        }

        /// <summary>
        /// Fetches the municipalities for the given value, which is sent as regionId, then removes
        /// duplicates from the list before returning it.
        /// </summary>
        public static async Task<ComuneResponse> GetComune(string prov)
        {          
            ComuneRequest requestP = new ComuneRequest();
            requestP.Content = new DataContentComuneRequest()
            {
                regionId = prov
            };            
            var response = await Connector.Instance.PostRequestAsync<ComuneResponse>("v1/getcomuni", requestP, MicroservicesNames.UTILITY, TypeRequest.AutomaticShowAlert, 5000);         
            
            if (response != null && response.Data != null && response.Data is ComuneResponse)
            {
                ComuneResponse dati = response.Data as ComuneResponse;
                
                    // The first pass removes entries that are equal under Comune's own equality.
                    // This line sits outside the try below, so a failure here propagates to the
                    // caller.
                    dati.list = dati.list.Distinct().ToList();
                
                try
                {
                    // The second pass keeps only the first entry for each cadastralCode and
                    // preserves order; e.g. [A(code X), B(code Y), C(code X)] becomes [A, B].
                    List<Comune> l = dati.list.GroupBy(p => p.cadastralCode).Select(g => g.First()).ToList();
                    dati.list = l;
                }
                catch (Exception ex)
                {
                    // If grouping fails, the list from the Distinct pass is returned unchanged.
                    Logger.Log(ex);
                }
                return dati;
            }            
            return null;
        }

        /// <summary>
        /// Reads SessionManager.Instance.RegisterRequest.Content.statoEstero, so the registration
        /// request and its Content must already be set.
        /// </summary>
        public static StatiEsteriRequest CreateStatiEsteriRequest()
        {
            return new StatiEsteriRequest() {
                Content = new StatiEsteriRequest.DataContent() {
                    search = SessionManager.Instance.RegisterRequest.Content.statoEstero
                }
            };
        }
    }
}
