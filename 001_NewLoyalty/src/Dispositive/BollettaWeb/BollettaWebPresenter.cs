using NewLoyalty.Enumerators.Dispositive;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Helper.Dispositive;
using NewLoyalty.Managers.Dispositive;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Models.Rest;
using NewLoyalty.Utils;
using System;
using System.Threading.Tasks;

namespace NewLoyalty.Dispositive.BollettaWeb
{
	/// <summary>
	/// Drives the web-bill screen. OnViewReady logs a landing event and loads the supply's
	/// dispositive configuration. On success, CreaModelAttivaBolletta builds a model from the
	/// card's activation flag and the response, keeps it in the model field and pushes it to the
	/// view. TapCta later reads that stored model to configure a SalesForceContainer for modify,
	/// activate or revoke, so a tap before the load completes passes null values. A failed load
	/// shows a service-unavailable alert, and dismissing it closes the page.
	/// </summary>
	public class BollettaWebPresenter
	{
		private readonly IBollettaWeb iview;
		private BollettaWebModel model;

		public BollettaWebPresenter(IBollettaWeb iview)
		{
			this.iview = iview;
		}

		public void OnViewReady(Card card)
		{
			ConstantAnalytics.LandingPageBollettaWeb();
			// The load is not awaited; the empty continuation only detaches the task.
			GetDispositiveConf(card).ContinueWith(delegate
			{
			});
		}

		public string TitleDefault()
		{
			return "Bolletta web";
		}

		/// <summary>
		/// Every choice keys on card.isBollettaWebActivated. When active, the button says
		/// "Modifica", the footer offers deactivation and email and phone come from the response.
		/// When inactive, the button says "Attiva" and the footer and contacts are empty. The
		/// method also overwrites the presenter's model field, which the tracking and container
		/// builders read.
		/// </summary>
		private BollettaWebModel CreaModelAttivaBolletta(GetDispositivesConfResponse dispositiveResponse, Card card)
		{
			if (card == null)
			{
				return null;
			}
			model = new BollettaWebModel();
			model.statoBollettaWeb = ((!card.isBollettaWebActivated) ? StatoBollettaWeb.DaAttivare : StatoBollettaWeb.Attivata);
			model.titleSection = ((!card.isBollettaWebActivated) ? "Attiva Bolletta Web" : "Bolletta Web è attiva");
			model.title = "Bolletta Web è la soluzione che ti fa risparmiare tempo.";
			model.subTitle = "Stai ricevendo le tue bollette e le notifiche di emissione a questi contatti:";
			model.desc = "Rinunci al cartaceo e ricevi velocemente le tue bollette al tuo indirizzo di posta elettronica.";
			model.buttonDispositiva = ((!card.isBollettaWebActivated) ? "Attiva" : "Modifica");
			model.buttonFooter = ((!card.isBollettaWebActivated) ? string.Empty : "Voglio disattivare il servizio");
			model.email = ((!card.isBollettaWebActivated) ? string.Empty : dispositiveResponse?.IndirizzoEmail);
			model.cell = ((!card.isBollettaWebActivated) ? string.Empty : dispositiveResponse?.Cellulare);
			model.CodiceFornitura = card.codiceFornitura;
			model.Commodity = card.commodity;
			model.DispositiveResponse = dispositiveResponse;
			model.isRevoca = card.isBollettaWebActivated;
			return model;
		}

		/// <summary>
		/// Any state other than Attivata or DaAttivare, including Revoca, falls back to the revoke
		/// CTA.
		/// </summary>
		private TrackingModel CreateTrackingModel(StatoBollettaWeb stato)
		{
			TrackingModel.CTA cTA = TrackingModel.CTA.REVOCA_BOLLETTA_WEB;
			if (stato == StatoBollettaWeb.Attivata)
			{
				cTA = TrackingModel.CTA.MODIFICA_BOLLETTA_WEB;
			}
			else if (stato == StatoBollettaWeb.DaAttivare)
			{
				cTA = TrackingModel.CTA.ATTIVA_BOLLETTA_WEB;
			}
			// Commodity comes from the stored model and is null if no model has been built yet.
			return new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.BOLLETTA_WEB, cTA, model?.Commodity);
		}

