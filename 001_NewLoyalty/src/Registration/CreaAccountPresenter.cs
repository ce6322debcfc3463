/*
 * Backs the entry page of registration: it shows titles from app configuration, clears earlier
 * registration data when the view appears and sends the user to the privacy step or to the
 * prospect home page.
 */
using NewLoyalty.Helper;
using NewLoyalty.Managers;

namespace NewLoyalty.Registration
{
    public class CreaAccountPresenter
    {
        private readonly ICreaAccountView view;

        public CreaAccountPresenter(ICreaAccountView view)
        {
            this.view = view;
        }

        public string Title => SessionManager.Instance.AppConfig.app.login.registrationInnerPage;
        public string Description => SessionManager.Instance.AppConfig.app.login.registrationInnerPageSubtitle;
        public string ButtonInizia => "Inizia";
        public string ButtonNonSonoCliente => "Non sono ancora cliente di Evvanix Energia";

        public void OnViewReady()
        {
            // Dropping the old request keeps data from an earlier attempt out of the new one;
            // later presenters dereference RegisterRequest.Content when they are created, so a new
            // request must be set before they are built.
            SessionManager.Instance.RegisterRequest = null;
            ConstantAnalytics.Registrazione(ConstantAnalytics.Type.Inizio_TrackState);
        }

        public void OnIniziaClick()
        {
            ConstantAnalytics.RegistrazioneAction(ConstantAnalytics.Type.Inizio_Registrazione);
            this.view.GoToCheckPrivacy();

        }

        public void OnNonSonoClienteClick()
        {
            this.view.GoToHomeProspect();
        }
    }
}
