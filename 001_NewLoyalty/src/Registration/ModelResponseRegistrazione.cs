/*
 * Defines the response models that Connector fills for the registration calls. Most derive from
 * BaseResponse, so the interactor can test result.Data against the expected type. Many wrap their
 * payload in a nested data object, which is why callers read, for example, (result.Data as
 * OTPResponse).data.verificationId. Consent also carries display helpers that add a required
 * marker to its title and strip HTML from its description.
 */
using NewLoyalty.Models.REST.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace NewLoyalty.Registration
{
    public class  ModelResponseRegistrazione
    {
        public ModelResponseRegistrazione()
        {

        }
    }
    
    /// <summary>
    /// Carries the generated fiscal code, which CalcolaCodFiscaRequest upper-cases before storing.
    /// </summary>
    public class CFGeneratorResponse : BaseResponse
    {
        public string cf { get; set; }
    }

    public class CheckAddressResponse : BaseResponse
    {
        public bool isRegistered { get; set; }
        public string userid { get; set; }
    }

    public class RegisterResponse : BaseResponse
    {
        public string userid { get; set; }
    }


    /// <summary>
    /// The nested data.success flag is the success signal for a consent update.
    /// </summary>
    public class UpdateConsentsResponse : BaseResponse
    {
        public DateUpdateConsentsResponse data { get; set; }
       
    }

    public class DateUpdateConsentsResponse
    {
        public bool success { get; set; }
    }

    /// <summary>
    /// Consents sit one level down, in data.consents.
    /// </summary>
    public class Consents: BaseResponse
    {
        public DataConsents data{get;set;}
    }

    public class DataConsents : BaseResponse
    {
         public List<Consent> consents {get;set;}
    }

    public class NationsResponse : BaseResponse
    {
         /// <summary>
         /// JSON "nationList" maps to the list of code/name pairs.
         /// </summary>
         [JsonProperty("nationList")]
        public List<Nation> nationList {get;set;}
    }

    public class Consent{
        public string id {get;set;}
        public string group {get;set;}
        public string channel {get;set;}
        /// <summary>
        /// JSON "title" lands in title1, so callers read the server title through title1 or
        /// GetTitle.
        /// </summary>
        [JsonProperty("title")]
        public string title1 {get;set;}
        public string description {get;set;}
        public string language {get;set;}
        public bool required {get;set;}
        public bool flagClient {get;set;}

        /// <summary>
        /// A missing title falls back to "Consenso" plus the marker in both modes; otherwise the "
        /// *" for a required consent is added only when isPreview is true. For a required consent
        /// titled Privacy, the preview gives "Privacy *" and the full view gives "Privacy"; with no
        /// title it gives "Consenso  *" with two spaces.
        /// </summary>
        public string GetTitle(bool isPreview){
            var reqStr = required ? " *" : string.Empty;
            if(string.IsNullOrEmpty(title1)){
                return "Consenso " + reqStr;
            }
            reqStr = isPreview ? reqStr : String.Empty;
            return title1 + reqStr;
        }

        /// <summary>
        /// Removes &amp;nbsp; entities, treats a null description as empty, then deletes tags with
        /// the lazy pattern &lt;.*?&gt;, so
        /// "&lt;p&gt;Ciao&amp;nbsp;&lt;b&gt;tu&lt;/b&gt;&lt;/p&gt;" becomes "Ciaotu". Because .
        /// does not match a newline, a tag split across lines is kept.
        /// </summary>
        public string GetPreviewText(){
            var appo = description?.Replace("&nbsp;", string.Empty);
            appo = appo ?? string.Empty;
            string result = Regex.Replace(appo, "<.*?>", string.Empty);
            return result;
        }
    }

    public class Nation {
        public string code{get;set;}
        public string name {get;set;}
    }

    

    public class ExistsResponse : BaseResponse
    {
       public DataExist data {get;set;}
    }

    public class DataExist : BaseResponse{
        [JsonProperty("matches")]
        public List<string> matches{get;set;}
    }


    public class OTPResponse : BaseResponse
    {
        public DataOtp data{get;set;}
    }

    /// <summary>
    /// OtpRequest copies this verificationId into the session.
    /// </summary>
    public class DataOtp: BaseResponse{
         public string verificationId{get;set;}
    }

    /// <summary>
    /// code is compared as text by ChangeCredential: "0" means success and "409" means the e-mail
    /// is already in use.
    /// </summary>
    public class ChangeCredentialResponse : BaseResponse{
        public string code{get;set;}
        public string message{get;set;}
    }

    public class OTPVerifyResponse : BaseResponse
    {
        public OTPData data { get; set; }
    }

    /// <summary>
    /// OtpVerify and UpdatePhoneNumber read only success from this payload.
    /// </summary>
    public class OTPData : BaseResponse
    {
        public bool success { get; set; }
        public string verificationId { get; set; }
        public string code { get; set; }
        public string message { get; set; }
    }

    public class RegistrationAccountResponse : BaseResponse
    {
        public RegistrationAccountData data {get;set;}
    }

    /// <summary>
    /// RegistrationAccount treats a non-empty evvanixId as the sign of a created account.
    /// </summary>
    public class RegistrationAccountData : BaseResponse
    {
        public string evvanixId { get; set; }
        public bool success{get;set;}
    }


    public class Data : BaseResponse
    {
        public DataUserEvvanix data { get; set; }
    }

    public class DataUserEvvanix : BaseResponse
    {
        public List<UserEvvanix> users { get; set; }
    }

    public  class UserEvvanix : BaseResponse
    {
        public Username usernames { get; set; }
        public string channel {get;set;}
        public List<PersonalID> personalIds {get;set;}
        public bool isEvvanixId{get;set;}
    }

    public class Username
    {
        public string email { get; set; }
        public string phoneNumber { get; set; }
        public string alphaNumeric { get; set; }
    }

    public class PersonalID
    {
        public string personalId { get; set; }
        public string personalIdCountry { get; set; }
    }

    
    public class NuovaRegistrationAccountResponse : BaseResponse
    {
        public NuovaRegistrationAccountData data {get;set;}
    }

    /// <summary>
    /// Either evvanixId is set for a new account, or match lists the fields that clash with an
    /// existing one.
    /// </summary>
    public class NuovaRegistrationAccountData : BaseResponse
    {
        public string evvanixId { get; set; }
        /// <summary>
        /// A single string rather than a list; NuovaRegistrationAccount searches it with Contains
        /// for EMAIL, PERSONALID and PHONENUMBER.
        /// </summary>
        public string match {get;set;}
    }
}
