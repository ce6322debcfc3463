/*
 * Builds availability requests for the support chat and VoIP features and posts them to the CHAT
 * microservice through Connector. Each method picks the pre-login or post-login endpoint by
 * checking whether the session token is empty. The chat and VoIP checks share the same request and
 * response types and differ only in the caller value they send. Every method returns the response
 * only when it is non-null, reports success and carries Data of the expected type; otherwise it
 * returns BaseResponse.DefaultResponse().
 */
using NewLoyalty.Supporto.Model;
using System.Threading.Tasks;

namespace NewLoyalty.Supporto
{
    public class SupportoInteractor
    { 		
		private static SupportoInteractor instance;
		/// <summary>
		/// Created on first access and shared afterwards, like RestService.Instance.
		/// </summary>
		public static SupportoInteractor Instance
		{
			get
			{
				if (instance == null) 
				{					
					instance = new SupportoInteractor();
				}
				return instance;
			}
		}

		public async Task<NewLoyalty.Models.REST.Responses.BaseResponse> CheckAgentsAvailability()
		{
			CheckAgentsAvailabilityRequest request = new CheckAgentsAvailabilityRequest();
			var content = new CheckAgentsAvailabilityRequest.DataContent();
			content.system = "APPBEE";
			// The value sent depends on login state: an empty or null token sends
			// "ChatdaAppPrelogin", and any other token sends "ChatdaApp".
			content.vag = !string.IsNullOrEmpty(Managers.SessionManager.Instance.Token) ? "ChatdaApp" : "ChatdaAppPrelogin";
			content.tipoChatDescr = "chat";
			request.Content = content;
            // The token is read again here, separately from the check above, to choose between the
            // post-login and prelogin URLs.
            string path = !string.IsNullOrEmpty(Managers.SessionManager.Instance.Token) ? "voip/v1/dispoperatori" : "voip/v1/prelogin/dispoperatori";
            var response = await Proxy.Connector.Instance.PostRequestAsync<CheckAgentsAvailabilityResponse>(path, request, Enumerators.MicroservicesNames.CHAT, Proxy.TypeRequest.ManualShowAlertWithStatus, timeMock:1000);
			// Failing any of these checks, including Data being some other type, falls through to
			// the default response.
			if (response != null && response.IsResponseSuccess() && response.Data !=null && response.Data is CheckAgentsAvailabilityResponse)
			{				
				return response;
			}
			return Models.REST.Responses.BaseResponse.DefaultResponse();
		}

		public async Task<NewLoyalty.Models.REST.Responses.BaseResponse> CheckChatAvailability()
		{
			CheckChatAvailabilityRequest request = new CheckChatAvailabilityRequest();
			var content = new CheckChatAvailabilityRequest.DataContent();
			// This test is the reverse of the other methods: an empty token gives "chatPre", and a
			// present token gives "chatPost".
			content.sistemaChiamante = string.IsNullOrEmpty(Managers.SessionManager.Instance.Token) ? "chatPre" : "chatPost";
			request.Content = content;
			// The path comes from sistemaChiamante rather than from a fresh token read, so the
			// caller value and the URL always agree.
			string path = content.sistemaChiamante.Equals("chatPost") ? "voip/v1/hermesparametri" : "voip/v1/prelogin/hermesparametri";
			var response = await Proxy.Connector.Instance.PostRequestAsync<CheckChatAvailabilityResponse>(path, request, Enumerators.MicroservicesNames.CHAT, Proxy.TypeRequest.ManualShowAlertWithStatus, timeMock:1000);
			if (response != null && response.IsResponseSuccess() && response.Data !=null && response.Data is CheckChatAvailabilityResponse)
			{				
				return response;
			}
			return Models.REST.Responses.BaseResponse.DefaultResponse();
		}

		public async Task<NewLoyalty.Models.REST.Responses.BaseResponse> CheckVoipAvailability()
		{
			CheckChatAvailabilityRequest request = new CheckChatAvailabilityRequest();
			var content = new CheckChatAvailabilityRequest.DataContent();
			// The caller value is fixed whatever the login state, and only the path below depends
			// on the token.
			content.sistemaChiamante = "voipApp";
			request.Content = content;
			string path = !string.IsNullOrEmpty(Managers.SessionManager.Instance.Token) ? "voip/v1/hermesparametri" : "voip/v1/prelogin/hermesparametri";
			var response = await Proxy.Connector.Instance.PostRequestAsync<CheckChatAvailabilityResponse>(path, request, Enumerators.MicroservicesNames.CHAT, Proxy.TypeRequest.ManualShowAlertWithStatus, timeMock:1000);
			if (response != null && response.IsResponseSuccess() && response.Data !=null && response.Data is CheckChatAvailabilityResponse)
			{				
				return response;
			}
			return Models.REST.Responses.BaseResponse.DefaultResponse();
		}
	}
}