		private SalesForceContainer CreateSaleFoceContainer(SFWebViewSettings settingsAtt, TrackingModel trackingModel, string tipoOperazione)
		{
			// Uses the same service number 2 that GetDispositiveConf passes to GetChiaveServizio.
			SalesForceContainer salesForceContainer = new SalesForceContainer(2, settingsAtt);
			salesForceContainer.ConfigBollettaWeb(model?.CodiceFornitura, model?.email, model?.cell, tipoOperazione, model?.DispositiveResponse, trackingModel);
			return salesForceContainer;
		}

		public void TapCta(StatoBollettaWeb statoBollettaWeb)
		{
			// Returns early when ClickManager refuses the click for this presenter's key.
			if (!ClickManager.CanClick(ToString()))
			{
				return;
			}
			TrackingModel trackingModel = CreateTrackingModel(statoBollettaWeb);
			// Each known state picks a title, an operation type (Modifica, Attivazione or Revoca)
			// and a view method. Any other state does nothing further, although a tracking model
			// has already been built.
			if (statoBollettaWeb == StatoBollettaWeb.Attivata)
			{
				SFWebViewSettings settingsAtt = new SFWebViewSettings(SectionColor.MAGENTA, "MODIFICA BOLLETTA WEB");
				SalesForceContainer devtinationMBFModify = CreateSaleFoceContainer(settingsAtt, trackingModel, "Modifica");
				iview.ModificaBollettaWeb(devtinationMBFModify);
			}
			else if (statoBollettaWeb == StatoBollettaWeb.DaAttivare)
			{
				SFWebViewSettings settingsAtt2 = new SFWebViewSettings(SectionColor.MAGENTA, "ATTIVA BOLLETTA WEB");
				SalesForceContainer devtinationMBFModify2 = CreateSaleFoceContainer(settingsAtt2, trackingModel, "Attivazione");
				iview.AttivaBollettaWeb(devtinationMBFModify2);
			}
			else if (statoBollettaWeb == StatoBollettaWeb.Revoca)
			{
				SFWebViewSettings settingsAtt3 = new SFWebViewSettings(SectionColor.MAGENTA, "REVOCA BOLLETTA WEB");
				SalesForceContainer devtinationMBFModify3 = CreateSaleFoceContainer(settingsAtt3, trackingModel, "Revoca");
				iview.RevocaBollettaWeb(devtinationMBFModify3);
			}
		}

		public async Task GetDispositiveConf(Card card)
		{
			if (card == null)
			{
				Logger.Log("BollettaWebPresenter - Card is null");
				return;
			}
			iview.Loader(true);
			// The configuration is requested by service key 2 and the card's supply code.
			GetDispositivesConfResponse dispositiveResponse = await SalesForceManager.GetDispositivesConfigurations(SalesForceHelper.GetChiaveServizio(2), card?.codiceFornitura);
			iview.Loader(false);
			// A non-null response builds and shows the model. Otherwise an alert is shown unless
			// one is already visible, and its dismissal runs HandleEventHandler.
			if (dispositiveResponse != null && dispositiveResponse != null)
			{
				BollettaWebModel item = CreaModelAttivaBolletta(dispositiveResponse, card);
				iview.UpdateView(item);
			}
			else if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
			{
				ServiceBoot.Instance.GetErrorManager.ShowAlert(NewLoyalty.ServiceError.Model.ErrorModel.ErrorServiziNonDisponibile(), HandleEventHandler);
			}
		}

		private void HandleEventHandler(object sender, EventArgs e)
		{
			iview.ClosePage();
		}
	}
}
