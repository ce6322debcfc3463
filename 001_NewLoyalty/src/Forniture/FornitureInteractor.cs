/*
 * Offers asynchronous fetches of the customer's cards and of GetStaticAnagrafica data. Each one
 * passes straight through to the shared Rest.BackgroundRequest singleton with the ManualShowAlert
 * request type. The response object comes back unchanged, so any null or error handling is left to
 * the caller and to the alert behaviour that request type selects.
 */
using NewLoyalty.Enumerators;
using NewLoyalty.Forniture.Model;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.ServiceError.Model;
using System;
using System.Threading.Tasks;

namespace NewLoyalty.Forniture
{
    public class FornitureInteractor : BaseInteractor
    {
        public FornitureInteractor()
        {
        }

        FornitureRequest CreateRequest()
        {
            var version = ServiceBoot.Instance.GetVersionManager;
            var request = new FornitureRequest()
            {
                Content = new FornitureRequest.DataContent()
                {
                    AppVer = version.GetVersion()
                }
            };

            return request;
        }

        /// <summary>
        /// Awaits RequestCard and returns its CardResponse as is; nothing is cached on the
        /// interactor.
        /// </summary>
        public async Task<CardResponse> GetCards()
        {
            var response = await Rest.BackgroundRequest.Instance.RequestCard(Proxy.TypeRequest.ManualShowAlert);
            return response;
        }

		public void VerificaFattibilita(string POD)
		{
		}

		public void GetFasciaBase(string POD, string dataGiorno)
		{
		}

		public void GetFasciaGiornaliera(string POD, string dataDa, string dataA)
		{
		}

		public void GetDatiConsumo(string POD, string dataGiorno)
		{
		}

		public void SalvaFasciaBase()
		{
		}

		public void SalvaFasciaGiornaliera()
		{
		}

		public void ResetFasce()
		{
		}

		public async Task<BaseResponse> GetAnagrafica()
        {
            var response = await Rest.BackgroundRequest.Instance.GetStaticAnagrafica(Proxy.TypeRequest.ManualShowAlert);
            return response;
        }
    }
}
