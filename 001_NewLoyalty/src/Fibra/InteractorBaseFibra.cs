/*
 * Wraps the two backend calls of the fibre flow through the Connector singleton. GeneraToken sends
 * the account id as a query parameter to the fibre auth microservice and returns the token string,
 * or null when no typed data comes back. GetDispositivesConfigurations posts the service key,
 * supply code and app version to the device microservice. It returns the response only when it
 * carries typed data, null after an exception, and BaseResponse.DefaultResponse() otherwise, so
 * callers must check the Data type.
 */
using System;
using NewLoyalty.Models.REST.Responses;
using System.Threading.Tasks;
using System.Collections.Generic;
using NewLoyalty.Proxy;
using NewLoyalty.Enumerators;
using NewLoyalty.Fibra.autocomplete.Model.response;
using NewLoyalty.Managers;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Utils;
using NewLoyalty.Models.Rest;

namespace NewLoyalty.Fibra
{
	public class InteractorBaseFibra
	{
		public async Task<string> GeneraToken(string idAccount){
			var request = new Dictionary<string, string>{
				{ "idAccount", idAccount }
			};

			var response = await Connector.Instance.GetRequestAsync<ResponseGeneraToken> (request, "v1/generaToken", MicroservicesNames.AUTH_FIBRA, TypeRequest.ManualShowAlertWithStatus);
			if (response != null && response.Data != null && response.Data is ResponseGeneraToken) {
				var responseData = response.Data as ResponseGeneraToken;
				// The HTTP status is copied onto the data and handed to ManagementError, so status
				// errors reach the connector's alert handling. The token is still returned in that
				// case and may be null.
				responseData.Status = response.Status;
				Connector.Instance.ManagementError (string.Empty, responseData.Status, false, TypeRequest.ManualShowAlertWithStatus);
				return responseData.token;
			}
			return null;
		}

		public async Task<BaseResponse> GetDispositivesConfigurations(string chiaveServizio,string codiceFornitura, bool isContoTerzi){
			try{
				var request = new GetDispositivesConfRequest {
					content = new GetDispositivesConfRequest.DataContent {
						AppVersion = ServiceBoot.Instance.GetVersionManager.GetVersion(),
						ChiaveServizio = chiaveServizio,
						CodiceFornitura = codiceFornitura,
						IdHtml = "HTML_DYNAMIC",
						isContoTerzi = isContoTerzi,
						VersioneServizio = "2"
					}
				};

				var response = await Connector.Instance.PostRequestAsync <GetDispositivesConfResponse>("v1/getdispositivesconfigurations", request, MicroservicesNames.DISPOSITIVE, TypeRequest.ManualShowAlert);
				if (response != null && response.Data != null && response.Data is GetDispositivesConfResponse) {
					return response;
				}
			}catch(Exception ex){
				// An exception becomes null, which callers can tell apart from the default
				// response returned when the data is missing.
				Logger.Log (ex);
				return null;
			}
			return BaseResponse.DefaultResponse();
		}
	}
}
