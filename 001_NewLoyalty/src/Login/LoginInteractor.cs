/*
 * Runs the app's login flows against the authentication service, then works out which
 * legacy-migration and consent steps the user still needs. All four login entry points build their
 * request with CreateBaseLoginRequest, post it, and pass any LoginResponse to ManagementResponse.
 * ManagementResponse turns the status and tokens into a TypeResponseLogin and writes the token,
 * user data and flags into SessionManager and shared settings. UsersAndConsents, GetConsensi and
 * LegacyUser then fill SessionManager's RegisterRequest and return migration states. GetConsensi
 * must run before LegacyUser, because LegacyUser reads the flussoConsensi flag that GetConsensi
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Logging.Piattaforma;
using NewLoyalty.Login.Model;
using NewLoyalty.Managers;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.Registration;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;

namespace NewLoyalty.Login
{
    public class LoginInteractor : BaseInteractor
    {
        /// <summary>
        /// Used only by GetConsensi to fetch the consent list.
        /// </summary>
        private InteractorRegistrazione interactor = new InteractorRegistrazione();
        /// <summary>
        /// Static, so it is shared by every instance. Only the failure branch of ManagementResponse
        /// sets it, and a later successful login does not clear it.
        /// </summary>
        public static string ErrorMsg { get; set; }
        /// <summary>
        /// The view type decides whether ManagementResponse keeps the session token it already has
        /// (SecondoAccesso).
        /// </summary>
        public LoginInteractor(ViewType viewType)
        {
            this.viewType = viewType;
        }
        /// <summary>
        /// Set by GetConsensi and read by LegacyUser, which adds a Consents step only when this is
        /// true.
        /// </summary>
        bool flussoConsensi = false;
        /// <summary>
        /// Lets one instance be reused for a different view without rebuilding it.
        /// </summary>
        public void SetType(ViewType viewType)
        {
            this.viewType = viewType;
        }
        ViewType viewType;

        /// <summary>
        /// Logs in again with the username held in SessionManager and no password. The true flag
        /// tells ManagementResponse to also save the new token to shared settings and refresh the
        /// default request headers. A missing or wrongly typed response, or any exception, gives
        /// ERROR.
        /// </summary>
        public async Task<TypeResponseLogin> SilentLogin(bool remember = true)
        {
            try
            {
                LoginRequest request = CreateBaseLoginRequest();
                request.Content.Username = SessionManager.Instance.Username;
                request.Content.RememberMe = remember;

                BaseResponse response = await Connector.Instance.PostRequestAsync<LoginResponse>("v2/loginsilente", request,
                    MicroservicesNames.AUTHENTICATION, TypeRequest.AutomaticShowAlert);

                // The login type is set for analytics before the response is checked, so it is
                // recorded even when the call fails.
                ConstantAnalytics.EeLoginTypeValue = "silent";

                if (response != null && response.Data != null && response.Data is LoginResponse)
                {
                    return ManagementResponse(response, request.Content.Username, true);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                GWLogInteractor.TragetLogging($"SilentLogin exc {ex.Message}", false);
            }
            return TypeResponseLogin.ERROR;
        }

        /// <summary>
        /// Fills the device, OS and app-version fields shared by every login call. As a side effect
        /// it marks the session as not whitelisted and invalidates the connector, so every login
        /// attempt starts from that reset state.
        /// </summary>
        LoginRequest CreateBaseLoginRequest()
        {

            IGetDevice getDevice = ServiceBoot.Instance.GetDevice;
            

            IAppVersionManager getAppVersionManager = ServiceBoot.Instance.GetVersionManager;
            ISharedSettingsManager sharedSettingsManager = ServiceBoot.Instance.GetShareSettings;
            LoginRequest request = new LoginRequest();
            request.Content = new LoginRequest.DataContent
            {
                Context = "app_ee",
                Device = getDevice.Type,
                Resolution = getDevice.GetResolution(),
                OsVer = getDevice.GetSystemVersion(),
                IdDispositivo = getDevice.ID,
                Os = getDevice.OS,
                AppVer = getAppVersionManager.GetVersion(),
                IsStrongAuthenticated = false
            };

            // ShareSettingsSave later sets this flag again from loginResponse.active and
            // invalidates the connector a second time.
            SessionManager.Instance.IsWhiteListed = false;
            Connector.Instance.InvalidateConnector();
            return request;
        }

        /// <summary>
        /// Saves user data from a login response. Each string is written only when it is non-empty,
        /// so an empty value keeps the stored one. For example, LoginSocial passes an empty
        /// username, which leaves the saved email and SessionManager.Username unchanged.
        /// </summary>
        void ShareSettingsSave(LoginResponse loginResponse, string username)
        {
            ISharedSettingsManager getShareSettings = ServiceBoot.Instance.GetShareSettings;
            if (!string.IsNullOrEmpty(loginResponse.userUPN))
            {
                getShareSettings.Set("Login_userUPN", loginResponse.userUPN, true);

                ServiceBoot.Instance.GetCrashLytics.SetUserID(loginResponse.userUPN);

            }
            if (!string.IsNullOrEmpty(username))
            {
                getShareSettings.Set("Login_email", username, true);
                SessionManager.Instance.Username = username;
            }
            if (!string.IsNullOrEmpty(loginResponse.userEmail))
            {
                getShareSettings.Set("Login_user_email", loginResponse.userEmail, true);
                SessionManager.Instance.UserEmail = loginResponse.userEmail;
            }
            // Unlike the string fields, these two flags are written on every call.
            getShareSettings.Set("Login_isLoyalty", loginResponse.isLoyalty);
            getShareSettings.Set("Login_isStrongAuthenticated", loginResponse.isStrongAuthenticated);
            SessionManager.Instance.IsWhiteListed = loginResponse.active;
            Connector.Instance.InvalidateConnector(); 

            if (loginResponse != null && !string.IsNullOrEmpty(loginResponse.cf))
            {
                getShareSettings.Set("cf", loginResponse.cf, true);
                
            }
        }

        /// <summary>
        /// Maps a login response to a TypeResponseLogin in a fixed order. Anything that is not a
        /// LoginResponse returns ERROR and leaves the session untouched. Otherwise the type is
        /// chosen by the first matching branch, and the session and settings are then updated
        /// whatever branch matched, even on failure.
        /// </summary>
        TypeResponseLogin ManagementResponse(BaseResponse response, string username, bool isLoginSilente = false)
        {
            TypeResponseLogin type = TypeResponseLogin.ERROR;
            if (response.Data is LoginResponse)
            {
                LoginResponse data = response.Data as LoginResponse;

                // IsLoginOk is set to true here, and only the failure branch below sets it back to
                // false.
                if (response.IsResponseSuccess() && !string.IsNullOrEmpty(data.token))
                {
                    SessionManager.Instance.IsLoginOk = true;
                    if (isLoginSilente)
                    {
                        SessionManager.Instance.Token = data.token;
                        ServiceBoot.Instance.GetShareSettings.Set("Login_token", SessionManager.Instance.Token, true);
                        Connector.Instance.SetDefaultRequestHeader();
                    }
                }
                
                // Both sides are upper-cased, so the userType comparison ignores case.
                var UserInMigrazione = data.userType != null && data.userType.ToUpper() == "userProspectPuro".ToUpper();
                var UserForgetPwd = data.userType != null && data.userType.ToUpper() == "userActivation".ToUpper();
                // For a second access, the token already in the session replaces the response
                // token before any branch checks it. For example, a response with no token and no
                // migration token still yields TOKEN if the session holds one.
                if (viewType == ViewType.SecondoAccesso)
                {
                    data.token = SessionManager.Instance.Token;
                }

                var errorModel = ErrorModel.CheckCredenzialiErrate("v3/loginstrong", response.Status);

                if (response.IsResponseSuccess() != true && response.Status?.result != null)
                {
                        SessionManager.Instance.IsLoginOk = false;
                        // Any non-success status with a result ends here first, even if a token
                        // came back; no credential-error model maps to ERROR, a business error to
                        // LOGIN_BUSINESS_ERROR, anything else to CREDENZIALI_ERRATE.
                        type = errorModel == null ? TypeResponseLogin.ERROR : errorModel.isErrorBusiness ? TypeResponseLogin.LOGIN_BUSINESS_ERROR : TypeResponseLogin.CREDENZIALI_ERRATE;
                        // An empty status description falls back to the fixed generic message.
                        LoginInteractor.ErrorMsg = string.IsNullOrEmpty(response.Status.description) ? "Errore Generico!" : response.Status.description;
                }
                else if (string.IsNullOrEmpty(data.token) && !string.IsNullOrEmpty(data.migrationToken))
                {
                    ServiceBoot.Instance.GetShareSettings.Set("MERGE", "KO", true);
                    type = TypeResponseLogin.TOKEN;
                }
                else if (!string.IsNullOrEmpty(data.token) && string.IsNullOrEmpty(data.migrationToken))
                {
                    type = TypeResponseLogin.TOKEN;
                }
                else if (!string.IsNullOrEmpty(data.token) || !string.IsNullOrEmpty(data.migrationToken))
                {
                    if (!string.IsNullOrEmpty(data.migrationToken))
                    {
                        ServiceBoot.Instance.GetShareSettings.Set("MERGE", "KO", true);
                    }
                    type = TypeResponseLogin.TOKEN;
                }
                else if (UserForgetPwd)
                {
                    type = TypeResponseLogin.USER_ACTIVATION;
                }
                else if (data.isStrongAuthenticated == false)
                {
                    type = TypeResponseLogin.AUTENTICAZIONE_FORTE;
                }
                else if (UserInMigrazione)
                {
                    type = TypeResponseLogin.PROSPECT_PURO;
                }
                // data.token may be null here, and it still overwrites the session token.
                ShareSettingsSave(data, username);
                SessionManager.Instance.Token = data.token;
                SessionManager.Instance.MigrationToken = data.migrationToken;
                SessionManager.Instance.loginResponse = data;

            }
            return type;
        }

        /// <summary>
        /// Returns Error when the service gives no response, None when the list is empty or
        /// missing, and Consents when at least one consent comes back. In that last case the list
        /// is also stored in RegisterRequest for the missing-data flow.
        /// </summary>
        public async Task<StatiLegacy> GetConsensi()
        {
            StatiLegacy result = StatiLegacy.Error;
            // Reset first, so a true left over from an earlier call does not add a Consents step
            // in LegacyUser.
            flussoConsensi = false;
            //passa count sessionmanager registrationrequet lista consensi datimancanti e imposta la flag a true
            Consents response2 = await interactor.GetConsensi("19");
            if (response2 != null)
            {
                if (response2.data != null && response2.data.consents != null && response2.data.consents.Count > 0)
                {
                    flussoConsensi = true;
                    SessionManager.Instance.RegisterRequest.Content.listConsentsDatiMancati = response2.data?.consents;
                }
                else
                {
                    result = StatiLegacy.None;
                }
                if (response2 != null && response2.data != null && response2.data.consents != null && response2.data.consents.Count > 0)
                {
                    result = StatiLegacy.Consents;
                }
            }
            return result;

        }

        /// <summary>
        /// Sends a GET with no query parameters. Before reading callMigrationFlow it switches
        /// RegisterRequest to consent completion and stores the legacy consents, so later screens
        /// have them whatever state is returned.
        /// </summary>
        public async Task<StatiLegacy> UsersAndConsents()
        {
            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            
            BaseResponse response = await Connector.Instance.GetRequestAsync<NewLoyalty.Login.Model.LegacyResponse>(queryParams, "gestione unique idv2/legacyusersandconsents", MicroservicesNames.USER, TypeRequest.AutomaticShowAlert);

            if (response != null && response.Data is NewLoyalty.Login.Model.LegacyResponse)
            {
                NewLoyalty.Login.Model.LegacyResponse data = response.Data as NewLoyalty.Login.Model.LegacyResponse;
                SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione = TipoRegitrazione.CompletaConsensi;

                SessionManager.Instance.RegisterRequest.Content.listConsentsLegacy = data.data.consents;

                SessionManager.Instance.RegisterRequest.Content.start = StatiLegacy.Consents;


				// A missing or empty flow code is treated as Error.
				if (string.IsNullOrEmpty(data.data.callMigrationFlow))
				{
					return StatiLegacy.Error;
				}
				else if (data.data.callMigrationFlow == "1")
				{
					// "1" normally means users to migrate, unless MERGE was set to "OK", in which
					// case the flag is reset to "KO" and this call counts as no migration. The flag is
					// unset (null) until a first migration or merge.
					if (ServiceBoot.Instance.GetShareSettings.GetString("MERGE", true) == "OK")
					{
						ServiceBoot.Instance.GetShareSettings.Set("MERGE", "KO", true);
						return StatiLegacy.NotUsersToMigrate;
					}
					else
					{
						return StatiLegacy.UsersToMigrate;
					}
				}
				else if (data.data.callMigrationFlow == "0")
				{
					return StatiLegacy.NotUsersToMigrate;
				}
				else if (data.data.callMigrationFlow == "2")
				{
					return StatiLegacy.NoResponseFromAccountManager;
				}
				else
				{
					// Only codes outside 0, 1 and 2 reach this point. HasToMerge is true when at
					// least one legacy user has isEvvanixId false. An unknown code falls through
					// to Error.
					var userslegacy = data.data.users.Where(tmp => !tmp.isEvvanixId);
					SessionManager.Instance.RegisterRequest.Content.HasToMerge = userslegacy != null && userslegacy.ToList().Count > 0;

					if (data.data.callMigrationFlow == "3")
					{
						return StatiLegacy.Case3_UsernamePhoneNumberNotFound;
					}
					else if (data.data.callMigrationFlow == "4")
					{
						return StatiLegacy.Case4_UsernamePhoneNumberNotFound;
					}
					else if (data.data.callMigrationFlow == "5")
					{
						return StatiLegacy.Case5_UsernameEmailNotFound;
					}
					else if (data.data.callMigrationFlow == "6")
					{
						return StatiLegacy.Case6_UsernameEmailAndPersonalIdNotFound;
					}
					else if (data.data.callMigrationFlow == "7")
					{
						return StatiLegacy.Case7_UsernamePhoneNumberAndPersonalIdNotFound;
					}
					else if (data.data.callMigrationFlow == "8")
					{
						return StatiLegacy.Case8_UsernamePersonalIdNotFound;
					}
				}
			}
            return StatiLegacy.Error;
        }

        /// <summary>
        /// Builds the ordered list of steps the migration flow must show, and stores the claims
        /// found in RegisterRequest. For example, with flussoConsensi true, no personalId claim and
        /// both name claims present, the list is Consents, CodFisc, PhoneNumber. Missing claims
        /// give just None. A bad response or an exception gives just Error.
        /// </summary>
        public async Task<List<StatiLegacy>> LegacyUser(string migrationToken)
        {
            List<StatiLegacy> flusso = new List<StatiLegacy>();
            try
            {
                NewLoyalty.Login.Model.LegacyUserRequest request = new LegacyUserRequest();
                request.Content = new LegacyUserRequest.DataContent
                {
                    token = migrationToken
                };
                BaseResponse response = await Connector.Instance.PostRequestAsync<LegacyUserResponse>("gestione unique idv1/legacy/user", request, MicroservicesNames.MIGRATION, TypeRequest.AutomaticShowAlert);

                if (response != null && response.Data != null && response.Data is LegacyUserResponse)
                {
                    LegacyUserResponse dataLegacyUserResponse = response.Data as LegacyUserResponse;

                    if (dataLegacyUserResponse.data?.claims != null)
                    {
                        SessionManager.Instance.RegisterRequest.Content.legacyUserId = dataLegacyUserResponse.data?.legacyUserId;

                        // Claims are matched by exact name, and only the first match of each name
                        // is used.
                        Claims personalIdClaims = dataLegacyUserResponse.data.claims.FirstOrDefault(item => item.name == "personalId");
                        Claims lastNameClaims = dataLegacyUserResponse.data.claims.FirstOrDefault(item => item.name == "lastName");
                        Claims firstNameClaims = dataLegacyUserResponse.data.claims.FirstOrDefault(item => item.name == "firstName");

                        if (flussoConsensi)
                        {
                            flusso.Add(StatiLegacy.Consents);
                        }

                        if (personalIdClaims == null)
                        {
                            flusso.Add(StatiLegacy.CodFisc);
                        }
                        else
                        {
                            // The fiscal code is stored upper-cased.
                            SessionManager.Instance.RegisterRequest.Content.cf = personalIdClaims?.value?.ToUpper();
                        }

                        // If either name claim is missing, the Nome step is added and neither name
                        // is stored, even if the other one was present.
                        if ((lastNameClaims == null || firstNameClaims == null))
                        {
                            flusso.Add(StatiLegacy.Nome);
                        }
                        else
                        {
                            if (lastNameClaims != null)
                            {
                                SessionManager.Instance.RegisterRequest.Content.cognome = lastNameClaims.value;
                            }
                            if (firstNameClaims != null)
                            {
                                SessionManager.Instance.RegisterRequest.Content.nome = firstNameClaims.value;
                            }
                        }

                        // PhoneNumber is added in every case where claims exist.
                        flusso.Add(StatiLegacy.PhoneNumber);

                        if (flusso.Count == 0)
                        {
                            flusso.Add(StatiLegacy.None);
                        }
                        return flusso;
                    }
                    else
                    {
                        flusso.Add(StatiLegacy.None);
                        return flusso;
                    }
                }
                flusso.Add(StatiLegacy.Error);
                return flusso;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            flusso.Add(StatiLegacy.Error);
            return flusso;
        }

        /// <summary>
        /// Finishes login after a merge or an OIDC sign-in, sending the token in the oidcToken or
        /// the migrationToken field depending on isOIDC. There is no try/catch, so an exception
        /// from the post reaches the caller.
        /// </summary>
        public async Task<TypeGoToLogin> LoginAfterMerge(string accessToken, bool isOIDC = false)
        {
            LoginRequest request = CreateBaseLoginRequest();
            if (isOIDC)
            {
                request.Content.oidcToken = accessToken;
            }
            else
            {
                request.Content.migrationToken = accessToken;
            }

            request.Content.Username = SessionManager.Instance.Username;
            request.Content.RememberMe = true;
            BaseResponse response = await Connector.Instance.PostRequestAsync<LoginResponse>("v3/loginstrong", request, MicroservicesNames.AUTHENTICATION, TypeRequest.ManualShowAlertWithStatus);
            ConstantAnalytics.EeLoginTypeValue = "strong";

            if (response != null && response.Data != null && response.Data is LoginResponse)
            {
				LoginResponse resp = response.Data as LoginResponse;
				// Its return value is not used. It runs for its side effects: the session token,
				// user data and the MERGE flag.
				ManagementResponse(response, request.Content.Username);
				if (response.IsResponseSuccess())
				{
					// The checks run in this order: a prospect user wins first, then a missing
					// token without strong authentication, then any token leads to HOME. A
					// successful response that matches none of them still gives ERROR.
					bool UserInMigrazione = resp.userType != null && resp.userType.ToUpper() == "userProspectPuro".ToUpper();
					if (UserInMigrazione)
					{
						return TypeGoToLogin.PROSPECT_PURO;
					}
					else if (string.IsNullOrEmpty(resp.token) && !resp.isStrongAuthenticated)
					{
						return TypeGoToLogin.AUTENTICAZIONE_FORTE;
					}
					else if (!string.IsNullOrEmpty(resp.token))
					{
						return TypeGoToLogin.HOME;
					}
				}
			}
            return TypeGoToLogin.ERROR;
        }

        /// <summary>
        /// Password login. The password is kept in SessionManager before the request is sent, so it
        /// stays stored even if the login fails.
        /// </summary>
        public async Task<TypeResponseLogin> Login(string username, string pwd, bool remember = true)
        {
            try
            {
                LoginRequest request = CreateBaseLoginRequest();
                request.Content.Username = username;
                request.Content.Password = pwd;
                SessionManager.Instance.Pwd = pwd;
                request.Content.RememberMe = remember;
                BaseResponse response = await Connector.Instance.PostRequestAsync<LoginResponse>("v3/loginstrong", request, MicroservicesNames.AUTHENTICATION, TypeRequest.ManualShowAlertWithStatus);

                ConstantAnalytics.EeLoginTypeValue = "strong";

                if (response != null && response.Data != null && response.Data is LoginResponse)
                {
                    return ManagementResponse(response, request.Content.Username);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            return TypeResponseLogin.ERROR;
        }
        /// <summary>
        /// OIDC login with an empty username and password. The password already kept in
        /// SessionManager is cleared.
        /// </summary>
        public async Task<TypeResponseLogin> LoginSocial(string oidcToken)
        {
            try
            {
                LoginRequest request = CreateBaseLoginRequest();
                request.Content.Username = string.Empty;
                request.Content.Password = string.Empty;
                SessionManager.Instance.Pwd = string.Empty;
                request.Content.RememberMe = true;
                request.Content.oidcToken = oidcToken;
                BaseResponse response = await Connector.Instance.PostRequestAsync<LoginResponse>("v3/loginstrong", request, MicroservicesNames.AUTHENTICATION, TypeRequest.ManualShowAlertWithStatus);

                ConstantAnalytics.EeLoginTypeValue = "strong";

                if (response != null && response.Data != null && response.Data is LoginResponse)
                {
                    // Because the username is empty, ShareSettingsSave keeps the previously saved
                    // login email.
                    return ManagementResponse(response, request.Content.Username);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            return TypeResponseLogin.ERROR;
        }
    }
}
