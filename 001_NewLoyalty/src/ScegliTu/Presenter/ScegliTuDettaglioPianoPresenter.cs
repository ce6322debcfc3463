/*
 * Runs the confirmation screen for switching to a chosen plan. Init fills the labels from
 * AppConfig, bolds the plan texts and builds the time-band text. TapConfirmButton sends the
 * change, then shows a thank-you or KO page. The active plan is used only for analytics names,
 * with <b> tags stripped, and the fornitura code is sent as the user number.
 */
using NewLoyalty.Interface;
using System;
using System.Collections.Generic;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using NewLoyalty.Models;
using NewLoyalty.Models.Alert;
using NewLoyalty.ScegliTu.Interface;
using NewLoyalty.ScegliTu.Model;
using NewLoyalty.Utils;

namespace NewLoyalty.ScegliTu.Presenter
{
    public class ScegliTuDettaglioPianoPresenter
    {
        private IScegliTuDettaglioPiano _view;
		/// <summary>
		/// Captured when the presenter is created, so later config changes are not seen here.
		/// </summary>
		private AppConfig appConfig = SessionManager.Instance.AppConfig;
		private PianoScegliTu plan;
		private PianoScegliTu _activePlan;
		private ScegliTuInteractor interactorScegliTu;
		private string codiceFornitura;

		public ScegliTuDettaglioPianoPresenter(PianoScegliTu plan, PianoScegliTu activePlan ,IScegliTuDettaglioPiano view, string codiceFornitura)
		{
			this._view = view;
			this.plan = plan;
			this.codiceFornitura = codiceFornitura;
			this._activePlan = activePlan;
			interactorScegliTu = new ScegliTuInteractor();
		}

		public void Init()
		{
			// Replace strips every <b> and </b>, so names already wrapped by the list screen still
			// reach analytics as plain text.
			string activePlanName = _activePlan?.nomePiano?.Replace("<b>", string.Empty)?.Replace("</b>", string.Empty);
			string selectedPlanName = plan.nomePiano?.Replace("<b>", string.Empty)?.Replace("</b>", string.Empty);
			ConstantAnalytics.TracciaScegliTu(ConstantAnalytics.ScegliTuTrack.confermaNuovoPiano, activePlanName?.ToLower(), selectedPlanName?.ToLower(),"");

			this._view.SetTitleView(appConfig.app.scegli_tu_conferma_cambio_piano_title);
			this._view.SetSubTitle(appConfig.app.scegli_tu_conferma_cambio_piano_sub_title);
			this._view.SetFooterLabel(appConfig.app.scegli_tu_conferma_cambio_piano_footer);
			this._view.SetTitleActivePlan(appConfig.app.scegli_tu_conferma_cambio_piano_active_title);
			this._view.SetTitleContinueButton("Conferma");

			// Wrapping comes after the analytics call, so tracking gets the unwrapped name; each
			// further Init adds another pair of tags.
			plan.nomePiano = "<b>" + plan.nomePiano + "</b>";
			plan.descrizionePiano = "<b>" + plan.descrizionePiano + "</b>";
			this._view.SetTimeSlotsText(CreateTimeSlotText(plan.fasceOrarie));
			this._view.SetSelectedPlanCard(plan);
		}

		/// <summary>
		/// Builds one block per band: the description, a line break, the bold price and a line
		/// break, with an extra &lt;br&gt; between blocks. Bands "A" at "10" and "B" at "20" give
		/// "A&lt;br&gt; &lt;b&gt;10&lt;/b&gt; &lt;br&gt;&lt;br&gt;B&lt;br&gt; &lt;b&gt;20&lt;/b&gt;
		/// &lt;br&gt;". An empty list gives an empty string.
		/// </summary>
		private string CreateTimeSlotText(List<FasciaOraria> fasceOrarie)
		{
			string text = string.Empty;
			for (int index = 0; index < fasceOrarie.Count; index++)
			{
				var fascia = fasceOrarie[ index ];
				text = text + fascia.descrizione_fascia + "<br> <b>" + fascia.prezzo + "</b> <br>";
				if (index != fasceOrarie.Count - 1)
				{
					text += "<br>";
				}
			}
			return text;
		}

		public void TapConfirmButton()
		{
			// The task is not awaited and its continuation does nothing; CambioPianoScegliTu
			// catches and logs its own exceptions.
			CambioPianoScegliTu().ContinueWith((arg) =>
			{
				// No action
			});
		}

		async System.Threading.Tasks.Task CambioPianoScegliTu()
		{
			try
			{
				var numeroUtente = this.codiceFornitura;
				var stepProcess = "Conferma";
				// Read here but not passed to the request, which is sent with null in that
				// argument; missing personal data does not stop the change.
				var codiceFiscale = SessionManager.Instance.datiAnagraficiResponse?.cf;

				_view?.Loader(true);
				// Sends the stored fornitura code as the user number, the fixed step "Conferma"
				// and the selected plan id.
				var response = await interactorScegliTu?.CambioPianoScegliTu(numeroUtente, stepProcess, null, plan?.idPiano);
				_view?.Loader(false);

				var thankyouOrKo = new ThankYouModel();
				thankyouOrKo.CloseTypeEvent = CloseEventType.PIANO_SCEGLI_TU;

				var activePlanName = _activePlan?.nomePiano?.Replace("<b>", string.Empty)?.Replace("</b>", string.Empty);
				var selectedPlanName = plan?.nomePiano?.Replace("<b>", string.Empty)?.Replace("</b>", string.Empty);

				// A null response counts as failure and shows the KO page with the scegli_tu_kop
				// texts; success uses the scegli_tu_typ texts.
				if (response != null && response.IsResponseSuccess())
				{
					thankyouOrKo.typeThankYouPage = TypeThankYouPage.OK_PAGE;
					thankyouOrKo.FirstButton = appConfig.app.scegli_tu_typ_cta_label;
					thankyouOrKo.Title = appConfig.app.scegli_tu_typ_title;
					thankyouOrKo.SubTitle = appConfig.app.scegli_tu_typ_description;
					// Unlike Init, these names are sent without lower-casing.
					ConstantAnalytics.TracciaScegliTu(ConstantAnalytics.ScegliTuTrack.cambioPianoEsitoOk, activePlanName, selectedPlanName,"");
				}
				else
				{
					thankyouOrKo.typeThankYouPage = TypeThankYouPage.KO_PAGE;
					thankyouOrKo.FirstButton = appConfig.app.scegli_tu_kop_cta_label;
					thankyouOrKo.Title = appConfig.app.scegli_tu_kop_title;
					thankyouOrKo.SubTitle = appConfig.app.scegli_tu_kop_description;
					// Only the KO event carries the server status description as its fourth
					// argument.
					ConstantAnalytics.TracciaScegliTu(ConstantAnalytics.ScegliTuTrack.cambioPianoEsitoKO, activePlanName, selectedPlanName, response?.Status?.description);
				}

				_view.ShowTYPOrKOP(thankyouOrKo);

			}
			catch (Exception ex)
			{
				NewLoyalty.Utils.Logger.Log(ex);
			}
		}
    }

}
