/*
 * Drives the fibre activation web view from the native side. BridgeAppFibra takes each parsed
 * web-view event, hides the loader and records analytics. It then either answers the page with a
 * JavaScript call carrying session tokens, opens an OK or KO thank-you page built from app
 * configuration, or shows a service error whose dismissal closes the page. The view interface
 * carries out all navigation and script execution.
 */
using System;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using NewLoyalty.WebViewFE;
using Newtonsoft.Json;

namespace NewLoyalty.Models.Fibra
{
	public class FibraPresenter
	{
		string inputMocK;

		IFibra view;

		WebViewFEPresenter webViewFEPresenter;

		/// <summary>
		/// PrepareInputAccess nests these two templates to produce
		/// "javascript:EEMWAR.receive(&lt;json&gt;);".
		/// </summary>
		string script = "javascript:{0};";
		string libAction = "EEMWAR.receive({0})";

		public FibraPresenter(IFibra view, WebViewFEPresenter webViewFEPresenter)
		{
			this.view = view;
			this.webViewFEPresenter = webViewFEPresenter;
		}

		string PrepareInputAccess()
		{
			// Reset first, so a failure returns an empty string rather than the script from an
			// earlier call.
			inputMocK = string.Empty;

			try
			{
				FibraRequest request = new FibraRequest();
				request.accessToken = SessionManager.Instance.TokenFibra;
				request.channelKey = Constants.ChannelKey;
				request.idAccount = SessionManager.Instance.IdAccount;
				request.requestAction = GetStringForRequestAction(RequestAction.CONFIG_PROCESS);
				request.sourceChannel = "APP";
				request.loginToken = SessionManager.Instance.Token;
			
				// Null request fields are left out of the JSON instead of being sent as null.
				inputMocK = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
				Logger.Log("INPUT DA INVIARE: " + request.requestAction);
				// The JSON is passed as a format argument, so its braces are not read as format
				// placeholders.
				inputMocK = String.Format(script, String.Format(libAction, inputMocK));


			}
			catch (Exception e)
			{
				Logger.Log(e);
			}
			return inputMocK;
		}


		public void BridgeAppFibra(FibraResponse response)
		{
			// Hidden before dispatch, so every action, including unknown ones, clears the loading
			// state.
			view.Loader(false);
			Logger.Log("Procedura di react Fibra Elaboro: [" + response.action.ToString() + "] ");
			switch (response.action)
			{

				case FibraActionsEnumeration.startProcess:
					ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.AccessoFormAttivazione);
					// Answers the page's start event by sending the configuration request back
					// into the web view.
					view.EvaluateJavascript(PrepareInputAccess());
					break;
				case FibraActionsEnumeration.endWithErrorFinish:
					ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.AttivazioneFormKO);
					Logger.Log("endWithError esito " + response.parametri.esito);
					view.GoToThankYouPage(CreateKOTYPage());
					break;
				case FibraActionsEnumeration.endWithSuccess:
					ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.AttivazioneFormOK);
					view.GoToThankYouPage(CreateOKTYPage());
					break;
				case FibraActionsEnumeration.endWithError:
					// Unlike the other outcomes, this one records no analytics and opens no
					// thank-you page; the page closes when the alert's callback runs.
					ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(),
					delegate (Object sender, EventArgs e)
					{
						view.ClosePage();
					}, null, null);
					break;
				// Unrecognised actions, including notApplicable, are treated as a failed
				// activation.
				default:
					ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.AttivazioneFormKO);
					Logger.Log("endWithError default esito " + response.parametri.esito);
					view.GoToThankYouPage(CreateKOTYPage());
					break;

			}
		}

		public ThankYouModel CreateOKTYPage()
		{
			return new ThankYouModel
			{
				typeThankYouPage = TypeThankYouPage.OK_PAGE,
				FirstButton = SessionManager.Instance.AppConfig.app.fibra.typageFibra.button,
				CloseTypeEvent = CloseEventType.FIBRA,
				Title = SessionManager.Instance.AppConfig.app.fibra.typageFibra.titleInnescoOK,
				SubTitle = SessionManager.Instance.AppConfig.app.fibra.typageFibra.descInnescoOK
			};
		}

		public ThankYouModel CreateKOTYPage()
		{
			return new ThankYouModel
			{
				typeThankYouPage = TypeThankYouPage.KO_PAGE,
				FirstButton = SessionManager.Instance.AppConfig.app.fibra.typageFibra.buttonKO,
				CloseTypeEvent = CloseEventType.FIBRA,
				Title = SessionManager.Instance.AppConfig.app.fibra.typageFibra.titleInnescoKO,
				SubTitle = SessionManager.Instance.AppConfig.app.fibra.typageFibra.descInnescoKO

			};
		}




		/// <summary>
		/// Only CONFIG_PROCESS has a wire name; any other value yields an empty string.
		/// </summary>
		private string GetStringForRequestAction(RequestAction value)
		{
			switch (value)
			{
				case RequestAction.CONFIG_PROCESS:
					return "configProcess";
				default:
					return string.Empty;
			}
		}
	}
}
