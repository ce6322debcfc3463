/*
 * Wraps two service calls that return BaseResponse. GetDispositivesConfigurations posts the supply
 * and service keys to the dispositive microservice and returns the whole response wrapper on
 * success. GetPropertiesBy asks the utility microservice for one property category and returns the
 * cast payload instead. Callers therefore get different shapes from the two methods, and need to
 * check the type.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Enumerators;
using NewLoyalty.Enumerators.Dispositive;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Models.Rest;
using NewLoyalty.Proxy;
using NewLoyalty.Utils;

namespace NewLoyalty.Dispositive.Services
{
    public class DispositiveInteractor : BaseInteractor
    {
        /// <summary>
        /// Returns the response wrapper itself, not its Data, when the payload is a
        /// GetDispositivesConfResponse. Returns null when an exception is caught, and the default
        /// response in every other case.
        /// </summary>
        public async Task<BaseResponse> GetDispositivesConfigurations(string chiaveServizio, string codiceFornitura, bool isContoTerzi)
        {
            try
            {
                var request = new GetDispositivesConfRequest()
                {
                    content = new GetDispositivesConfRequest.DataContent()
                    {
                        AppVersion = ServiceBoot.Instance.GetVersionManager.GetVersion(),
                        ChiaveServizio = chiaveServizio,
                        CodiceFornitura = codiceFornitura,
                        IdHtml = "HTML_DYNAMIC",
                        isContoTerzi = isContoTerzi,
                        VersioneServizio = "2"
                    }
                };

                var response = await Connector.Instance.PostRequestAsync<GetDispositivesConfResponse>("v1/getdispositivesconfigurations", request, MicroservicesNames.DISPOSITIVE, TypeRequest.ManualShowAlert);
                if (response != null && response.Data != null && response.Data is GetDispositivesConfResponse)
                {
                    return response;
                }
            }
            catch (Exception exc)
            {
                // Logs the whole exception and returns null, unlike the unusable-payload path
                // below.
                Logger.Log(exc);
                return null;
            }
            // Reached when the response, its Data or its payload type does not match.
            return BaseResponse.DefaultResponse();
        }


        public async Task<BaseResponse> GetPropertiesBy(EnPropertyCategoryEnum category)
        {
            try
            {
                IAppVersionManager _device =  ServiceBoot.Instance.GetVersionManager;
				var request = new GetPropertiesRequest()
                {
                    Data = new GetPropertiesRequest.DataContent()
                    {
                        AppVer = _device.GetVersion(),
                        Categoria = EnPropertyCategoryMethods.GetStringvalue(category)
                    }
                };
				var result = await Connector.Instance.PostRequestAsync<GetPropertiesResponse>("v1/getproperties", request,
													 MicroservicesNames.UTILITY, TypeRequest.ManualShowAlert);
				if (result != null && result.Data != null && result.Data is GetPropertiesResponse)
				{
					// Returns the payload cast to GetPropertiesResponse rather than the wrapper.
					return (GetPropertiesResponse)result.Data;
				}
			}
			catch (Exception ex)
			{
				// Only the message is logged, and execution falls through to the default response,
				// so an exception and an unusable payload give the same result.
				Logger.Log(ex.Message);
			}
			return BaseResponse.DefaultResponse();
			}
        }
    }
