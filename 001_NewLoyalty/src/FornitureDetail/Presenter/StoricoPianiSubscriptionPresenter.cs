/*
 * Presents the plan-change history screen. Bind sets a fixed title and asks the view to render the
 * history through SetPlanHistory, passing no data. OnResume tracks the page with the plan string
 * held in ConstantAnalytics.EeVecchioPianoValue. With a null view, Bind does nothing.
 */
using NewLoyalty.Helper;
using NewLoyalty.Subscription.Rest;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.FornitureDetail.Presenter
{
	public class StoricoPianiSubscriptionPresenter
    {

		public interface IStoricoPianiSubscription : IBaseView
		{
			void SetPlanHistory();
			void SetTitlePage(string titlePage);
		}

		const string TITLE = "Storico cambio piano";

		private IStoricoPianiSubscription storicoPianiSubscription;

		public StoricoPianiSubscriptionPresenter(IStoricoPianiSubscription storicoPianiSubscription)
		{
			this.storicoPianiSubscription = storicoPianiSubscription;
		}

		public void OnResume()
		{
			ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.storicoCambiPiano, ConstantAnalytics.EeVecchioPianoValue);
		}

		public void Bind()
		{
			if (this.storicoPianiSubscription != null)
			{
				this.storicoPianiSubscription.SetTitlePage( TITLE);
				this.storicoPianiSubscription.SetPlanHistory();
  			}
		}



	}
}
