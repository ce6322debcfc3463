/*
 * Opens the fibre web page in the app's web view once an account id and a token are obtained.
 * GoToFibraWeb shows the loader and asks InteractorBaseFibra for the device configuration of the
 * fibre service key. It takes AccountId from that configuration, requests a token for it, and then
 * hides the loader. On success it stores both values in SessionManager, builds the URL, runs the
 * caller's action and opens the page. Otherwise it shows the generic "services unavailable" alert.
 */
using System;
using NewLoyalty.Presenter;
using NewLoyalty.Utils.Core;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Managers;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Helper.Dispositive;
using NewLoyalty.Models.Rest;
using NewLoyalty.ServiceError.Model;
using System.Threading.Tasks;

namespace NewLoyalty.Fibra
{
	public class FibraBasePresenter : BaseNavigatorPresenter
	{
		readonly IBaseView Iview;
		readonly InteractorBaseFibra BaseInteractor;

		public FibraBasePresenter (IBaseView Iview)
		{
			this.Iview = Iview;
			this.BaseInteractor = new InteractorBaseFibra ();
		}

		public async Task GoToFibraWeb(Action action){
			Iview.Loader (true);
			// Starts empty rather than null, so the token request still runs, with an empty id,
			// when the configuration call fails or returns no typed data.
			var idAccount = "";
			var responseDispositiveConf = await this.BaseInteractor.GetDispositivesConfigurations(SalesForceHelper.GetChiaveServizio(Recap.RecapType.FIBRE),null,false);
			if(responseDispositiveConf != null && responseDispositiveConf.Data is GetDispositivesConfResponse){
				GetDispositivesConfResponse dispositivesConf = (responseDispositiveConf.Data as GetDispositivesConfResponse);
				idAccount = dispositivesConf.AccountId;
			}
			var responseToken =  await this.BaseInteractor.GeneraToken(idAccount);
			Iview.Loader (false);
			// Success needs only a non-null account id and token; the token's content is not
			// checked.
			if(idAccount != null && responseToken != null){
				SessionManager.Instance.IdAccount = idAccount;
				SessionManager.Instance.TokenFibra = responseToken;
				
				string url = UrlKeys.GetFibraUrl;
				// The analytics visitor parameters are appended first, then the app campaign id,
				// then the channel and user UPN query pairs, which assume the URL already has a
				// query string.
				url = ServiceBoot.Instance.GetAnalyticsManager.VisitorAppend(url);
				url = ConstantAnalytics.AddAppCid (url, ConstantAnalytics.TypeAddAppCid.AppCidFibraMsg, "attivazione_fibra");
				url = url + "&channel=app&upnApp="+SessionManager.Instance.loginResponse.userUPN;
				if (Constants.AddTestBusiness)
					url = url + "&testBusiness=true";
				// The caller's action runs only on the success path, just before the web view
				// opens.
				action();
				Home.Presenter.HomePresenter.Instance.OpenWebView(url,SessionManager.Instance.AppConfig.app.fibra.reactFibra.titlePage);
			}else{
				// Skips the alert when another one is already on screen, so errors are not
				// stacked.
				if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible()) {
					ServiceBoot.Instance.GetErrorManager.ShowAlert (ErrorModel.ErrorServiziNonDisponibile (), null, null);
				}
			}
		}
	}
}
