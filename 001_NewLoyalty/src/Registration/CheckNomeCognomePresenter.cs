/*
 * Backs the name-and-surname page of registration. Each edit goes through CheckNameSurname, which
 * writes both values to the session register request at once. It enables the continue button only
 * when PresenterRegistrazione.ValidName accepts both. OnClickContinua either hands the
 * missing-data completion flow to the shared navigation manager or moves on to the tax-code page.
 * TapButtonExitPage chooses between going back and asking for confirmation.
 */
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Registration.UniqueId;
using NewLoyalty.ServiceError.Model;
using System.Linq;
using System.Threading.Tasks;

namespace NewLoyalty.Registration
{
    public class CheckNomeCognomePresenter
    {
        private readonly ICheckNomeCognomeView view;

        /// <summary>
        /// Last values passed to CheckNameSurname; OnClickContinua only checks that they are not
        /// empty.
        /// </summary>
        private string username;
        private string surname;
        private InteractorRegistrazione interactor;

        public CheckNomeCognomePresenter(ICheckNomeCognomeView view)
        {
            this.view = view;
            this.interactor = new InteractorRegistrazione();
        }

        public string Title
        {
            get { return "Inserisci il nome e il cognome"; }
        }

        public string SubTitle
        {
            get { return "Se con questo Profilo Unico vuoi gestire delle forniture attive o in attivazione ti invitiamo a inserire i dati dell'<b>intestatario del contratto.</b>"; }
        }

        public string HintName
        {
            get { return "Nome"; }
        }

        public string HintSurname
        {
            get { return "Cognome"; }
        }

        public string ButtonName
        {
            get { return "Continua"; }
        }

        /// <summary>
        /// Read once from the session when the presenter is built, so a later change of
        /// registration type in the session is not seen here.
        /// </summary>
        private TipoRegitrazione tipo = SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione;

        public void OnViewReady()
        {
            view.EnableButton(false);
            ConstantAnalytics.Registrazione(ConstantAnalytics.Type.NomeECognome_TrackState);
        }

        public void CheckNameSurname(string username, string surname)
        {
            this.username = username;
            this.surname = surname;
            // Stored on every change, even when invalid, so the session always holds what is on
            // screen; CheckCFPresenter reads these values to build its code request.
            SessionManager.Instance.RegisterRequest.Content.nome = username;
            SessionManager.Instance.RegisterRequest.Content.cognome = surname;
            view.EnableButton(PresenterRegistrazione.ValidName(username) && PresenterRegistrazione.ValidName(surname));
        }

        public void OnClickContinua()
        {
            // A null list also counts as non-empty here, so the completion flow goes to the
            // navigation manager unless the list is empty.
            if (tipo == TipoRegitrazione.CompletaDatiMancanti && SessionManager.Instance.RegisterRequest.Content?.list?.Count != 0)
            {
                PresenterRegistrazione.ManagerNavigation(view, StatiLegacy.Nome);
                return;
            }

            // Only emptiness is checked here; ValidName affects nothing but the button state.
            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(surname))
            {
                ConstantAnalytics.RegistrazioneAction(ConstantAnalytics.Type.NomeECognome_Action);
                SessionManager.Instance.RegisterRequest.Content.nome = username;
                SessionManager.Instance.RegisterRequest.Content.cognome = surname;
                view.GoToCodiceFiscale();
            }
        }

        private async Task<string> CoerenzaConCF(string nome, string cognome)
        {
            var request = new CFGeneratorRequest();

            request.Content = new CFGeneratorRequest.DataContent()
            {
                birthday = "26/06/2019",
                surname = surname,
                name = username,
                gender = "M",
                cadCode = "B727"
            };
            view.Loader(true);
            var result = await interactor.CoerenzaCFNomeCognomeRequest((CFGeneratorRequest)request);
            view.Loader(false);

            if (result != null && result.Data != null)
            {
                var cfGenerato = (result.Data as CFGeneratorResponse).cf.ToUpper();
                var sixLettersInsertCF = SessionManager.Instance.RegisterRequest.Content.cf?.Substring(0, 6);
                var sixLettersGeneratedCF = cfGenerato.Substring(0, 6);
                if(sixLettersInsertCF != null && sixLettersInsertCF.ToUpper() != sixLettersGeneratedCF.ToUpper())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorNomeCognomeNonCoerentiConCF());
                }
                else
                {
                    SessionManager.Instance.RegisterRequest.Content.nome = username;
                    SessionManager.Instance.RegisterRequest.Content.cognome = surname;
                    view.GoToNumeroDiCellulare();
                }
            }
            else
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
            return "";
        }

        /// <summary>
        /// A first registration goes straight back. Otherwise, if the name state heads the
        /// session's pending list, leaving shows the exit confirm page worded for the form; any
        /// other case goes back.
        /// </summary>
        public void TapButtonExitPage()
        {
            if (SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione == TipoRegitrazione.PrimaRegistrazione)
            {
                view.BackPage();
                return;
            }
            if (SessionManager.Instance.RegisterRequest.Content?.list?.FirstOrDefault() == StatiLegacy.Nome)
            {
                view.ShowConfirmPage(PresenterRegistrazione.ExitPageDatiMancanti("dal form"));
                return;
            }
            view.BackPage();
        }
    }
}
