/*
 * Backs the email page, used for the registration email and, with any other EmailType, for
 * entering a new email during credential recovery. SetEmail and SetConfirmEmail run as the two
 * fields change. They keep the entered values, mark each field through the view and turn the
 * continue button on only when the email passes the username validator and both entries are equal.
 * CheckEmail stores the cleaned address in the session register request and navigates. TapContinue
 * starts a username recovery for the session's tax code and opens the email OTP page on success.
 */
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Registration.UniqueId;
using NewLoyalty.ServiceError.Model;
using System;
using System.Threading.Tasks;

namespace NewLoyalty.Registration
{
    public class CheckEmailPresenter
    {
        /// <summary>
        /// Any value other than registrazione switches the titles, skips analytics and sends
        /// CheckEmail down the recovery path.
        /// </summary>
        private EmailType type;
        private readonly ICheckEmailView view;
        private string email;
        private string confirmEmail;

        public CheckEmailPresenter(ICheckEmailView view, EmailType type = EmailType.registrazione)
        {
            this.view = view;
            this.type = type;
        }

        public string Title
        {
            get
            {
                if (this.type != EmailType.registrazione)
                {
                    return "Modifica email";
                }
                return "Qual è l'indirizzo email?";
            }
        }

        public string SubTitle
        {
            get
            {
                if (this.type != EmailType.registrazione)
                {
                    return SessionManager.Instance.AppConfig.app.recoveryAccessData.insertNewEmailTitle;
                }
                return "Inserisci l’<b>email</b> che utilizzerai come <b>username</b> per accedere all’App o all'Area Clienti su evvanix.it. <br><br>Al termine della registrazione dovrai <b>controllare l'email e cliccare sul link</b> di conferma per attivare il tuo Profilo Unico.";
            }
        }

        public string Hint
        {
            get { return "Email"; }
        }

        public string HintConferma
        {
            get { return "Conferma Email"; }
        }

        public string ButtonName
        {
            get { return "Continua"; }
        }

        public string HintETEmail { get; set; }

        public string HintETEmailWrong => "";

        public string HintETEmailWrongConferma => "";

        /// <summary>
        /// Read once from the session when the presenter is created; CheckEmail uses this copy, not
        /// the current session value.
        /// </summary>
        private TipoRegitrazione tipo = SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione;

        public void OnViewReady()
        {
            EnableButton();
            if (this.type == EmailType.registrazione)
                ConstantAnalytics.Registrazione(ConstantAnalytics.Type.Email_TrackState);
        }

        public void SetEmail(string email)
        {
            this.email = email;
            ValidationField output = ValidateEmail() ? ValidationField.success : ValidationField.error;

            // An empty field goes back to the neutral state with no message instead of being shown
            // as invalid.
            if (string.IsNullOrEmpty(email))
            {
                view.ErrorEmail(ValidationField.none);
                view.ErrorEmailText("");
                view.EnableButton(false);
                return;
            }
            view.ErrorEmail(output);
            if (output == ValidationField.error)
            {
                view.EnableButton(false);
                // The second validator picks the message: if it accepts an address the first one
                // rejected, the address is called invalid; otherwise it is said to contain
                // characters that are not allowed.
                if (NewValidateEmail())
                {
                    view.ErrorEmailText("L'email inserita non risulta valida.");
                }
                else
                {
                    view.ErrorEmailText("L'email contiene caratteri non ammessi.");
                }
            }
            else
            {
                view.ErrorEmailText(string.Empty);
                // A valid email re-runs the confirmation check with the stored confirmation, so
                // the button reflects the pair; before any confirmation is typed, this stores an
                // empty string and keeps the button off.
                SetConfirmEmail(this.confirmEmail);
            }
        }

        public void SetConfirmEmail(string confirmEmail)
        {
            // Null becomes empty so that the Equals calls below never run on null.
            this.confirmEmail = confirmEmail ?? "";
            if (string.IsNullOrEmpty(confirmEmail))
            {
                view.EnableButton(false);
                view.ErrorEmailConferma(ValidationField.none);
                view.ErrorEmailTextConferma("");
                return;
            }
            // On a mismatch both this block and the next one run: this one sets the message, and
            // the next returns before the success state.
            if (confirmEmail.Length > 0 && !this.confirmEmail.Equals(email))
            {
                view.EnableButton(false);
                view.ErrorEmailConferma(ValidationField.error);
                view.ErrorEmailTextConferma("Le email inserite non coincidono");
            }
            if (!this.confirmEmail.Equals(email))
            {
                view.ErrorEmailConferma(ValidationField.error);
                view.EnableButton(false);
                return;
            }
            view.ErrorEmailConferma(ValidationField.success);
            view.ErrorEmailTextConferma(string.Empty);
            // Equal entries still enable the button only if the email itself passes validation.
            view.EnableButton(ValidateEmail());
        }

        private void EnableButton()
        {
            view.EnableButton(ValidateEmail());
        }

        private bool ValidateEmail()
        {
            return PageUsernamePresenter.UtilityUniqueId.ValidateUsernameEmail(email);
        }

        private bool NewValidateEmail()
        {
            return PageUsernamePresenter.UtilityUniqueId.NewValidateUsernameEmail(email);
        }

        public void CheckEmail(string email)
        {
            // Replace removes every space, inner ones included, and Trim then strips any other
            // leading or trailing whitespace such as tabs or newlines.
            email = email.Replace(" ", ""); email = email.Trim();
            if (this.type == EmailType.registrazione)
            {
                ConstantAnalytics.RegistrazioneAction(ConstantAnalytics.Type.Email_Action);
                SessionManager.Instance.RegisterRequest.Content.email = email;
                // list?.Count != 0 is also true when list is null, so in the completion flow a
                // null list goes to the navigation manager too; only an empty list goes on to the
                // phone number page.
                if (tipo == TipoRegitrazione.CompletaDatiMancanti && SessionManager.Instance.RegisterRequest.Content?.list?.Count != 0)
                {
                    PresenterRegistrazione.ManagerNavigation(view, StatiLegacy.Email);
                    return;
                }

                view.GoToNumeroDiCellulare();
            }
            else
            {
                SessionManager.Instance.RegisterRequest.Content.email = email;
                view.GoToNewPassOrVerifyOtpThroughEmail();
            }
        }

        public void ExitPage()
        {
            if (this.type == EmailType.registrazione)
            {
                view.ShowConfirmPage(PresenterRegistrazione.ExitPageDatiMancanti("dalla registrazione"));
                return;
            }
            view.BackPage();
        }

        public void TapContinue()
        {
            // Not awaited; the page change or alert happens when the recovery call returns.
            RecoveryUsername(SessionManager.Instance.RegisterRequest.Content.cf).ContinueWith(delegate (Task arg) { });
        }

        private async Task RecoveryUsername(string codFiscale)
        {
            InteractorRegistrazione interactor = new InteractorRegistrazione();

            view.Loader(true);
            var result = await interactor.RecoveryUsername(codFiscale, true);
            view.Loader(false);

            // A null result means failure; the generic alert is shown only if no other alert is
            // already on screen.
            if (result != null)
            {
                view.GoToOtpThroughEmail();
            }
            else if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
            }
        }

    }
}
