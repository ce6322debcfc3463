/*
 * Request and response shapes for the password reset call made by
 * InteractorRecoveryAndCompleteProfile.ResetPasswordRequest; Content is serialized under the JSON
 * key "data".
 */
using Newtonsoft.Json;
using NewLoyalty.Models.Merge;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;   

namespace NewLoyalty.Registration
{  
	public class ResetPasswordRequest : HerokuBaseRequest
	{
        public ResetPasswordRequest():base() {}
        
		[JsonProperty("data")]
		public DataContent Content { get; set; }

		public class DataContent
		{
			public string username { get; set; }
			public string newPassword { get; set; }
			public string verificationId { get; set; }
			public string code { get; set; }
			public MetaData metadata { get; set; }
		}
	}
    
    public class ResetPasswordResponse : BaseResponse
	{
        public ResetPassword data { get; set; }
        
		/// <summary>
		/// ResetPasswordRequest treats 0 or 200 as success and looks up any other value in the
		/// password result codes.
		/// </summary>
		public int code { get; set; }
		public string message { get; set; }
       
    }
    
    public class ResetPassword
	{
		public bool success { get; set; }
	}
}
