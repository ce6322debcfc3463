/*
 * Presents the plan-choice list. Bind sets a fixed title and the configured description. Picking a
 * plan calls CallGetPlanDetail, which shows the loader and starts GetPlanDetail without awaiting
 * it. The result either opens the plan-detail screen with the full response or, if the plan or its
 * full description is missing, shows a configured alert.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Subscription.Rest;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.FornitureDetail.Presenter
{
	public class SceltaPianoPresenter
	{
		public interface ISceltaPianoSubscription : IBaseView
		{
			void GoToDettaglioPiano(ResponsePlanDetail responsePlan);
			void ShowAlert(ConfermaModel model);
			void SetTitle(string title);
			void SetDescription(string description);
	 	}

		private ISceltaPianoSubscription iSceltaPianoSubscription;
		private Subscription.InteractorSubscription interactorSubscription;
		/// <summary>
		/// Passed unchanged to the OnResume analytics event.
		/// </summary>
		private bool isInformativaVisible;

		internal string TITLE = "Dettaglio del piano";

		public SceltaPianoPresenter(ISceltaPianoSubscription dettaglioPianoSubscription,bool isInformativaVisible)
		{
			this.iSceltaPianoSubscription = dettaglioPianoSubscription;
			this.interactorSubscription = new NewLoyalty.Subscription.InteractorSubscription();
			this.isInformativaVisible = isInformativaVisible;
		}

		public void OnResume()
		{
			// Carries whatever plan string ConstantAnalytics.EeVecchioPianoValue last held, for
			// example the one set by DettaglioPianoSubscriptionPresenter.OnResume.
			ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.scegliNuovoPiano, ConstantAnalytics.EeVecchioPianoValue,"",isInformativaVisible);
		}

		public void Bind()
		{
			// With no view, the title and description are skipped.
			if (this.iSceltaPianoSubscription == null)
			{
				return;
			}
			this.iSceltaPianoSubscription.SetTitle("Scegli il tuo piano");
			this.iSceltaPianoSubscription.SetDescription(SessionManager.Instance.AppConfig.app.subscription.listaPianiDescription);
   		}

		public void CallGetPlanDetail(string idPacchetto, string futurePsmSmart)
		{
			this.iSceltaPianoSubscription?.Loader(true);
			this.GetPlanDetail(idPacchetto, futurePsmSmart).ContinueWith((arg) => 
			{
			});
		}

		/// <summary>
		/// A null response, or one that is not a ResponsePlanDetail, only hides the loader. An
		/// empty fullDescription counts as missing, just like a null plan. Exceptions are logged,
		/// and nothing is shown.
		/// </summary>
		public async Task GetPlanDetail(string idPacchetto, string futurePsmSmart)
		{
			try
			{
				var resp = await interactorSubscription?.GetPlanDetail(idPacchetto, futurePsmSmart);

				this.iSceltaPianoSubscription?.Loader(false);

				if (iSceltaPianoSubscription != null && resp != null && resp is ResponsePlanDetail)
				{
					var res = resp as ResponsePlanDetail;
					if (res.plan == null || string.IsNullOrEmpty(res.plan.fullDescription))
					{
						var model = new ConfermaModel()
						{
							Title = SessionManager.Instance.AppConfig.app.subscription.dettaglioPiano.title,
							SubTitle = SessionManager.Instance.AppConfig.app.subscription.dettaglioPiano.description,
							FirstButton = string.Empty,
							SecondButton = string.Empty,
							HiddenCloseButton = false,
							HiddenFirstButton = true,
							ShowCancelButton = false,
							CloseOnResult = false,
						};
						this.iSceltaPianoSubscription.ShowAlert(model);
					}
					else
					{
						this.iSceltaPianoSubscription.GoToDettaglioPiano(res);
					}

				}
			}
			catch (Exception ex)
			{
				Logger.Log(ex);
			}
		}
	}
}
