/*
 * Request and response shapes for the username reset call sent by CallRecoveryUsername.
 */
using Newtonsoft.Json;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Models.Merge;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;   

namespace NewLoyalty.Registration
{  
	public class ResetUsernameModel
	{
	        
	}
	   
	public class ResetUsernameModelRequest : HerokuBaseRequest
	{
		public DataContent data { get; set; }

		public ResetUsernameModelRequest ()
		{
		}
	       
	}
    
	/// <summary>
	/// Declared at namespace level, so it is a separate type from the nested
	/// ResetPasswordRequest.DataContent and is serialized under the property name data.
	/// </summary>
	public class DataContent
	{
		public string username { get; set; }
		public string newUsername { get; set; }
		public string usernameType { get; set; }
		public string verificationId { get; set; }
		public string code { get; set; }
		public Metadata metadata { get; set; }
	}
	public class Metadata
	{
		public string language { get; set; }
		public string processChannel { get; set; }
	}

	public class ResetUsernameModelResponse : BaseResponse
	{
		/// <summary>
		/// CallRecoveryUsername treats 0 or 200 as success and uses any other value as the key for
		/// the configured username result codes.
		/// </summary>
		public int code { get; set; }
		public string message { get; set; }
		public ResetUsernameData data { get; set; }
	}

	public class ResetUsernameData : BaseResponse
	{
		public bool success { get; set; }
	}
    
}
