/*
 * Drives the tax-code page of registration. It keeps the continue button in step with a format
 * check, stores the upper-cased code in the session register request and picks the next step. In a
 * first registration, the continue tap starts an asynchronous check. That check asks the
 * interactor to generate a code from the session's name and surname and compares the first six
 * characters with the entered code. It then tests the entered code's final check character before
 * opening the password page. Any other registration type passes navigation to
 * PresenterRegistrazione.ManagerNavigation.
 */
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration.UniqueId;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using System.Linq;
using System.Threading.Tasks;

namespace NewLoyalty.Registration
{
    /// <summary>
    /// Presenter for the tax-code step. Validates the code's format, and in a first registration it
    /// also checks the code against the name and its check letter.
    /// </summary>
    public class CheckCFPresenter
    {
        /// <summary>
        /// Kept for the presenter's lifetime; the asynchronous check also uses it for the loader
        /// and navigation after TapContinua has returned.
        /// </summary>
        private readonly ICheckCFView view;
        private InteractorRegistrazione interactor;
        private InteractorAccount interactorAccount;
        private ExistsResultEnum existsResult;

        public CheckCFPresenter(ICheckCFView view)
        {
            this.view = view;
            this.interactor = new InteractorRegistrazione();
            this.interactorAccount = new InteractorAccount();
            this.existsResult = ExistsResultEnum.NONE;
        }

        public string Title
        {
            get { return "Qual è il codice fiscale?"; }
        }

        public string Hint
        {
            get { return "Codice Fiscale"; }
        }

        public string ButtonName
        {
            get { return "Continua"; }
        }

        public string FooterName
        {
            get { return "Non ricordo il mio codice fiscale"; }
        }

        public string Desc
        {
            get { return "Ti ricordiamo che se con questo Profilo Unico vuoi gestire delle forniture attive o in attivazione, ti invitiamo a inserire il codice fiscale dell'<b>intestatario del contratto.</b>"; }
        }

        private TipoRegitrazione tipo = SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione;

        public void OnViewReady()
        {
            view.EnableButton(false);
            ConstantAnalytics.Registrazione(ConstantAnalytics.Type.CodiceFiscale_TrackState);
        }

        /// <summary>
        /// Reads back the code already stored in the session, upper-cased, so a returning page can
        /// show it; gives null when none has been stored.
        /// </summary>
        public string GetCF()
        {
            return SessionManager.Instance.RegisterRequest.Content.cf?.ToUpper();
        }

        public void CheckCF(string cf)
        {
            // The button follows only the format check from the shared validator. The check letter
            // is tested later, and only in a first registration.
            view.EnableButton(PageUsernamePresenter.UtilityUniqueId.ValidateCf(cf));
        }

        public void TapContinua(string cf)
        {
            // Upper-casing matters because CheckLastLetter's lookup tables hold only digits and
            // upper-case letters, so a lower-case character would not be found; a null input stays
            // null.
            cf = cf?.ToUpper();
            // Must be written before CoerenzaConName runs, because that method takes the entered
            // code from the session, not from its argument, when comparing the first six
            // characters.
            SessionManager.Instance.RegisterRequest.Content.cf = cf?.ToUpper();
            if (SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione == TipoRegitrazione.PrimaRegistrazione)
            {
                // Not awaited: TapContinua returns at once, and the next page or alert is chosen
                // inside CoerenzaConName when the service replies; the empty continuation discards
                // the returned string.
                this.CoerenzaConName(cf).ContinueWith(delegate (Task<string> arg) { });
            }
            else
            {
                // Other registration types skip the name check and let the shared navigation
                // manager choose the step after the code state.
                PresenterRegistrazione.ManagerNavigation(this.view, StatiLegacy.CodFisc);
            }
        }

