/*
 * Runs the plan-choice screen. Init sets the labels and a disabled continue button. SetupCell then
 * splits the plans into the active one and the "non attivo" selectable ones, bolds their texts and
 * builds the selectable-plans heading. A tap on a plan either selects it and enables continue or,
 * when the constructor got a KO result, shows that result as an alert. Continue opens the detail
 * view with the selected plan and the fornitura code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using NewLoyalty.Models;
using NewLoyalty.Models.Alert;
using NewLoyalty.ScegliTu.Interface;
using NewLoyalty.ScegliTu.Model;

namespace NewLoyalty.ScegliTu.Presenter
{
	public class ScegliTuPresenter
	{
		private IScegliTuView _view;
		private AppConfig appConfig = SessionManager.Instance.AppConfig;
		private List<PianoScegliTu> _listPlan = new List<PianoScegliTu>();
		private PianoScegliTu selectedPlan;
		private PianoScegliTu activePlan;
		private List<PianoScegliTu> activablePlanList = new List<PianoScegliTu>();
		private string codiceFornitura = string.Empty;
		/// <summary>
		/// Non-null means no plan may be chosen: every selectable plan is marked KO and disabled,
		/// and each tap shows this title and description.
		/// </summary>
		private ScegliTuResult esitoScegliTuModelKo;

		public ScegliTuPresenter(IScegliTuView view, List<PianoScegliTu> listPlan, string codiceFornitura, ScegliTuResult esitoScegliTuModelKo)
		{
			this._view = view;
			this._listPlan = listPlan;
			this.codiceFornitura = codiceFornitura;
			this.esitoScegliTuModelKo = esitoScegliTuModelKo;
		}

		public void Init()
		{
			this._view.SetTitleView(appConfig.app.ScegliTu_CambioPiano_Title);
			this._view.SetSubTitle(appConfig.app.ScegliTu_subtitle);
			this._view.SetFooterLabel(appConfig.app.ScegliTu_footer);
			this._view.SetColorContinueButton(ColorApp.MAGENTA);
			// Starts disabled at half opacity, so continue stays off until an enabled plan tap
			// turns it on.
			this._view.EnableContinueButton(false, 0.5);
			this._view.SetTitleContinueButton("Continua");
			this.SetupCell();
		}

		private void SetupCell()
		{
			// Find returns the first plan whose stato is "attivo" in any case; if there is none,
			// activePlan stays null and no active-plan card is set.
			activePlan = this._listPlan?.Find(e => string.Equals(e.stato, "attivo", StringComparison.OrdinalIgnoreCase));
			string nomePiano = activePlan?.nomePiano?.Replace("<b>", string.Empty).Replace("</b>", string.Empty);
			ConstantAnalytics.TracciaScegliTu(ConstantAnalytics.ScegliTuTrack.cambioPiano, nomePiano?.ToLower(),"","");
			this._view.SetTitleActivePlan(appConfig.app.ScegliTu_active_title);

			if (activePlan != null)
			{
				activePlan.nomePiano = "<b>" + activePlan.nomePiano + "</b>";
				this._view.SetActivePlan(activePlan, "#CCCCCC");
			}

			// Where gives null only when _listPlan is null; the heading then stays empty and an
			// empty list goes to the view.
			var pianoOption = this._listPlan?.Where(e => string.Equals(e.stato, "non attivo", StringComparison.OrdinalIgnoreCase));
			string activablePlanTitle = string.Empty;
			if (pianoOption != null)
			{
				// Each run appends to activablePlanList and wraps the names again, so the list is
				// right only when Init runs once.
				foreach (var piano in pianoOption)
				{
					piano.nomePiano = "<b>" + piano.nomePiano + "</b>";
					piano.descrizionePiano = "<b>" + piano.descrizionePiano + "</b>";
					this.activablePlanList.Add(piano);
				}

				string text = "";
				// One plan fills {0} with the single-plan fragment. Otherwise the count fills the
				// x-plan fragment: 3 plans give ConvertNumberToText's word for 3, or "3" if
				// conversion fails. That fragment then fills ScegliTu_ActivablePlan; zero plans
				// also take this branch.
				if (activablePlanList.Count == 1)
				{
					text = this.appConfig.app.ScegliTu_ActivablePlan.Replace("{0}", this.appConfig.app.ScegliTu_partial_single_plan);
				}
				else
				{
					string countResult = "";
					var cont = this.activablePlanList.Count;
					if (!Utils.ConvertNumber.ConvertNumberToText(cont, out countResult))
					{
						countResult = cont.ToString();
					}
					string partialActivablePlanTitle = this.appConfig.app.ScegliTu_partial_x_plan.Replace("{0}", countResult);
					text = this.appConfig.app.ScegliTu_ActivablePlan.Replace("{0}", partialActivablePlanTitle);
				}

				activablePlanTitle = appConfig.app.ScegliTu_activable_title + "<br><br>" + text;
				foreach (var piano in this.activablePlanList)
				{
					if (esitoScegliTuModelKo != null)
					{
						piano.esito = "KO";
						piano.status = Status.DISABLED;
					}
					else
					{
						piano.esito = "OK";
						piano.status = Status.ENABLED;
					}
				}
			}

			this._view.SetActivablePlan(this.activablePlanList);
			this._view.SetTitleActivablePlan(activablePlanTitle);
		}

		/// <summary>
		/// Same layout as the detail screen's band text but with no spaces around the bold price,
		/// e.g. "A&lt;br&gt;&lt;b&gt;10&lt;/b&gt;&lt;br&gt;".
		/// </summary>
		public string GetTimeSlotString(PianoScegliTu plan)
		{
			string text = string.Empty;
			for (int index = 0; index < plan.fasceOrarie.Count; index++)
			{
				text = text + plan.fasceOrarie[ index ].descrizione_fascia + "<br><b>" + plan.fasceOrarie[ index ].prezzo + "</b><br>";
				if (index != plan.fasceOrarie.Count - 1)
				{
					text += "<br>";
				}
			}
			return text;
		}

		public void OnItemClicked(int index)
		{
			// abilitato is true only when no KO result was given; alpha 0.5 dims the continue button.
			bool abilitato = esitoScegliTuModelKo != null ? false : true;
			float alpha = abilitato ? 1f : 0.5f;
			if (!abilitato)
			{

				var alert = new ConfermaModel()
				{
					Title = esitoScegliTuModelKo?.title,
					SubTitle = esitoScegliTuModelKo?.description,
					FirstButton = string.Empty,
					SecondButton = string.Empty,
					HiddenCloseButton = false,
					HiddenFirstButton = true,
					ShowCancelButton = false,
					CloseOnResult = false
				};

				string activePlanName = string.IsNullOrEmpty(activePlan?.nomePiano) ? string.Empty : activePlan?.nomePiano?.Replace("<b>", string.Empty)?.Replace("</b>", string.Empty);
				// index is used directly on activablePlanList, so it must be a valid position in
				// the list given to SetActivablePlan.
				string selectedPlanName = string.IsNullOrEmpty(activablePlanList[index]?.nomePiano) ? string.Empty : activablePlanList[index]?.nomePiano?.Replace("<b>", string.Empty)?.Replace("</b>", string.Empty);
				ConstantAnalytics.TracciaScegliTu(ConstantAnalytics.ScegliTuTrack.cambioPianoNonDisponibile, activePlanName?.ToLower(), selectedPlanName?.ToLower(),"");

				this._view.ShowAlert(alert);
				this._view.EnableContinueButton(abilitato, alpha);
				// An empty color clears the tapped cell's border, so a blocked plan never looks
				// selected.
				this._view.SetBorderColorCell(index, string.Empty);
			}
			else
			{
				this._view.EnableContinueButton(abilitato, alpha);
				this.selectedPlan = activablePlanList[index];
				this._view.SetBorderColorCell(index, ColorApp.MAGENTA);
			}
		}

		public void OnContinueButtonClicked()
		{
			// selectedPlan stays null until a plan is tapped in the enabled branch.
			this._view.GoToDetailView(this.selectedPlan, this.codiceFornitura);
		}
	}
}
