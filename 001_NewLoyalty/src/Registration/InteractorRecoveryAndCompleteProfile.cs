/*
 * Wraps the backend calls used by the recovery and profile flows: OTP request and verification,
 * username lookup by personal id, username and password reset, account update, profile lookup and
 * password recovery. Each method builds a request, sends it through Connector.Instance, and maps
 * the reply to a value a presenter can branch on, usually null or an error result on failure.
 * State is shared through SessionManager.Instance: OtpRequest and RecoveryUsername write
 * RegisterRequest.Content.verificationId, which OtpVerify and ResetPasswordRequest read later, so
 * one of the first two must run before a verify or password reset. Reset failures are mapped
 * through result-code dictionaries in the app configuration into a title, description and
 * severity.
 */
using System.Threading.Tasks;
using NewLoyalty.Enumerators;
using NewLoyalty.Managers;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Models.Merge;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.Registration.UniqueId;

namespace NewLoyalty.Registration
{

	public class InteractorRecoveryAndCompleteProfile
	{ 
		/// <summary>
		/// Member names are sent as strings through ToString, so EMAIL goes out as "EMAIL";
		/// renaming a member changes the value sent to the server.
		/// </summary>
		public enum CONTACT_TYPE
		{ 			
			PHONE,
			EMAIL
		}
		/// <summary>
		/// Sent as the process field through ToString, so member names are the wire values.
		/// </summary>
		public enum PROCESS_TYPE
		{ 			
			RESET_USERNAME,
			RESET_PASSWORD,
			CHANGE_USERNAME,
			RESET_USERNAME_STEP2
		}
		enum OTP_REQUEST 
		{
			RESET_USERNAME
		}
		/// <summary>
		/// The contact is sent both as the contact and as the username; the optional token is
		/// passed through to the connector.
		/// </summary>
		public async Task<string> OtpRequest(string contact, CONTACT_TYPE contactType, PROCESS_TYPE processType, string token = null)
		{
			var request = new OTPRequest();
			request.Content = new OTPRequest.DataContent()
			{
				contact = contact,
				sessionId = SessionManager.Instance.SID.ToString(),
				channel = "EVVANIX_ENERGIA_APP",
				language = "it_IT",
				templateName = "OTP_TEMPLATE",
				group = "200",
				contactType = contactType.ToString(),
				process = processType.ToString(),
				username = contact
			};

			var response = await Connector.Instance.PostRequestAsync<OTPResponse>(
				"gestione unique idv2/otp/request",
				request,
				MicroservicesNames.REGISTRATION,
					TypeRequest.ManualShowAlert, 1000, token: token);

			// On success the verification id is stored in the session for OtpVerify and
			// ResetPasswordRequest; if the reply has no data the stored and returned id is null,
			// so the caller treats it like a failure.
			if (response != null && response.Data is OTPResponse && response.IsResponseSuccess())
			{
				SessionManager.Instance.RegisterRequest.Content.verificationId = (response.Data as OTPResponse).data?.verificationId;
				return SessionManager.Instance.RegisterRequest.Content.verificationId;
			}

			return null;
		}

