/*
 * Drives the detail screen for one subscription plan. The view that implements the nested
 * interface gets the plan response at construction, Bind pushes the title and model into it, and
 * OnResume sends analytics. Each user action goes through a Call* method, which turns the view's
 * loader on and starts an async request without awaiting it. The async method then turns the
 * loader off and sends the result to navigation, an alert or a result page. The future-plan date
 * is kept in a field once CheckVisibleAndValidFuturePlan accepts it, and later OnResume calls
 * report it to analytics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Rest;
using NewLoyalty.Subscription.Rest;
using static NewLoyalty.Subscription.Rest.ResponsePlanDetail;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.FornitureDetail.Presenter
{
	public class DettaglioPianoSubscriptionPresenter
    {

		public interface IDettaglioPianoSubscription : IBaseView
		{
			void ClosePage();
			void SetTitlePage(string titlePage);
			void SetModelInfo(ResponsePlanDetail resPlanDetail);
			void GoToStoricoPiani(List<PlanHistory> changePlanList);
			void GoToTuttiIPiani(List<Plan> plansList);
			void ShowAlert(ConfermaModel model);
			void ShowTYP(PlanDetail planDetail);
			void ShowKOPage(ThankYouModel model);
			void ShowEmpyListAlert(ConfermaModel model);
			void SetTitlePagePlan(string titlePlanPage);
			void ShowFuturePlanDescription(string description);
		}

		public const string TITLE = "Dettaglio del piano";

		/// <summary>
		/// Copied from responsePlan.plan at construction and may be null, which is why Bind checks
		/// it and other reads use ?.
		/// </summary>
		PlanDetail planDetail;
		ResponsePlanDetail responsePlan;
		IDettaglioPianoSubscription iDettaglioPianoSubscription;
		Subscription.InteractorSubscription interactorSubscription;
		/// <summary>
		/// Switches the button label, the plan title and the OnResume analytics event between the
		/// list-entry flow and the active-plan flow.
		/// </summary>
		bool isFromList;
		/// <summary>
		/// Stays empty until CheckVisibleAndValidFuturePlan accepts a date, so until then
		/// IsValidFuturePlan(dateFuturePlan) is false and OnResume reports no valid future plan.
		/// </summary>
		string dateFuturePlan = "";
		/// <summary>
		/// responsePlan must not be null, because its plan is read with no null check; the
		/// interactor is created here, not passed in.
		/// </summary>
		public DettaglioPianoSubscriptionPresenter(IDettaglioPianoSubscription dettaglioPianoSubscription, ResponsePlanDetail responsePlan, bool isFromList)
		{
			this.iDettaglioPianoSubscription = dettaglioPianoSubscription;
			this.responsePlan = responsePlan;
			this.planDetail = responsePlan.plan;
			this.isFromList = isFromList;
			this.interactorSubscription = new NewLoyalty.Subscription.InteractorSubscription();
			this.isFromList = isFromList;
    	}

		public void OnResume()
		{
			// Built as "kwh-label", for example kwh "100" and label "Base" give "100-Base"; if
			// planDetail is null, both parts add as empty and the result is "-". It is stored in
			// the static analytics field that the other presenters and ChangePlan also read.
			string eeNewPiano = this.planDetail?.kwh + "-" + this.planDetail?.label;
			ConstantAnalytics.EeVecchioPianoValue = eeNewPiano;

			// The active-plan event sends an empty new-plan value, while the list flow sends the
			// same string as both old and new value.
			if(isFromList == false)
			ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.dettaglioPianoAttivo, ConstantAnalytics.EeVecchioPianoValue, "", IsValidFuturePlan(dateFuturePlan));
			else
			ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.dettaglioNuovoPiano, ConstantAnalytics.EeVecchioPianoValue,eeNewPiano, IsValidFuturePlan(dateFuturePlan));
		}

		public void Bind()
		{
			// Title and model are pushed only when a plan is present; the plan-title step below
			// runs in either case.
			if (this.planDetail != null && iDettaglioPianoSubscription != null)
			{
				iDettaglioPianoSubscription.SetTitlePage(TITLE);
				iDettaglioPianoSubscription.SetModelInfo(responsePlan);
			}

			SetPlanTitlePage();
		}

		public string GetButtonOtherPlansTitle()
		{
			if (isFromList) return "Scegli questo piano";
			return "Visualizza altri piani";
		}

		public string GetStoricoPianiTitle()
		{
			return "Storico cambio piano";
		}

		/// <summary>
		/// The task is not awaited and the continuation is empty; GetPlansHistory catches and logs
		/// its own exceptions.
		/// </summary>
		public void CallGetPlansHistory(string userNumber, string pod)
		{
			this.iDettaglioPianoSubscription.Loader(true);
			this.GetPlansHistory(userNumber, pod).ContinueWith((arg) =>
		   	{
			});
		}

		public void CallGetAllPlans()
		{
			// Looks up the config entry "visualizzaAltriPiani"; when it exists and is closed, an
			// alert built from its messages replaces the request and the loader is never shown.
			var fun = Models.AppConfig.Functionality.DisserviceRecoveryObj("visualizzaAltriPiani");
			if (fun != null && fun.isClosed)
			{
				var model = new ConfermaModel()
				{
					UniqueId = false,
					Title = fun.titleMessage,
					SubTitle = fun.bodyMessage,
					FirstButton = "",
					SecondButton = "",
					HiddenCloseButton = false,
					HiddenFirstButton = true,
					ShowCancelButton = false,
					CloseOnResult = false,
				};
				this.iDettaglioPianoSubscription.ShowAlert(model);
			}
			else
			{
				this.iDettaglioPianoSubscription.Loader(true);
				this.GetAllPlans().ContinueWith((arg) =>
				{
				});
			}
		}

		/// <summary>
		/// There are three outcomes. A non-empty change list opens the history screen. A null or
		/// empty list logs analytics and alerts with the listaCambioPiano texts. A BaseResponse
		/// that is not a PlanHistoryResponse alerts with the emptyHistoryPlan texts. A null
		/// response only hides the loader.
		/// </summary>
		private async Task GetPlansHistory(string userNumber, string pod)
		{
			try
			{
				var resp = await interactorSubscription?.GetPlanHistory(userNumber, pod);
				this.iDettaglioPianoSubscription.Loader(false);
				// The PlanHistoryResponse test runs first, so that type never reaches the
				// BaseResponse branch below.
				if (iDettaglioPianoSubscription != null && resp != null && resp is PlanHistoryResponse)
				{
					var res = resp as PlanHistoryResponse;

					if (res.changePlanList == null || res.changePlanList.Count == 0)
					{
						ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.storicoCambiaPianoNonPresente, ConstantAnalytics.EeVecchioPianoValue);
						var model = new ConfermaModel()
						{
							UniqueId = false,
							Title = SessionManager.Instance.AppConfig.app.subscription.listaCambioPiano.title,
							SubTitle = SessionManager.Instance.AppConfig.app.subscription.listaCambioPiano.description,
							FirstButton = string.Empty,
							SecondButton = string.Empty,
							HiddenCloseButton = false,
							HiddenFirstButton = true,
							ShowCancelButton = false,
							CloseOnResult = false,
						};
						this.iDettaglioPianoSubscription.ShowEmpyListAlert(model);
					}
					else
					{
						this.iDettaglioPianoSubscription.GoToStoricoPiani(res.changePlanList);
						return;
					}
				}
				else if (iDettaglioPianoSubscription != null && resp != null && resp is NewLoyalty.Models.REST.Responses.BaseResponse)
				{
					var model = new ConfermaModel()
					{
						UniqueId = false,
						Title = SessionManager.Instance.AppConfig.app.subscription.emptyHistoryPlan.title,
						SubTitle = SessionManager.Instance.AppConfig.app.subscription.emptyHistoryPlan.description,
						FirstButton = string.Empty,
						SecondButton = string.Empty,
						HiddenCloseButton = false,
						HiddenFirstButton = true,
						ShowCancelButton = false,
						CloseOnResult = false,
					};
					this.iDettaglioPianoSubscription.ShowEmpyListAlert(model);
				}
			}
			catch (Exception ex)
			{
				Logger.Log(ex);
			}
		}

		/// <summary>
		/// Asks for every plan that matches the current plan's psmSmart. Only a non-empty
		/// AllPlansResponse leads anywhere; any other result just hides the loader.
		/// </summary>
		private async Task GetAllPlans()
		{
			try
			{
				var resp = await interactorSubscription?.GetAllPlans(this.planDetail?.psmSmart);
				this.iDettaglioPianoSubscription.Loader(false);
				if (iDettaglioPianoSubscription != null && resp != null && resp is AllPlansResponse)
				{
					var res = resp as AllPlansResponse;
					if (res.planList != null && res.planList.Count > 0)
					{
						// Sorted ascending by packageId, so the list screen gets the plans in
						// package order, whatever order the service used.
						var list = res.planList.OrderBy(x => x.packageId).ToList();
						this.iDettaglioPianoSubscription.GoToTuttiIPiani(list);
						return;
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Log(ex);
			}
		}

   		/// <summary>
   		/// Same non-awaited pattern as CallGetPlansHistory.
   		/// </summary>
   		public void CallChangePlan(string pod, string userNumber, string date, PlanDetail planDetail)
		{
			this.iDettaglioPianoSubscription.Loader(true);
			this.ChangePlan(pod, userNumber, date, planDetail).ContinueWith((arg) =>
		   	{
			});
		}

		/// <summary>
		/// Sends the planId of the planDetail argument, not of the field. Success needs both a
		/// non-null response and an OK status. A null response or a failed status falls through to
		/// the KO analytics and the KO page.
		/// </summary>
		public async Task ChangePlan(string pod, string userNumber, string date, PlanDetail planDetail)
		{
			var resp = await interactorSubscription?.ChangePlan(pod, userNumber, date, planDetail.planId);

			this.iDettaglioPianoSubscription.Loader(false);

			if (iDettaglioPianoSubscription != null && resp != null)
			{
				if (resp.IsStatusCodeOK())
				{
					ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.actionEvvanixEsitoOK, ConstantAnalytics.EeVecchioPianoValue, ConstantAnalytics.EeVecchioPianoValue);
					// Runs only on the success path, before the thank-you page is shown.
					BackgroundRequest.Instance.ResetForAlias();
					iDettaglioPianoSubscription.ShowTYP(planDetail);
					return;
				}
				else
					ConstantAnalytics.EeMotivoKoValue = resp.Status?.code + " - " + resp.Status?.description;
			}

			ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.actionEvvanixEsitoKo, ConstantAnalytics.EeVecchioPianoValue, ConstantAnalytics.EeVecchioPianoValue);
			var model = new ThankYouModel()
			{
				CloseTypeEvent = CloseEventType.PIANO_SUBSCRIPTION,
				typeThankYouPage = TypeThankYouPage.KO_PAGE,
				Title = "Operazione non riuscita!",
				SubTitle = "Siamo spiacenti, ma non è stato possibile attivare il nuovo piano per un disservizio momentaneo. <br> Ti invitiamo a riprovare più tardi. <br><br> Ci scusiamo per il disagio.",
				FirstButton = "Torna alla fornitura",
			};
			iDettaglioPianoSubscription.ShowKOPage(model);
		}

		/// <summary>
		/// Builds the shared alert fields first, then fills the rest for one of two cases. In the
		/// closed case (config entry "cambiaPiano"), the config message shows with no confirm
		/// button. In the open case, the configured confirmation text shows with a "Conferma"
		/// button and a confirmation event is tracked.
		/// </summary>
		public void ConfirmChangePlan()
		{
			var fun = Models.AppConfig.Functionality.DisserviceRecoveryObj("cambiaPiano");
			var model = new ConfermaModel()
			{
				UniqueId = false,
				SecondButton = string.Empty,
				HiddenCloseButton = false,
				ShowCancelButton = false,
				CloseOnResult = false,
			};
			if (fun != null && fun.isClosed)
			{
				model.Title = fun.titleMessage;
				model.SubTitle = fun.bodyMessage;
				model.FirstButton = string.Empty;
				model.HiddenFirstButton = true;
			}
			else
			{
				model.Title = SessionManager.Instance.AppConfig.app.subscription.confermaCambioPiano.title;
				model.SubTitle = SessionManager.Instance.AppConfig.app.subscription.confermaCambioPiano.description;
				model.FirstButton = "Conferma";
				model.HiddenFirstButton = false;

				ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.confermaNuovoPiano, ConstantAnalytics.EeVecchioPianoValue,ConstantAnalytics.EeVecchioPianoValue);
			}
			this.iDettaglioPianoSubscription.ShowAlert(model);
		}

		public void SetPlanTitlePage()
		{
			// The title is "Piano" in the list flow and "Piano attivo" otherwise.
			var titlePage = isFromList ? "Piano" : "Piano attivo";
			this.iDettaglioPianoSubscription.SetTitlePagePlan(titlePage);
		}


		/// <summary>
		/// An invalid date leaves the stored date alone and shows nothing. A valid date is stored,
		/// and the configured template, looked up by key_labelPianoAttivoInfoDetails, has each #
		/// placeholder swapped for literal text; for example, #KWH_PIANO becomes futurePlan.Kwh.
		/// </summary>
		public void CheckVisibleAndValidFuturePlan(string dateFuturePlan)
		{		
			if (IsValidFuturePlan(dateFuturePlan))
			{
				this.dateFuturePlan = dateFuturePlan;
				string description;
				SessionManager.Instance.AppConfig.app.subscription.strings.TryGetValue(SessionManager.Instance.AppConfig.app.subscription.key_labelPianoAttivoInfoDetails, out description);
				description = description.Replace("#FUTUREPLAN_DATA", dateFuturePlan);
				description = description.Replace("#NOME_PRODOTTO", responsePlan.futurePlan.Label);
				description = description.Replace("#FUTUREPLAN_COST", responsePlan.futurePlan.Cost);
				description = description.Replace("#KWH_PIANO", responsePlan.futurePlan.Kwh);

				iDettaglioPianoSubscription.ShowFuturePlanDescription(description);
			}
		}

		/// <summary>
		/// True only when responsePlan and its futurePlan exist and Label, Cost, Kwh and the given
		/// date are all non-empty; a null responsePlan gives false through the ?. check.
		/// </summary>
		public bool IsValidFuturePlan(string dateFuturePlan)
		{
			return responsePlan?.futurePlan != null
				&& !string.IsNullOrEmpty(responsePlan.futurePlan.Label)
				&& !string.IsNullOrEmpty(responsePlan.futurePlan.Cost)
				&& !string.IsNullOrEmpty(responsePlan.futurePlan.Kwh)
				&& !string.IsNullOrEmpty(dateFuturePlan);
		}

	}
}
