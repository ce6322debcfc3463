/*
 * Exposes logout to the web view layer by awaiting AccountInteractor.LogoutStatic and returning
 * its BaseResponse.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Account;

namespace NewLoyalty.WebViewFE
{
	public class WebViewFEInteractor
	{
        public WebViewFEInteractor()
		{
		}

        public async Task<BaseResponse> Logout() {
            return await AccountInteractor.LogoutStatic();
        }
    }
}
