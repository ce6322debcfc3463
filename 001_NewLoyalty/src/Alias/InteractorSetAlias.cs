/*
 * Saves a user-chosen alias for a supply. SetAlias rejects a null or empty alias with a
 * field-error alert and returns false. Otherwise it builds a SetAliasRequest, with the alias in
 * descFornitura, and sends it as a PUT through the shared Connector. It then reduces the reply to
 * a single success flag.
 */
using NewLoyalty.Enumerators;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Proxy;
using NewLoyalty.Rest;
using NewLoyalty.ServiceError.Model;
using System.Net.Http;
using System.Threading.Tasks;

namespace NewLoyalty.Alias
{
	public class InteractorSetAlias
	{
		public InteractorSetAlias()
		{
		}

		private SetAliasRequest CreateRequest(string codeFornitura, string descFornitura, string commodity)
		{
			SetAliasRequest setAliasRequest = new SetAliasRequest();
			setAliasRequest.codeFornitura = codeFornitura;
			setAliasRequest.descFornitura = descFornitura;
			setAliasRequest.commodity = commodity;
			return setAliasRequest;
		}

		public async Task<bool> SetAlias(string codiceFornitura, string alias, string commodity)
		{
			if (string.IsNullOrEmpty(alias))
			{
				ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorCampi());
				return false;
			}
			string REQ_URL = "gestione webv1/forniture/alias";
			WebResponse webResponse = await Connector.Instance.WebRequestAsync<WebResponse>(HttpMethod.Put, REQ_URL, CreateRequest(codiceFornitura, alias, commodity), MicroservicesNames.WS, ErrorModel.ErrorAlias());
			// A null response counts as failure, the same as a reply whose service status is not
			// successful.
			return webResponse != null && webResponse.IsResponseWebServiceSuccess();
		}
	}
}