		/// <summary>
		/// Recupero username.
		/// </summary>
        /// <returns>UIResponseUsernameList</returns>
        /// <param name="personalId">Codice fiscale.</param>
        /// <param name="sendOTP">If set to <c>true</c> send otp.</param>
        public async Task<UIResponseUsernameList> RecoveryUsername(string personalId, bool sendOTP = false)
		{
            var mapParams = new System.Collections.Generic.Dictionary<string, string>();
			mapParams.Add("personalId",personalId);
			// Sent as "TRUE" or "FALSE", since bool.ToString gives "True" or "False".
			mapParams.Add("sendOTP",sendOTP.ToString().ToUpper());
			mapParams.Add("personalIdCountry","IT");
			mapParams.Add("channel","EVVANIX_ENERGIA_APP");

			var response = await Connector.Instance.GetRequestAsync<UIResponseUsernameList>(
                mapParams,
				"gestione unique idv2/recovery/app/username",
				MicroservicesNames.IDENTITY,
					TypeRequest.ManualShowAlertWithStatus, 1000)
			;

			if (response != null && response.Data is UIResponseUsernameList)
			{
				var data = response.Data as UIResponseUsernameList;
				// Reset first; it is set to true only in the status "0" branch when a phone item
				// is added.
				data.ShowEditUsername = false;
				// Status "0" with accounts: only the first account is used, and data.accounts is
				// replaced by display items.
				if (response.Status != null && response.Status.code == "0" && data.accounts != null && data.accounts.Length>0)
				{
                    System.Collections.Generic.List<UIResponseUsername> list = new System.Collections.Generic.List<UIResponseUsername>();

                    UIResponseUsername usernameModel = new UIResponseUsername();
                    data.typeItemUsernamePage = UIResponseUsernameList.TypeItemUsernamePage.MIGRATED;
					usernameModel.title = "Email";
					usernameModel.value = data.accounts [0].email;
					usernameModel.phoneNumberReal = data.accounts [0].phoneNumberReal;
					usernameModel.emailReal = data.accounts [0].emailReal;
					list.Add(usernameModel);
                    bool b = false;
					// The phone item is added only when the number is non-empty and has no hyphen;
					// otherwise the page type becomes PHONE_NUMBER_NOT_FOUND and editing stays
					// off.
					if (!string.IsNullOrEmpty(data.accounts[0].phoneNumber) && !data.accounts[0].phoneNumber.Contains("-"))
					{
						UIResponseUsername item = new UIResponseUsername();
						item.title = "Numero di cellulare";
						item.value = data.accounts [0].phoneNumber;
                        SessionManager.Instance.RegisterRequest.Content.phoneNumberHide = item.value;
                        b = true;
                        list.Add(item);
					}
					else {
						data.typeItemUsernamePage = UIResponseUsernameList.TypeItemUsernamePage.PHONE_NUMBER_NOT_FOUND;
					}



					data.accounts = list.ToArray();
					data.ShowEditUsername = b;
					data.subTitle = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernameSubTitle;
					// These session values feed later steps: the verification id for OtpVerify,
					// PhoneNumberReal for OTP resend, and the masked values for on-screen text.
					SessionManager.Instance.RegisterRequest.Content.verificationId = data.verificationId;
					SessionManager.Instance.UserEmailReal = usernameModel.emailReal;
					SessionManager.Instance.PhoneNumberReal = usernameModel.phoneNumberReal;
					SessionManager.Instance.RegisterRequest.Content.emailHide = usernameModel.value;
					return data;
				}
				else if (response.Status != null && response.Status.code == "2" && data.accounts != null && data.accounts.Length>0)
				{
                    System.Collections.Generic.List<UIResponseUsername> list = new System.Collections.Generic.List<UIResponseUsername>();
					int i = 0;
					foreach(var us in data.accounts) {
						UIResponseUsername item = new UIResponseUsername();
						data.typeItemUsernamePage = UIResponseUsernameList.TypeItemUsernamePage.PHONE_NUMBER_NOT_FOUND;
						item.title = "Email";
						item.value = data.accounts [i].email;
						list.Add(item);
						i++;
					}

					data.accounts = list.ToArray();
					data.subTitle = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernameSubtitleNotMigrated;
                    return data;
				}
			}
			return null;
		}
        

		public async Task<OtpResult> OtpVerify(string otp)
		{
			var request = new OTPVerifyRequest();
			request.Content = new OTPVerifyRequest.DataContent()
			{
				verificationId = SessionManager.Instance.RegisterRequest.Content.verificationId,
				code = otp
			};

			var response = await Connector.Instance.PostRequestAsync<OTPVerifyResponse>(
				"gestione unique idv2/otp/verify",
				request,
				MicroservicesNames.REGISTRATION, 
					TypeRequest.AutomaticShowAlert, 1000);


			if (response != null && response.Data is OTPVerifyResponse)
			{
				var data = response.Data as OTPVerifyResponse;
				// A reply without a data block is an error; otherwise the success flag selects
				// otp_ok or otp_ko.
				if (data.data == null){
					return OtpResult.error;
				}
				else
				return data.data.success ? OtpResult.otp_ok : OtpResult.otp_ko;
			}
			else
			{
				return OtpResult.error;
			}
		}


		public async Task<ModelResultRecoveryAccessData> CallRecoveryUsername( ResetUsernameModelRequest resetUsernameModelRequest, string email = null, string personalId = null )
		{
			var response = await Connector.Instance.PostRequestAsync<ResetUsernameModelResponse>(
				"gestione unique idv1/reset-username",
				resetUsernameModelRequest,
				MicroservicesNames.PROVISIONING,
				TypeRequest.ManualShowAlert, 1000);
            
			if (response != null && response.Data is ResetUsernameModelResponse && response.IsResponseSuccess())
			{
				var data = response.Data as ResetUsernameModelResponse;

				// Codes 0 and 200 both count as success; any other code is mapped through the
				// configured result codes.
				if ( data.code == 0 || data.code == 200 )
				{
					return new ModelResultRecoveryAccessData(){ resetResult = ResetResult.Success };
				}
				else
				{
					return VerifyRecoveryUsernameResponseSuccessWithCode(data);
				}
			}
			else
			{
				return VerifyRecoveryUsernameResponseGenericError();
			}
		}

