/*
 * Presenter for the alias-rename screen. SalvaAlias starts the save without waiting and shows the
 * loader around the interactor call. On success it stores the new alias under REFRESH_ALIAS in the
 * shared settings, then closes the view. On failure the view stays open. Cancel and exit only
 * close the view, and the getters return fixed Italian labels.
 */
using NewLoyalty.Helper.Boot;
using System.Threading.Tasks;

namespace NewLoyalty.Alias
{
	public class SetAliasPresenter
	{
		private ISetAlias iview;

		private InteractorSetAlias interactor;

		public SetAliasPresenter(ISetAlias iview)
		{
			this.iview = iview;
			interactor = new InteractorSetAlias();
		}

		public void OnViewReady()
		{
		}

		public void SalvaAlias(string codiceFornitura, string alias, string commodity)
		{
			// The empty continuation detaches the task, so SalvaAlias returns at once while the
			// save finishes in the background.
			ActionSalva(codiceFornitura, alias, commodity).ContinueWith(delegate
			{
			});
		}

		private async Task ActionSalva(string codiceFornitura, string alias, string commodity)
		{
			iview.Loader(true);
			bool result = await interactor.SetAlias(codiceFornitura, alias, commodity);
			iview.Loader(false);
			if (result)
			{
				ServiceBoot.Instance.GetShareSettings.Set("REFRESH_ALIAS", alias, true);
				iview.CloseView();
			}
		}

		public void ActionAnnulla()
		{
			iview.CloseView();
		}

		public void ActionExit()
		{
			iview.CloseView();
		}

		public string GetTitle()
		{
			return "Rinomina fornitura";
		}

		public string GetMaxCaratteri()
		{
			return "Max 15 caratteri";
		}

		public string GetTitleButton()
		{
			return "Salva modifiche";
		}

		public string GetTitleLabelFooter()
		{
			return "Annulla";
		}
	}
}