        /// <summary>
        /// Recomputes the check character from the first 15 characters and compares it with the
        /// 16th. Characters at even indexes 0 to 14 are summed through lettere, those at odd
        /// indexes 1 to 13 through numeri, and the sum modulo 26 counts forward from 'A'. For
        /// example, a sum of 57 gives 57 % 26 = 5, so 'F' is expected. The code needs at least 16
        /// characters, with only digits and upper-case letters in the first 15, or the index or
        /// dictionary lookup throws.
        /// </summary>
        private bool CheckLastLetter(string cf)
        {
            var lettere = new System.Collections.Generic.Dictionary<char, int>
            {
                {'0',1 },{'1',0 },{'2',5 },{'3',7 },{'4',9 },{'5',13 },{'6',15 },{'7',17 },{'8',19 },{'9',21 },
                {'A',1 },{'B',0 },{'C',5 },{'D',7 },{'E',9 },{'F',13 },{'G',15 },{'H',17 },{'I',19 },{'J',21 },
                {'K',2 },{'L',4 },{'M',18 },{'N',20 },{'O',11 },{'P',3 },{'Q',6 },{'R',8 },{'S',12 },{'T',14 },
                {'U',16 },{'V',10 },{'W',22 },{'X',25 },{'Y',24 },{'Z',23 }
            };
            var numeri = new System.Collections.Generic.Dictionary<char, int>
            {
                {'0',0 },{'1',1 },{'2',2 },{'3',3 },{'4',4 },{'5',5 },{'6',6 },{'7',7 },{'8',8 },{'9',9 },
                {'A',0 },{'B',1 },{'C',2 },{'D',3 },{'E',4 },{'F',5 },{'G',6 },{'H',7 },{'I',8 },{'J',9 },
                {'K',10 },{'L',11 },{'M',12 },{'N',13 },{'O',14 },{'P',15 },{'Q',16 },{'R',17}, {'S',18 },
                {'T',19 },{'U',20 },{'V',21 },{'W',22 },{'X',23 },{'Y',24 },{'Z',25 }
            };
            int somma = 0;
            for (int a = 0; a < 15; a += 2)
            {
                somma += lettere[cf[a]];
            }
            for (int b = 1; b < 15; b += 2)
            {
                somma += numeri[cf[b]];
            }
            char lettera = (char)('A' + (somma % 26));
            return cf[15] == lettera;
        }        

        /// <summary>
        /// Sends the session's name and surname with the other request fields fixed, then compares
        /// only the first six characters of the generated and the entered code. A mismatch shows
        /// the name-mismatch confirm page. A match leaves CheckLastLetter to choose between the
        /// password page and the check-letter confirm page. A null response or null data shows the
        /// service-unavailable alert, and the returned string is always empty.
        /// </summary>
        private async Task<string> CoerenzaConName(string cf)
        {
            var request = new CFGeneratorRequest();
            string nome = SessionManager.Instance.RegisterRequest.Content.nome;
            string cognome = SessionManager.Instance.RegisterRequest.Content.cognome;           

            request.Content = new CFGeneratorRequest.DataContent()
            {
                birthday = "26/06/2019",
                surname = cognome,
                name = nome,
                gender = "M",
                cadCode = "B727"
            };
            // The loader is turned off straight after the await, before any branch, so every reply
            // clears it.
            view.Loader(true);
            var result = await interactor.CoerenzaCFNomeCognomeRequest((CFGeneratorRequest)request);
            view.Loader(false);

            if (result != null && result.Data != null)
            {
                var cfGenerato = (result.Data as CFGeneratorResponse).cf.ToUpper();
                var sixLettersInsertCF = SessionManager.Instance.RegisterRequest.Content.cf?.Substring(0, 6);
                var sixLettersGeneratedCF = cfGenerato.Substring(0, 6);
                if (sixLettersInsertCF.ToUpper() != sixLettersGeneratedCF.ToUpper())
                {
                    view.ShowConfirmPage(PresenterRegistrazione.NotMatchingNomeCognome());
                }
                else
                {
                    if (CheckLastLetter(cf))
                    {
                        view.GoToScegliPassword();
                    }
                    else
                    {
                        view.ShowConfirmPage(PresenterRegistrazione.NotMatchingLastLetter());
                    }
                }
            }
            else
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
            return "";
        }

        /// <summary>
        /// A first registration always just goes back. Otherwise, when the code state is the first
        /// entry in the session's pending list, leaving shows the exit-from-registration confirm
        /// page; a null Content or list falls through to going back.
        /// </summary>
        public void TapButtonExitPage()
        {
            if (SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione == TipoRegitrazione.PrimaRegistrazione)
            {
                view.BackPage();
                return;
            }
            if (SessionManager.Instance.RegisterRequest.Content?.list?.FirstOrDefault() == StatiLegacy.CodFisc)
            {
                view.ShowConfirmPage(PresenterRegistrazione.ExitPageDatiMancanti("dalla registrazione"));
                return;
            }
            view.BackPage();
        }

        private void ExitPageCompletaDati(ExistsResultEnum result)
        {
            bool closeOnResult = false;
            var modelPage = new ConfermaModel
            {
                SubTitle = SessionManager.Instance.AppConfig.app.completeProfile.regi_desc_usn
            };

            if (result == ExistsResultEnum.EMAIL)
            {
                closeOnResult = true;
                modelPage.SubTitle = SessionManager.Instance.AppConfig.app.completeProfile.regi_desc_usn;
            }
            else if (result == ExistsResultEnum.PERSONALID)
            {
                modelPage.SubTitle = SessionManager.Instance.AppConfig.app.completeProfile.regi_desc_cf;
            }
            modelPage.Title = SessionManager.Instance.AppConfig.app.completeProfile.regi_title_alert;
            modelPage.FirstButton = "ok";
            modelPage.SecondButton = string.Empty;
            modelPage.ShowCancelButton = false;
            modelPage.CloseOnResult = closeOnResult;
            view?.ShowConfirmPage(modelPage);
        }

        public void NonRicordoCFClick() => view.GoToCreaCF();
    }
}