		private ModelResultRecoveryAccessData VerifyRecoveryUsernameResponseSuccessWithCode( ResetUsernameModelResponse resetUsernameModelResponse )
		{
			// The integer code is used as the lookup key, so 409 looks up "409"; a key missing
			// from the dictionary falls back to the "ERR_GENERICO_999" entry.
			string codeResult = string.IsNullOrEmpty( resetUsernameModelResponse.code.ToString() ) ? "ERR_GENERICO_999" : resetUsernameModelResponse.code.ToString();
			var dictionaryCodes = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernameResultCode;

			RecoveryAccessDataResultCode resultCode = null;

			if ( dictionaryCodes != null && !string.IsNullOrEmpty( codeResult ) )
			{
				dictionaryCodes.TryGetValue( codeResult, out resultCode );
				if ( resultCode == null ) dictionaryCodes.TryGetValue( "ERR_GENERICO_999", out resultCode );
			}

			// Only entries marked mandatory give Ko_mandatory and carry the analytics message;
			// otherwise the result is Ko_not_mandatory, and title and description are null when no
			// entry was found.
			if ( resultCode != null && resultCode.mandatory )
			{
				return new ModelResultRecoveryAccessData()
				{
					title = resultCode.titolo,
					description = resultCode.descrizione,
					resetResult = ResetResult.Ko_mandatory,
					analyticsMessage = resultCode.analyticsMessage
				};
			}
			else
			{
				return new ModelResultRecoveryAccessData()
				{
					title = resultCode?.titolo,
					description = resultCode?.descrizione,
					resetResult = ResetResult.Ko_not_mandatory
				};
			}
		}

		/// <summary>
		/// Success means the reset went through; the two failure values carry the configured
		/// mandatory flag.
		/// </summary>
		public enum ResetResult { Success, Ko_mandatory, Ko_not_mandatory }

		public class ModelResultRecoveryAccessData
		{
			public ResetResult resetResult { get; set; }
			public string title { get; set; }
			public string description { get; set; }
			public string analyticsMessage { get; set; }
		}
		/// <summary>
		/// The dictionary and its "ERR_GENERICO_999" entry must exist, because resultCode is read
		/// without a null check; transport or status failures are reported as Ko_mandatory.
		/// </summary>
		private ModelResultRecoveryAccessData VerifyRecoveryUsernameResponseGenericError()
		{
			var dictionaryCodes = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernameResultCode;
			RecoveryAccessDataResultCode resultCode = null;
			dictionaryCodes.TryGetValue( "ERR_GENERICO_999", out resultCode );

			return new ModelResultRecoveryAccessData()
			{ 
				title = resultCode.titolo,
				description = resultCode.descrizione,
				resetResult = ResetResult.Ko_mandatory
			};
		}


		public async Task<ModelResultRecoveryAccessData> ResetPasswordRequest(string username, string password, string otp)
		{
			var request = new ResetPasswordRequest();
			// The OTP goes out as code, together with the verification id saved in the session by
			// an earlier OTP request.
			request.Content = new ResetPasswordRequest.DataContent()
			{
				username = username,
				newPassword = password,
				code = otp,
				verificationId = SessionManager.Instance.RegisterRequest.Content.verificationId,
				metadata = new MetaData()
				{
					language = "it_IT",
					processChannel = "EVVANIX_ENERGIA_APP"
				}
			};

			var response = await Connector.Instance.PostRequestAsync<ResetPasswordResponse>(
				"gestione unique idv1/reset-password",
				request, 
				MicroservicesNames.PROVISIONING, 
				TypeRequest.ManualShowAlert, 1000);

			if (response != null && response.Data is ResetPasswordResponse && response.IsResponseSuccess() && response != null && response.Data is ResetPasswordResponse && response.IsResponseSuccess())
			{
				var data = response.Data as ResetPasswordResponse;

				// Same success rule as the username reset: code 0 or 200.
				if (data.code == 0 || data.code == 200)
				{
					return new ModelResultRecoveryAccessData() { resetResult = ResetResult.Success };
				}
				else
				{
					return VerifyRecoveryPasswordResponseSuccessWithCode(data);
				}
			}
			else
			{
				return VerifyRecoveryPasswordResponseGenericError();
			}
		}

