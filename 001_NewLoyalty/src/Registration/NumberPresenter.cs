/*
 * Drives the phone-number step of registration, reading and writing the shared session object
 * `SessionManager.Instance.RegisterRequest.Content`. The constructor sets the input length limit
 * on the view. `OnViewReady` disables the continue button, and each call to `SetNumeroTelefono`
 * turns it back on only when the prefix plus number passes `UtilityUniqueId.ValidatePhoneNumber`.
 * `TapDone` stores the combined number in the session, where the OTP page later reads it. It then
 * routes either through `PresenterRegistrazione.ManagerNavigation` or to the name page. The
 * session's `RegisterRequest` must already exist when this presenter is constructed, because the
 * `tipo` field reads it.
 */
using System;
using NewLoyalty.Helper;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using static NewLoyalty.Registration.UniqueId.PageUsernamePresenter;
using System.Linq;

namespace NewLoyalty.Registration
{
    public class NumberPresenter
    {
        ICheckNumber view;
        /// <summary>
        /// Read once, when the presenter is constructed, so `TapDone` sees the registration type as
        /// it was then. `TapButtonExitPage` reads the live session value instead.
        /// </summary>
        TipoRegitrazione tipo = SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione;
        InteractorRegistrazione interactor;
        InteractorAccount interactorAccount;
        /// <summary>
        /// Passed to the view in the constructor to cap how many characters the number field
        /// accepts.
        /// </summary>
        int limitMax = 20;

        /// <summary>
        /// Builds HTML markup for the title. The bold question is always present, and the same
        /// explanatory heading is appended only for the two `typeMigration` states tested below;
        /// any other state gets the question alone.
        /// </summary>
        public string TitlePage(string system) {
            
            var subtile = system == NewLoyalty.Helper.Constants.iOS ? "" : ""; 
            var subtile1 = system == NewLoyalty.Helper.Constants.iOS ? "" : ""; 
            string title = "<b>Qual è il numero di cellulare?</b>";

            if (SessionManager.Instance.RegisterRequest.Content.typeMigration == StatiLegacy.UsersToCompletePhoneNumberClear)
            {
                title += "<h style='font-size:20px'> Per rendere più sicuro il tuo profilo ti chiediamo di inserire il tuo numero di cellulare che non potrà essere utilizzato per altri account </h>";
            }
            else if (SessionManager.Instance.RegisterRequest.Content.typeMigration == StatiLegacy.UsersToCompletePhoneNumberNotFound)
            {
				title += "<h style='font-size:20px'> Per rendere più sicuro il tuo profilo ti chiediamo di inserire il tuo numero di cellulare che non potrà essere utilizzato per altri account </h>";
            }
			return title;
        }

        public string SubTitle
        {
            get
            {
                return "Inserisci il <b>cellulare</b> che potrai utilizzare come <b>username</b> in alternativa all'email per accedere all'App o all'Area Clienti su evvanix.it";
            }
        }

        public string Prefisso {
            get {
                return "Prefisso";            }
        }
        public string PrefissoDefault
        {
            get
            {
                return "+39";
            }
        }
        public string Numero_Cellulare {
            get {
                return "Numero di telefono";
            }
        }

        public string footerLabel
        {
            get
            {
                return "A che serve il mio numero?";
            }
        }

        public string button_Done
        {
            get
            {
                return "Continua";
            }
        }

        public NumberPresenter(ICheckNumber view)
        {
            this.view = view;
            interactor = new InteractorRegistrazione();
            interactorAccount = new InteractorAccount();
            view.SetLimitTextNumber(limitMax);
        }


        public void OnViewReady() {
            view.EnableButton(false);
            ConstantAnalytics.Registrazione(ConstantAnalytics.Type.Cellulare_TrackState);
        }

