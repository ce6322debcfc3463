/*
 * Defines the JSON request bodies sent by the registration calls. Each derives from a shared base
 * request and places its fields in Content, which Newtonsoft.Json writes under the "data" key;
 * properties without a JsonProperty attribute keep their C# names in the JSON.
 * RegistrationAccountRequest and NuovaRegistrationAccountRequest each declare their own
 * Attributes, ConsentsRequest and Claims types. Those types have matching shapes but are distinct,
 * so values of one cannot be assigned to the other without copying.
 */
using NewLoyalty.Models.REST.Commons;
using System.Collections.Generic;
using NewLoyalty.Models;
using Newtonsoft.Json;

namespace NewLoyalty.Registration
{
    public class ModelRequestRegistrazione
    {
        public ModelRequestRegistrazione()
        {
        }
    }
    

    /// <summary>
    /// Body for the fiscal-code generator: the personal data fields plus AppVer, which both
    /// interactor methods overwrite with the running app version before sending.
    /// </summary>
    public class CFGeneratorRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
             [JsonProperty("appVer")]
             public string AppVer { get; set; }
            public string name { get; set; }
            public string surname { get; set; }
            public string birthday { get; set; }
            public string gender { get; set; }
            public string cadCode { get; set; }
        }
    }

    /// <summary>
    /// Single-address body that carries AppVer alongside the address, in the same data envelope as
    /// the other requests.
    /// </summary>
    public class CheckAddressRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            [JsonProperty("appVer")]
            public string AppVer { get; set; }
            public string address { get; set; }
        }
    }

    /// <summary>
    /// Body for the v2 account call made by RegistrationAccount. UpdatePhoneNumber also reuses it
    /// with only phoneNumber filled, leaving every other member null.
    /// </summary>
    public class RegistrationAccountRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            public  string  email{get;set;}
            public  string  password{get;set;}
            public  string  firstName{get;set;}
            public  string  lastName{get;set;}
            public  List<Attributes>  attributes{get;set;}
            public  List<ConsentsRequest>  consents{get;set;}
            public  string  countryCode{get;set;}
            public  string  phoneNumber{get;set;}
            public  string  code{get;set;}
            public  string  verificationId{get;set;}
            public  string  preferredContactType{get;set;}
            

        }

        /// <summary>
        /// Groups claims under the country they belong to.
        /// </summary>
        public class Attributes
        {
            public string country { get; set; }
            public List<Claims> claims { get; set; }
        }

        /// <summary>
        /// Inherits every field of the Consent response model and adds given, the user's choice, so
        /// both the consent description and the answer are serialised together.
        /// </summary>
        public class ConsentsRequest : Consent
        {
            public bool given { get; set; }
        }

        /// <summary>
        /// Plain name/value pair carried inside Attributes.
        /// </summary>
        public class Claims
        {
            public string name { get; set; }
            public string value { get; set; }
        }
    }

    /// <summary>
    /// Body built by OtpRequest. process carries an OTP_REQUEST member name as text, and
    /// contactType is set to PHONE by that caller.
    /// </summary>
    public class OTPRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            public string phoneNumber{get;set;}
            public string username{get;set;}
            public string templateName{get;set;}
            public string language{get;set;}
            public string channel{get;set;}
            public string sessionId{get;set;}
            public string group{get;set;}
            public string process{get;set;}
            public string contactType{get;set;}
            public string contact{get;set;}
            
        }
    }

    /// <summary>
    /// verificationId must be the one stored by the earlier OTP request, paired with the code the
    /// user entered.
    /// </summary>
    public class OTPVerifyRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            [JsonProperty("verificationId")]
            public string verificationId { get; set; }
            [JsonProperty("code")]
            public string code { get; set; }
        }
    }

    /// <summary>
    /// Body built by ChangeCredential, where userID defaults to null when the caller omits it.
    /// </summary>
    public class ChangeCredentialRequest : HerokuBaseRequest
    {
         [JsonProperty("data")]
         public DataContent Content { get; set; }

         public class DataContent{
            public string fiscalCode {get;set;}
            public string userID {get;set;}
            public string email {get;set;}
            public string password {get;set;}
            public string serviceProvider {get;set;}
            public string preferredLanguage {get;set;}

        }
        
    }
    

    /// <summary>
    /// Registration body for the v3 account call: the OTP verificationId and code travel in the
    /// same request as the account identifiers and the profile.
    /// </summary>
    public class NuovaRegistrationAccountRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            public string verificationId { get; set; }
            public string code { get; set; }
            public RequestAccountRegistration account { get; set; }
            public RequestProfileRegistration profile { get; set; }

            
        }

        /// <summary>
        /// Identifiers of the new account. Its email and phoneNumber are separate members from the
        /// ones in the profile, so each must be filled on its own.
        /// </summary>
        public class RequestAccountRegistration{
            public  string personalId{ get; set; }
            public  string personalIdCountry{ get; set; }
            public string  email{ get; set; }
            public string  phoneNumber{ get; set; }
        }

        /// <summary>
        /// Profile data of the new user, including password, preferred contact type, attributes and
        /// consent answers.
        /// </summary>
        public class RequestProfileRegistration{
            public  string  email{get;set;}
            public  string  password{get;set;}
            public  string  firstName{get;set;}
            public  string  lastName{get;set;}
           
            public  string  countryCode{get;set;}
            public  string  phoneNumber{get;set;}
           
            public  string  preferredContactType{get;set;}
            public  List<Attributes>  attributes{get;set;}
            public  List<ConsentsRequest>  consents{get;set;}
        }

        public class Attributes
        {
            public string country { get; set; }
            public List<Claims> claims { get; set; }
        }

        public class ConsentsRequest : Consent
        {
            public bool given { get; set; }
        }

        public class Claims
        {
            public string name { get; set; }
            public string value { get; set; }
        }
    }
}