		private ModelResultRecoveryAccessData VerifyRecoveryPasswordResponseSuccessWithCode(ResetPasswordResponse resetUsernameModelResponse)
		{
			string codeResult = string.IsNullOrEmpty(resetUsernameModelResponse.code.ToString()) ? "ERR_GENERICO_999" : resetUsernameModelResponse.code.ToString();
			var dictionaryCodes = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryPasswordResultCode;

			RecoveryAccessDataResultCode resultCode = null;

			if (dictionaryCodes != null && !string.IsNullOrEmpty(codeResult))
			{
				dictionaryCodes.TryGetValue(codeResult, out resultCode);
				if (resultCode == null) dictionaryCodes.TryGetValue("ERR_GENERICO_999", out resultCode);
			}

			if (resultCode != null && resultCode.mandatory)
			{
				return new ModelResultRecoveryAccessData()
				{
					title = resultCode.titolo,
					description = resultCode.descrizione,
					resetResult = ResetResult.Ko_mandatory,
					analyticsMessage = resultCode.analyticsMessage
				};
			}
			else
			{
				return new ModelResultRecoveryAccessData()
				{
					title = resultCode?.titolo,
					description = resultCode?.descrizione,
					resetResult = ResetResult.Ko_not_mandatory
				};
			}
		}

		/// <summary>
		/// Unlike the username counterpart, a transport or status failure here returns
		/// Ko_not_mandatory; the "ERR_GENERICO_999" entry must be present in the password result
		/// codes.
		/// </summary>
		private ModelResultRecoveryAccessData VerifyRecoveryPasswordResponseGenericError()
		{
			var dictionaryCodes = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryPasswordResultCode;
			RecoveryAccessDataResultCode resultCode = null;
			dictionaryCodes.TryGetValue("ERR_GENERICO_999", out resultCode);

			return new ModelResultRecoveryAccessData()
			{
				title = resultCode.titolo,
				description = resultCode.descrizione,
				resetResult = ResetResult.Ko_not_mandatory
			};
		}


		public async Task<OtpResult> UpdateDataAccount(RegistrationAccountRequest request)
		{
			// The "***" placeholder in the path is replaced with the evvanixId from the login
			// response, so a login response must be in the session.
			string url = "gestione unique idv2/account/***".Replace("***", SessionManager.Instance.loginResponse.evvanixId);
			var response = await Connector.Instance.PostRequestAsync<OTPVerifyResponse>(
				url,
				request,
				MicroservicesNames.REGISTRATION,
					TypeRequest.ManualShowAlert, 1000);

			if (response != null && response.Data != null && response.Data is OTPVerifyResponse)
			{
				var data = response.Data as OTPVerifyResponse;
				// The reply's data block is read directly, so a reply without it throws instead of
				// returning error; the success flag maps to otp_ok or otp_ko.
				return data.data.success ? OtpResult.otp_ok : OtpResult.otp_ko;
			}
			else
			{
				return OtpResult.error;
			}
		}

		public async Task<ProfileAccountResponse> CallProfileAccount( string contact, CONTACT_TYPE contactType )
		{
            var mapParams = new System.Collections.Generic.Dictionary<string, string>();

            // Sends exactly one query key, email or phoneNumber, chosen by the contact type.
            if ( contactType == CONTACT_TYPE.EMAIL )
            {
                mapParams.Add( key: "email", value: contact );
            }
            else
            {
                mapParams.Add( key: "phoneNumber", value: contact );
            }

			var response = await Connector.Instance.GetRequestAsync<ProfileAccountResponse>(
                mapParams,
				"gestione unique idv1/account",
				MicroservicesNames.PROFILE,
					TypeRequest.AutomaticShowAlert, 1000
			);
            
			if (response != null && response.Data is ProfileAccountResponse && response.IsResponseSuccess())
			{
				return response.Data as ProfileAccountResponse;
			}
            
			return null;
		}

		public async Task<bool> RecuperaPassword(string email)
		{
			var appVersionManager = Helper.Boot.ServiceBoot.Instance.GetVersionManager;
			var request = new RecuperaPasswordRequest()
			{
				Content = new RecuperaPasswordRequest.DataContent()
				{
					AppVer = appVersionManager.GetVersion(),
					address = email
				}
			};

			var response = await Connector.Instance.PostRequestAsync<RecuperaPasswordResponse>(
					   "v1/recuperapwd",
					   request,
					   MicroservicesNames.AUTHENTICATION,
							TypeRequest.ManualShowAlertWithStatus, 1000,
						   token: null);

			if (response != null && response.Data is RecuperaPasswordResponse && response.IsResponseSuccess())
			{
				return true;
			}
			else if(response != null && response.Status != null && response.Status.result != null && response.Status.result == "REC01"){
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
