/*
 * Calls the registration, identity and utility microservices through the shared Connector
 * singleton to generate a fiscal code, load consents and nations, recover a username, request and
 * verify SMS codes, change credentials, update consents and the phone number, and create accounts.
 * Most methods build a request object, send it, and check that the response Data has the expected
 * type before reading it. Otherwise they return a default value: null, false, an error enum or
 * BaseResponse.DefaultResponse(). Several methods share state through
 * SessionManager.Instance.RegisterRequest.Content. OtpRequest and RecoveryUsername store a
 * verificationId there and OtpVerify reads it back, so a code must be requested before it can be
 * verified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NewLoyalty.Helper;
using Newtonsoft.Json;
using NewLoyalty.Managers;
using NewLoyalty.Proxy;
using NewLoyalty.Models.REST;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Login.Model;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using NewLoyalty.Registration.UniqueId;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper.Boot;

namespace NewLoyalty.Registration
{
    /// <summary>
    /// Has no fields of its own; every method reaches shared state only through SessionManager and
    /// Connector, so any instance behaves the same as another.
    /// </summary>
    public class InteractorRegistrazione
    {
        
        /// <summary>
        /// Sends the personal data to v1/cfgenerator stamped with the current app version and hands
        /// back the raw response only when Data came back as a CFGeneratorResponse. Unlike the
        /// static CalcolaCodFiscaRequest, it touches neither the session nor any view.
        /// </summary>
        public async Task<BaseResponse> CoerenzaCFNomeCognomeRequest(CFGeneratorRequest request)
        {
            var appVerManager =  Helper.Boot.ServiceBoot.Instance.GetVersionManager;

            // Writes AppVer into the caller's own request object, so Content must be non-null and
            // the caller sees the new value after the call.
            request.Content.AppVer = appVerManager.GetVersion();
            var urlTemplatePath = "v1/cfgenerator";

            BaseResponse mResCF = await Connector.Instance.PostRequestAsync<CFGeneratorResponse>(urlTemplatePath, request, MicroservicesNames.UTILITY, TypeRequest.AutomaticShowAlert, 1000);
            // A null response, a missing Data and a Data of another type all collapse into
            // BaseResponse.DefaultResponse(), so callers cannot tell a transport failure from an
            // unexpected payload.
            if (mResCF != null && mResCF.Data != null && mResCF.Data is CFGeneratorResponse)
            {
                return mResCF;
            }
            return BaseResponse.DefaultResponse();
        }

        /// <summary>
        /// Screen-facing variant of the same call: it wraps the request in view.Loader(true) and
        /// view.Loader(false). On success it stores the generated code in the session before
        /// notifying the view. On failure OnCalcolaCFOK is not called and the default response is
        /// returned.
        /// </summary>
        public static async Task<BaseResponse> CalcolaCodFiscaRequest(CFGeneratorRequest request, ICalcolaCFView view)
        {
            var appVerManager =  Helper.Boot.ServiceBoot.Instance.GetVersionManager;

            request.Content.AppVer = appVerManager.GetVersion();
            var urlTemplatePath = "v1/cfgenerator";

            view.Loader(true);
            BaseResponse mResCF = await Connector.Instance.PostRequestAsync<CFGeneratorResponse>(urlTemplatePath, request, MicroservicesNames.UTILITY, TypeRequest.AutomaticShowAlert, 1000);
            view.Loader(false);
            if (mResCF != null && mResCF.Data != null && mResCF.Data is CFGeneratorResponse)
            {
                // The ?. stores null instead of throwing when cf is missing; otherwise the code is
                // kept in upper case, so a lower-case answer is normalised.
                SessionManager.Instance.RegisterRequest.Content.cf = (mResCF.Data as CFGeneratorResponse).cf?.ToUpper();
                // The view is told only after the session holds the code, so OnCalcolaCFOK can
                // read it from SessionManager.
                view.OnCalcolaCFOK();
                return mResCF;
            }
            return BaseResponse.DefaultResponse();
        }

        /// <summary>
        /// Fetches the consent texts for one group, with a fixed channel and Italian language. It
        /// returns null for a missing or mistyped response, so callers must null-check before
        /// reading data.consents.
        /// </summary>
        public async Task<Consents> GetConsensi(string group)
         { 
            var urlTemplatePath = "gestione unique idv1/account/consent";
            
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("group", group);
            parameters.Add("channel", "EVVANIX_ENERGIA_APP");
            parameters.Add("language", "it_IT");
            
            
            var result = await Connector.Instance.GetRequestAsync<Consents>(parameters, urlTemplatePath, MicroservicesNames.REGISTRATION, TypeRequest.AutomaticShowAlert, 1000);
            if(result != null && result.Data is Consents)
            {
                return result.Data as Consents;
            }
            return null;
        }

        /// <summary>
        /// Reports only whether the nation lookup succeeded, not the list itself. A successful
        /// typed response gives true, a status result of REC01 also gives true, and everything
        /// else, a null result included, gives false.
        /// </summary>
        public async Task<bool> GetNations(string email)
         { 
            var urlTemplatePath = "gestione unique idv1/nation";
            
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            
            
            var result = await Connector.Instance.GetRequestAsync<NationsResponse>(parameters, urlTemplatePath, MicroservicesNames.UTILITY, TypeRequest.ManualShowAlertWithStatus, 1000);
            if(result != null && result.Data is NationsResponse && result.IsResponseSuccess())
            {
                return true;
            }
              // Reached when the first test fails; a REC01 status result still counts as success
              // whatever Data holds.
              if (result != null && result.Status != null && result.Status.result != null && result.Status.result == "REC01")
            {
                 return true;
            }
            return false;
        }


         /// <summary>
         /// Outcome of NuovaRegistrationAccount. OK means a new id was issued. The three EXIST_
         /// values name the first clashing field. NONE is a successful answer with neither id nor
         /// known clash. ERROR is a failed or malformed call.
         /// </summary>
         public enum RisultatoRegistrazione{
            OK,
            EXIST_EMAIL,
            EXIST_CF,
            EXIST_PHONENUMBER,
            NONE,
            ERROR
        }

        /// <summary>
        /// Looks up the accounts tied to a personal id, with the country fixed to IT, and reshapes
        /// them into title/value rows for the username page. Status code "0" gives the migrated
        /// layout built from the first account only. Code "2" lists every account's email. Any
        /// other code, an empty account list or a failed call returns null.
        /// </summary>
        public async Task<UIResponseUsernameList> RecoveryUsername(string personalId, bool sendOTP = false)
        {
            var urlTemplatePath = $"gestione unique idv2/recovery/app/username";
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("personalId", personalId);
            // bool.ToString() yields "True" or "False", so the server receives "TRUE" or "FALSE".
            parameters.Add("sendOTP", sendOTP.ToString().ToUpper());
            parameters.Add("personalIdCountry", "IT");
            parameters.Add("channel", "EVVANIX_ENERGIA_APP");
         

            var result = await Connector.Instance.GetRequestAsync<UIResponseUsernameList>(parameters, urlTemplatePath, MicroservicesNames.IDENTITY, TypeRequest.ManualShowAlertWithStatus, 1000);
            if (result != null && result.Data is UIResponseUsernameList)
            {
                var mResp = result.Data as UIResponseUsernameList;
                // Starts hidden; only the code "0" branch with a usable phone number switches it
                // on.
                mResp.ShowEditUsername = false;
                //ESITO POSITIVO
       
                if(result.Status != null && result.Status.code == "0" && mResp.accounts != null && mResp.accounts.Length > 0)
                {
                    // Only accounts[0] is read in this branch; any further accounts are dropped
                    // when mResp.accounts is replaced below.
                    var mList = new List<UIResponseUsername>();
                    var mItem = new UIResponseUsername();
                    mResp.typeItemUsernamePage = UIResponseUsernameList.TypeItemUsernamePage.MIGRATED;
                    mItem.title = "Email";
                    mItem.value = mResp.accounts[0].email;
                    mList.Add(mItem);
                    var showPhoneNumber = false;
                    // A phone number that is null, empty or contains "-" gets no row, which leaves
                    // ShowEditUsername false.
                    if(!string.IsNullOrEmpty(mResp.accounts[0].phoneNumber) && mResp.accounts[0].phoneNumber.Contains("-") == false)
                    {
                        var mItem2 = new UIResponseUsername();
                        mItem2.title = "Numero di cellulare";
                        mItem2.value = mResp.accounts[0].phoneNumber;
                        // The displayed value goes to phoneNumberHide and the same item's
                        // phoneNumberReal goes to phoneNumber, so the session keeps both values.
                        SessionManager.Instance.RegisterRequest.Content.phoneNumberHide = mItem2.value;
                        showPhoneNumber = true;
                        mList.Add(mItem2);
                        SessionManager.Instance.RegisterRequest.Content.phoneNumber = mItem2.phoneNumberReal;
                    }
                    // Replaces the server's account entries with display rows. For example, one
                    // account with an accepted phone number ends as two rows, Email and Numero di
                    // cellulare.
                    mResp.accounts = mList.ToArray();
                    mResp.ShowEditUsername = showPhoneNumber;
                    mResp.subTitle = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernameSubTitle;
                    // A later OtpVerify reads this verificationId from the session.
                    SessionManager.Instance.RegisterRequest.Content.verificationId = mResp.verificationId;
                    return mResp;

                    //ESITO POSITIVO MA SUBTITLE DIVERSO
                }
                else if(result.Status != null && result.Status.code == "2" && mResp.accounts != null && mResp.accounts.Length > 0)
                {
                    var mList = new List<UIResponseUsername>();
                    // i advances in step with the foreach, so accounts[i] is the same element as
                    // account; the array is read in full before it is replaced after the loop.
                    var i = 0;
                    foreach (var account in mResp.accounts)
                    {
                        var mItem2 = new UIResponseUsername();
                        mResp.typeItemUsernamePage = UIResponseUsernameList.TypeItemUsernamePage.PHONE_NUMBER_NOT_FOUND;
                        mItem2.title = "Email";
                        mItem2.value = mResp.accounts[i].email;
                        mList.Add(mItem2);
                        i++;
                    }
                    mResp.accounts = mList.ToArray();
                    // Same shape as the code "0" case but with a different configured subtitle,
                    // and ShowEditUsername stays false.
                    mResp.subTitle = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernameSubtitleNotMigrated;
                    return mResp;
                } 
            }
            return null;
        }
        
        /// <summary>
        /// Requests an SMS code for the contact. The process name follows the session registration
        /// type: PrimaRegistrazione maps to REGISTRATION, CompletaDatiMancanti and RettificaNumero
        /// map to MIGRATION, and anything else maps to CHANGE_PASSWORD. The new verificationId is
        /// returned, or null on failure.
        /// </summary>
        public async Task<string> OtpRequest(string contact, string token)
        {
            var procesOTP = OTP_REQUEST.CHANGE_PASSWORD;
            if (SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione == Registration.TipoRegitrazione.PrimaRegistrazione) {
                procesOTP = OTP_REQUEST.REGISTRATION;
            }
            else if(SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione == Registration.TipoRegitrazione.CompletaDatiMancanti){
                procesOTP = OTP_REQUEST.MIGRATION;
            }else if(SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione == Registration.TipoRegitrazione.RettificaNumero){
                procesOTP = OTP_REQUEST.MIGRATION;
            }
            // contact is sent both as contact and as username, the session id comes from
            // SessionManager.SID, and contactType is the literal PHONE.
            var request = new OTPRequest
            {
                Content = new OTPRequest.DataContent
                {
                    contact = contact,
                    sessionId = SessionManager.Instance.SID.ToString(),
                    channel = "EVVANIX_ENERGIA_APP",
                    language = "it_IT",
                    templateName = "OTP_TEMPLATE",
                    group = "200",
                    contactType = "PHONE",
                    process = procesOTP.ToString(),
                    username = contact
                }
            };

           // The caller's token is passed to Connector here only; every other call in this class
           // omits it.
           var result = await Connector.Instance.PostRequestAsync<OTPResponse>("gestione unique idv2/otp/request", request, MicroservicesNames.REGISTRATION, TypeRequest.ManualShowAlert, 1000, null,  token);
                        if(result != null && result.Data is OTPResponse && result.IsResponseSuccess())
            {
                // The session verificationId is overwritten even when data is null, so a
                // successful status with no data leaves both the session value and the return
                // value null.
                SessionManager.Instance.RegisterRequest.Content.verificationId = (result.Data as OTPResponse).data?.verificationId;
                return SessionManager.Instance.RegisterRequest.Content.verificationId;
            }
            return null;
        }

        /// <summary>
        /// Result of ChangeCredential. okay tells success and copy holds the message text, which
        /// carries the generic unavailable text even when okay is true.
        /// </summary>
        public class ResultChangeCredential {
            public bool okay {get;set;}
            public string copy {get;set;}
        }

        /// <summary>
        /// Sends a credential change to the identity service and never lets an exception escape:
        /// the result starts as a failure with the generic unavailable message, and any exception
        /// is logged and mapped to that same result.
        /// </summary>
        public async Task<ResultChangeCredential> ChangeCredential(string email, string pass, string cf, string userId = null)
        {
            ResultChangeCredential result = new ResultChangeCredential();
            try{
            // Preset so that a null response or a Data of another type returns failure without
            // entering the branches below.
            result.okay = false;
            result.copy = ErrorModel.ErrorServiziNonDisponibile().descr;
            
            var request = new ChangeCredentialRequest
            {
                Content = new ChangeCredentialRequest.DataContent
                {
                    fiscalCode = cf,
                    userID = userId,
                    email = email,
                    password = pass,
                    serviceProvider = "EVVANIX_ENERGIA_APP",
                    preferredLanguage = "it_IT"
                }
            };
            

                var result2 = await Connector.Instance.PostRequestAsync<ChangeCredentialResponse>("gestione unique idv1/usermgt/changecredential", request, MicroservicesNames.IDENTITY, TypeRequest.ManualShowAlertWithStatus, 1000);
                if (result2 != null && result2.Data is ChangeCredentialResponse)
                {
                    //RISPOSTA POSITIVA
                    if(result2 != null && result2.Data != null && result2.Data is ChangeCredentialResponse){
                        var mResp = result2.Data as ChangeCredentialResponse;
                        // Only code "0" is success. Code "409" gets the e-mail-in-use message, and
                        // every other code, "0" included, keeps the generic text in copy.
                        result.okay = mResp.code == "0";
                        if(mResp.code == "409"){
                            result.copy = "L'indirizzo e-mail indicato risulta già in uso. Per proseguire con la modifica è necessario digitare un nuovo indirizzo.";
                        }else{
                            result.copy =  ErrorModel.ErrorServiziNonDisponibile().descr;
                        }
                    }else{
                        result.okay = false;
                        result.copy = ErrorModel.ErrorServiziNonDisponibile().descr;
                    }
                    
                }
            
            }catch(Exception e){
                Logger.Log(e);
                result.okay = false;
                result.copy = ErrorModel.ErrorServiziNonDisponibile().descr;
            }

            return result;
        }

        /// <summary>
        /// Builds the body from the session's listConsentsLegacy, so that list must be filled
        /// before the call.
        /// </summary>
        public async Task<bool> UpdateConsents(string evvanixId){
      
           var request = new UpdateConsentsLegacyRequest {
            Content = new UpdateConsentsLegacyRequest.DataContent
            {
                consents = SessionManager.Instance.RegisterRequest.Content.listConsentsLegacy
            }
           };
           // Swaps the *** placeholder for the account id, so an id of 123 gives a path ending in
           // account/123/consent.
           var urlTemplate = $"gestione unique idv1/account/***/consent".Replace("***", evvanixId);
           var result = await Connector.Instance.PostRequestAsync<UpdateConsentsResponse>(urlTemplate, request, MicroservicesNames.REGISTRATION, TypeRequest.ManualShowAlert, 1000);
            
            return result != null && result is UpdateConsentsResponse && (result as UpdateConsentsResponse).data.success;
        }

        /// <summary>
        /// Sends a body holding only phoneNumber to the logged-in account's path.
        /// SessionManager.loginResponse must be set, and only data.success equal to true yields
        /// otp_ok.
        /// </summary>
        public async Task<OtpResult> UpdatePhoneNumber(string phoneNumber)
        {
         
           var request = new RegistrationAccountRequest
           {
               Content = new RegistrationAccountRequest.DataContent
               {
                   phoneNumber = phoneNumber,
               }
           };
           var url2 = $"gestione unique idv2/account/***".Replace("***", SessionManager.Instance.loginResponse.evvanixId);
           var result2 = await Connector.Instance.PostRequestAsync<OTPVerifyResponse>(url2, request, MicroservicesNames.REGISTRATION, TypeRequest.ManualShowAlert, 1000);
            
            if (result2 != null && result2.Data != null && result2.Data is OTPVerifyResponse)
            {
                   // Comparing the nullable ?. result with true turns a null data into error
                   // rather than an exception.
                   return (result2.Data as OTPVerifyResponse).data?.success == true ? OtpResult.otp_ok : OtpResult.error;
            }
            return OtpResult.error;
        }

        /// <summary>
        /// OtpRequest sends these member names as text through ToString, so renaming a member
        /// changes the value the server receives.
        /// </summary>
        enum OTP_REQUEST
        {
            REGISTRATION,
            MIGRATION,
            CHANGE_PASSWORD,
            RESET_USERNAME
        }

        public enum CONTACT_TYPE
        {
            PHONE,
            EMAIL
        }

        


        /// <summary>
        /// Checks the typed code against the verificationId stored in the session by an earlier
        /// OtpRequest or RecoveryUsername. A null or mistyped response, a missing data and a false
        /// success all map to error.
        /// </summary>
        public async Task<OtpResult> OtpVerify(string otp)
        {
            var request = new OTPVerifyRequest
            {
                Content = new OTPVerifyRequest.DataContent
                {
                    verificationId = SessionManager.Instance.RegisterRequest.Content.verificationId,
                    code = otp,
                }
            };

            var result = await Connector.Instance.PostRequestAsync<OTPVerifyResponse>("gestione unique idv2/otp/verify", request, MicroservicesNames.REGISTRATION, TypeRequest.AutomaticShowAlert, 1000);
            
            if (result != null && result.Data is OTPVerifyResponse)
            {
               if((result.Data as OTPVerifyResponse).data == null)
                {
                    return OtpResult.error;
                }
                   return (result.Data as OTPVerifyResponse).data.success ? OtpResult.otp_ok : OtpResult.error;
               
            }
            return OtpResult.error;
        }

        /// <summary>
        /// Succeeds only on a successful status with a non-empty evvanixId in the response.
        /// </summary>
        public async Task<bool> RegistrationAccount(RegistrationAccountRequest request)
        {


            var result = await Connector.Instance.PostRequestAsync<RegistrationAccountResponse>("gestione unique idv2/account/app", request, MicroservicesNames.REGISTRATION, TypeRequest.AutomaticShowAlert, 1000);
            if (result != null && result.Data is RegistrationAccountResponse && result.IsResponseSuccess() && (result.Data as RegistrationAccountResponse).data != null && string.IsNullOrEmpty((result.Data as RegistrationAccountResponse).data.evvanixId) == false)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// An empty evvanixId with a successful status means the account already exists. match
        /// names the conflict, checked in the order EMAIL, PERSONALID, PHONENUMBER, so the first
        /// hit wins.
        /// </summary>
        public async Task<RisultatoRegistrazione> NuovaRegistrationAccount(NuovaRegistrationAccountRequest request)
        {


            var result = await Connector.Instance.PostRequestAsync<NuovaRegistrationAccountResponse>("gestione unique idv3/account/app", request, MicroservicesNames.REGISTRATION, TypeRequest.AutomaticShowAlert, 1000);
            if (result != null && result.Data is NuovaRegistrationAccountResponse && result.IsResponseSuccess() && (result.Data as NuovaRegistrationAccountResponse).data != null)
            {
                var idEvvanix = (result.Data as NuovaRegistrationAccountResponse).data.evvanixId;
                if(string.IsNullOrEmpty(idEvvanix) == false)
                {
                    return RisultatoRegistrazione.OK;
                }else{
                    var match = (result.Data as NuovaRegistrationAccountResponse).data.match;
                    // Contains is a substring test on one string. For example, a match of
                    // "PHONENUMBER,EMAIL" still returns EXIST_EMAIL, because EMAIL is tested
                    // first.
                    if(match.Contains("EMAIL")){
                        return RisultatoRegistrazione.EXIST_EMAIL;
                    }else if(match.Contains("PERSONALID")){
                        return RisultatoRegistrazione.EXIST_CF;
                    }else if(match.Contains("PHONENUMBER")){
                        return RisultatoRegistrazione.EXIST_PHONENUMBER;
                    }else{
                        // A successful answer with neither an id nor a known keyword gives NONE,
                        // kept apart from ERROR, which means the call itself failed.
                        return RisultatoRegistrazione.NONE;
                    }
                }
                
            }

            return RisultatoRegistrazione.ERROR;
        }
    }
}
