/*
 * Backs the password page for both registration and credential change, chosen by emailType.
 * SetPassword and SetConfirmPassword run as the two fields change and keep the button on only when
 * the password fits the pattern and both entries match. In registration, Registrati saves the
 * password, and CheckNumber, when the numberPhone feature is on, asks for a match token before
 * OtpRequest requests an OTP for the session phone number and opens the OTP page. In the change
 * flow it sends the new credentials and shows a thank-you page on success.
 */
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace NewLoyalty.Registration
{
    public class CheckPasswordPresenter
    {
        private readonly ICheckPasswordView view;
        private EmailType emailType;

        public CheckPasswordPresenter(ICheckPasswordView view, EmailType emailType = EmailType.registrazione)
        {
            this.view = view;
            this.emailType = emailType;
        }

        public string Title
        {
            get { return "Scegli la tua password?"; }
        }

        public string HintPassword
        {
            get { return "Password"; }
        }

        public string HintETPassword
        {
            get { return "Min 8 caratteri di cui uno maiuscolo ed un numero"; }
        }

        public string HintConfermaPassword
        {
            get { return "Ripeti password"; }
        }

        public string ButtonName
        {
            get { return "Continua"; }
        }

        /// <summary>
        /// Start empty, not null, so the Equals comparisons work before either field has been
        /// typed.
        /// </summary>
        private string password = "";
        private string confirmPassword = "";

        public void OnViewReady()
        {
            view.EnableButton(false);
            if (this.emailType == EmailType.registrazione)
            {
                ConstantAnalytics.Registrazione(ConstantAnalytics.Type.Password_TrackState);
            }
        }

        public void SetPassword(string password)
        {
            this.password = password ?? "";
            if (!ValidPass())
            {
                view.EnableButton(false);
                view.ErrorPassword("Per la tua password utilizza almeno 8 caratteri, di cui uno maiuscolo ed un numero");
                return;
            }
            view.ErrorPassword(string.Empty);
            // Re-checks the stored confirmation against the new password so the button and message
            // follow the pair.
            SetConfirmPassword(confirmPassword);
        }

        private bool ValidPass()
        {
            // The lookaheads require at least one digit, one lowercase and one uppercase letter,
            // and .{8,30}$ requires 8 to 30 characters running to the end; the pattern has no
            // start anchor, so the match may begin after the first character. For example,
            // "Abcdefg1" passes, while "abcdefg1" fails for lack of an uppercase letter.
            bool valid = Regex.Match(password, @"((?=.*\d)(?=.*[a-z])(?=.*[A-Z]).{8,30})$").Success;
            // Only the outcome is logged, not the password.
            Logger.Log("Password valid : " + valid);
            return valid;
        }

        public void SetConfirmPassword(string passTmp)
        {
            confirmPassword = passTmp ?? "";
            // An empty confirmation shows no message yet; a non-empty one that differs shows the
            // mismatch text and then also falls into the next block.
            if (confirmPassword.Length > 0 && !confirmPassword.Equals(password))
            {
                view.EnableButton(false);
                view.ErrorPasswordConfirm("Le due password non coincidono");
            }
            if (!confirmPassword.Equals(password))
            {
                view.EnableButton(false);
                return;
            }
            view.ErrorPasswordConfirm(string.Empty);
            // Matching entries enable the button only if the password passes ValidPass; two empty
            // fields match but fail it.
            view.EnableButton(ValidPass());
        }

        /// <summary>
        /// The registration flow saves the password argument to the session; the change flow
        /// ignores both arguments and sends the stored confirmPassword field.
        /// </summary>
        public void Registrati(string password, string confirmPassword)
        {
            if (this.emailType == EmailType.registrazione)
            {
                ConstantAnalytics.RegistrazioneAction(ConstantAnalytics.Type.Password_Action);
                SessionManager.Instance.RegisterRequest.Content.password = password;

                var email = SessionManager.Instance.RegisterRequest.Content.email;
                var phone = SessionManager.Instance.RegisterRequest.Content.phoneNumber;

                CheckNumber(phone, email).ContinueWith(delegate (Task arg) { });
            }
            else
            {
                ChangeCredential().ContinueWith(delegate (Task arg) { });
            }
        }

        private async Task CheckNumber(string phoneNumber, string email)
        {
            NewLoyalty.Models.AppConfig.FunzionalitaDinamiche funcionality;
            // A missing numberPhone entry leaves funcionality null, which skips the match call and
            // requests the OTP without a token.
            SessionManager.Instance.AppConfig.app.funzionalitaDinamiche.TryGetValue("numberPhone", out funcionality);

            if (funcionality != null && funcionality.enable)
            {
                var match = await new InteractorAccount().Match(string.Empty, string.Empty, phoneNumber, "0");
                var result = Enumerators.ExistsResultEnum.ERROR;
                try
                {
                    // The service's match string is parsed case-insensitively into
                    // ExistsResultEnum; any failure, an unrecognised value included, is logged and
                    // leaves the result at ERROR.
                    result = (Enumerators.ExistsResultEnum)Enum.Parse(typeof(Enumerators.ExistsResultEnum), match.data.match, true);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                }

                // The mock service pointer forces NONE, so the token path then depends only on
                // whether a token is present.
                if (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock)
                {
                    result = Enumerators.ExistsResultEnum.NONE;
                }

                if (result != Enumerators.ExistsResultEnum.ERROR && match.data.token != null)
                    await OtpRequest(phoneNumber, email, match.data.token);
                else
                    await OtpRequest(phoneNumber, email, string.Empty);
            }
            else
                await OtpRequest(phoneNumber, email, string.Empty);

        }
        private async Task<string> OtpRequest(string phoneNumber, string email, string token)
        {
            view.Loader(true);
            var result = await new InteractorRegistrazione().OtpRequest(phoneNumber, token);
            // In mock mode the OTP page opens whatever the request returned.
            view.Loader(false);
            if (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock)
            {
                view.GoToOTP(token);
                return string.Empty;
            }
            // An empty or null response shows the generic alert unless another alert is already
            // visible, in which case the page simply stays.
            if (string.IsNullOrEmpty(result) && !ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
            }
            else if (!string.IsNullOrEmpty(result))
            {
                view.GoToOTP(token);
            }
            return string.Empty;
        }

        private async Task ChangeCredential()
        {
            view.Loader(true);
            var result = await new InteractorRegistrazione().ChangeCredential(SessionManager.Instance.RegisterRequest.Content.email, this.confirmPassword, SessionManager.Instance.RegisterRequest.Content.cf);
            view.Loader(false);
            // On success the thank-you page carries CHANGE_CREDENTIAL as its close event; on
            // failure the server's copy text appears in an alert, again only if none is visible.
            if (result.okay)
            {
                var modelPage = new ThankYouModel
                {
                    CloseTypeEvent = CloseEventType.CHANGE_CREDENTIAL,
                    typeThankYouPage = TypeThankYouPage.OK_PAGE,
                    Title = "<b>Grazie!</b>",
                    SubTitle = "Riceverai un messaggio all'indirizzo di posta elettronica indicato. La modifica sarà attiva solo dopo aver cliccato sul link di convalida presente all'interno della email.",
                    FirstButton = "Accedi"
                };
                view.ThankYouPage(modelPage);
            }
            else if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.CustomError("Attenzione", result.copy, "Chiudi", false));
            }

        }
    }
}
