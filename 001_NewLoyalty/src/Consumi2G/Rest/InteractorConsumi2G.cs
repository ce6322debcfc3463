/*
 * Asks the QUERY microservice, through the shared Connector, whether a supply point passes a 2G
 * precheck, and fetches its hourly and daily consumption for a validity range. Each method wraps
 * its arguments in a request content object and posts it to a fixed endpoint.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Enumerators;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;

namespace NewLoyalty.Consumi2G.Rest
{
	public class InteractorConsumi2G
	{
		/// <summary>
		/// Created on the first read of Instance and reused afterwards.
		/// </summary>
		private static InteractorConsumi2G instance;

		public static InteractorConsumi2G Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new InteractorConsumi2G();
				}
				return instance;
			}
		}

		public async System.Threading.Tasks.Task<bool> GetPrecheck2G(string pod, string userNumber)
		{
			var request = new RequestPrecheck2G()
			{
				content = new RequestPrecheck2G.DataContent() {
					Pod = pod,
					UserNumber = userNumber
				}

			};

			var endpoint = "gestione 2gv1/precheck2G";


			var responseObject = await Connector.Instance.PostRequestAsync<ResponsePrecheck2G>(endpoint, request, MicroservicesNames.QUERY, TypeRequest.ManualShowAlertWithStatus);

			// A null reply, null Data or Data of another type gives false; otherwise the server's
			// result flag is returned.
			return (responseObject != null && responseObject.Data != null && responseObject.Data is ResponsePrecheck2G) ? (responseObject.Data as ResponsePrecheck2G).result : false;
		}


		public async System.Threading.Tasks.Task<BaseResponse> AggregateConsumption(
			string pod, 
			string userNumber, 
			string validityFrom, 
			string validityTo)
		{
			var request = new RequestAggregateConsumption()
			{
				content = new RequestAggregateConsumption.DataContent()
				{
					Pod = pod,
					UserNumber = userNumber,
					ValidityFrom = validityFrom,
					ValidityTo = validityTo,
					RuleReferenceIDs = new List<string>() {
							"hourlyConsumption" ,
							"dailyConsumption"
					}
				}
			};

			var endpoint = "gestione 2gv1/aggregateConsumption";


			var responseObject = await Connector.Instance.PostRequestAsync<ResponseAggregateConsumption>(endpoint, request, MicroservicesNames.QUERY, TypeRequest.ManualShowAlertWithStatus);

			if (responseObject != null)
			{
				return responseObject;
			}
			else
			{
				// A null reply is replaced by BaseResponse.DefaultResponse() rather than passed to
				// the caller.
				return BaseResponse.DefaultResponse();
			}

		}
	}
}
