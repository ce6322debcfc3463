using NewLoyalty.Home.Model;
using NewLoyalty.Helper;
using NewLoyalty.Rest;
using System.Threading.Tasks;

namespace NewLoyalty.Home.Interactor
{
	/// <summary>
	/// Fetches the GetVisoreResponse through BackgroundRequest for the given request type and
	/// returns it unchanged, null included.
	/// </summary>
	public class HomeInteractor : BaseInteractor
	{
		public HomeInteractor()
		{
		}

		public async Task<GetVisoreResponse> GetVisore(Proxy.TypeRequest typeRequest)
        {
            GetVisoreResponse result = await BackgroundRequest.Instance.BackgroundGetVisore(typeRequest);
            if (result != null)
			{
				return result;
			}
			return null;
		}
	}
}