        /// <summary>
        /// Returns the same explanatory sentence for the two phone-number migration states and an
        /// empty string for every other state, so callers can test for empty to hide it.
        /// </summary>
        public string Description()
        {
            string description = "";
            if (SessionManager.Instance.RegisterRequest.Content.typeMigration == StatiLegacy.UsersToCompletePhoneNumberClear)
            {
                description = "Per rendere più sicuro il tuo profilo ti chiediamo di inserire il tuo numero di cellulare che non potrà essere utilizzato per altri account";
            }
            else if (SessionManager.Instance.RegisterRequest.Content.typeMigration == StatiLegacy.UsersToCompletePhoneNumberNotFound)
            {
				description = "Per rendere più sicuro il tuo profilo ti chiediamo di inserire il tuo numero di cellulare che non potrà essere utilizzato per altri account";
            }
            return description;
        }

        /// <summary>
        /// Called as the user types. The button is disabled first, so any early exit leaves it off.
        /// A prefix of one character or less, such as a bare "+", keeps it disabled. With "+39" and
        /// "3331234567", the joined string goes through `StripNumber` and then
        /// `ValidatePhoneNumber`, whose result sets the button. A null prefix throws on `.Length`.
        /// </summary>
        public void SetNumeroTelefono(string prefisso, string phoneNumber)
        {
            view.EnableButton(false);
            if (prefisso.Length > 1)
            {
                phoneNumber = prefisso + phoneNumber;
                bool ok = false;
                if (!string.IsNullOrEmpty(phoneNumber))
                {
                    phoneNumber = phoneNumber.StripNumber();
                    ok = UtilityUniqueId.ValidatePhoneNumber(phoneNumber);
                }
                view.EnableButton(ok);
            }
        }

        /// <summary>
        /// Logs the error-action analytics event before showing the confirmation page whose model
        /// `PresenterRegistrazione.ExitPageNumber` builds.
        /// </summary>
        public void HelpNumber()
        {
            ConstantAnalytics.RegistrazioneAction(ConstantAnalytics.Type.Cellulare_ActionError);
            view.ShowConfirmPage(PresenterRegistrazione.ExitPageNumber());
        }

        /// <summary>
        /// Only the number part goes through `StripNumber`; the prefix is kept as passed. The
        /// joined value overwrites `phoneNumber` in the session, which `OTPPresenter` later uses to
        /// request and save the code.
        /// </summary>
        public void TapDone(string prefisso, string phoneNumber)
        {
            ConstantAnalytics.RegistrazioneAction(ConstantAnalytics.Type.Cellulare_Action);
            var email = string.IsNullOrEmpty(SessionManager.Instance.RegisterRequest.Content.email) ? SessionManager.Instance.Username : SessionManager.Instance.RegisterRequest.Content.email;
            phoneNumber = prefisso + phoneNumber.StripNumber();
            SessionManager.Instance.RegisterRequest.Content.phoneNumber = phoneNumber;
            // When the session `list` is null, `?.Count` yields null, which is not equal to 0. So
            // a `CompletaDatiMancanti` registration with no list also takes the
            // `ManagerNavigation` path.
            if (tipo == TipoRegitrazione.CompletaDatiMancanti && SessionManager.Instance.RegisterRequest.Content?.list?.Count != 0)
            {
                PresenterRegistrazione.ManagerNavigation(view, StatiLegacy.PhoneNumber);
                return;
            }
            view.GoToNomeCognome();
        }

        /// <summary>
        /// A first registration always just goes back. Otherwise the user is asked to confirm
        /// leaving only when `StatiLegacy.Nome` is the first pending item in the session list; a
        /// null or empty list, or any other first item, goes back directly.
        /// </summary>
        public void TapButtonExitPage() {
            if (SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione == TipoRegitrazione.PrimaRegistrazione)
            {
                    view.BackPage();

                    return;
            }
            else {
                if (SessionManager.Instance.RegisterRequest.Content?.list?.FirstOrDefault() == StatiLegacy.Nome)
                {
                    view.ShowConfirmPage(PresenterRegistrazione.ExitPageDatiMancanti("dalla registrazione"));
                    return;
                }
                else {
                    view.BackPage();
                }
                return;
            }
        }
    }
}
