/*
 * Sends the app version, a POD and a commodity to "v2/lettura" on the SUPPLY microservice and
 * returns the reply read as a LetturaResponse.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Helper;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Interface;
using NewLoyalty.Enumerators;
using NewLoyalty.Proxy;
using NewLoyalty.Lettura;
using NewLoyalty.Helper.Boot;

namespace NewLoyalty.Bollette.TopBollette
{
	public class BolletteInteractor : BaseInteractor
	{
		public BolletteInteractor()
		{
		}

		/// <summary>
		/// Reads the app version from ServiceBoot at every call, and asks the connector for the
		/// ManualShowAlert request type.
		/// </summary>
		public async Task<BaseResponse> GetLettura(string pod, string commodity)
		{
            IAppVersionManager appVersion = ServiceBoot.Instance.GetVersionManager;
            LetturaRequest request = new LetturaRequest
            {
                Content = new LetturaRequest.DataContent
                {
                    AppVer = appVersion.GetVersion(),
                    Pod = pod,
                    Commodity = commodity
                }
            };
            return await Connector.Instance.PostRequestAsync<LetturaResponse> ("v2/lettura", request, MicroservicesNames.SUPPLY, TypeRequest.ManualShowAlert);
		}

	}
}
