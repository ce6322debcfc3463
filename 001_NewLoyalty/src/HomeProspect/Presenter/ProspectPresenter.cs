/*
 * Handles the prospect screen actions. LasciaDati sends "non-censito" prospect users straight to
 * assistance and everyone else through GetAnagrifica. GetAnagrifica shows a loader while
 * BackgroundRequest fetches the static anagrafica data, then goes to assistance. ConfirmPageSI and
 * ConfirmPageNO build confirmation dialogs from the app config's prospect texts, and ScopriOfferta
 * returns the "scopriOfferta" URL from Link.
 */
using System.Threading.Tasks;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Models.Alert;
using NewLoyalty.Proxy;
using NewLoyalty.Rest;

namespace NewLoyalty.HomeProspect.Presenter
{
    public class ProspectPresenter
    {
        private IProspectView view;
        private string name;
        private string surname;
        private string numberPhone;

        public ProspectPresenter(IProspectView view)
        {
            this.view = view;
        }

        public async Task GetAnagrifica()
        {
            this.view.Loader(true);
            // The loader is hidden and the view navigates only after this request completes.
            await BackgroundRequest.Instance.GetStaticAnagrafica(TypeRequest.ManualShowAlert);
            this.view.Loader(false);
            view.GoToAssistenza();
        }

        public string ScopriOfferta()
        {
            return Link.GetUrl("scopriOfferta", true);
        }

        public void LasciaDati()
        {
            if (CheckIfNonCensito())
            {
                view.GoToAssistenza();
                return;
            }

            // Not awaited, so LasciaDati returns while the fetch is still running.
            GetAnagrifica();
        }

        public bool CheckIfNonCensito()
        {
            // The comparison upper-cases both sides, so it ignores case. A null userType gives
            // false, but loginResponse itself must be non-null.
            return SessionManager.Instance.loginResponse.userType != null && SessionManager.Instance.loginResponse.userType.ToUpper() == "UserProspectPuroNonCensito".ToUpper();
        }

        public void ConfirmPageSI()
        {
            ConfermaModel confirmation = new ConfermaModel();
            confirmation.Title = SessionManager.Instance.AppConfig.app.prospect.pageSititle;
            confirmation.SubTitle = SessionManager.Instance.AppConfig.app.prospect.pageSiSubtitle;
            confirmation.FirstButton = "Chiudi";
            // The SI dialog has two buttons: close and delete the single profile. The NO dialog
            // sets only the close button and hides cancel.
            confirmation.SecondButton = "Elimina Profilo Unico";
            this.view.ShowConfirmPageSI(confirmation);
        }

        public void ConfirmPageNO()
        {
            ConfermaModel confirmation = new ConfermaModel();
            confirmation.Title = SessionManager.Instance.AppConfig.app.prospect.pageNotitle;
            confirmation.SubTitle = SessionManager.Instance.AppConfig.app.prospect.pageNoSubtitle;
            confirmation.FirstButton = "Chiudi";
            confirmation.ShowCancelButton = false;
            this.view.ShowConfirmPageNO(confirmation);
        }

    }
}
