/*
 * Presents the password-recovery screen. It provides fixed Italian labels and e-mail validation
 * that drives the error state and the button. A recovery call through UIInteractor ends in a
 * thank-you page or a retry alert. Analytics are tracked on view ready and after the thank-you
 * page is shown.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Models;
using NewLoyalty.Registration.UniqueId;

namespace NewLoyalty.Login.RecuperaPassword
{
    public class RegistrazioneRecuperaPasswordPresenter : Models.REST.Responses.BaseResponse
    {

        private IRecuperaPassword iview;
        UIInteractor interactor;

        public string Title
        {
            get
            {
                return "Recupera password";
            }
        }

        public string SubTitle
        {
            get
            {
                return "Inserisci il tuo indirizzo e-mail. Riceverai un link per reimpostare la nuova password.";
            }
        }
        public string LabelForm
        {
            get
            {
                return "Email";
            }
        }

        public string LabelButton
        {
            get
            {
                return "Continua";
            }
        }
        
        public RegistrazioneRecuperaPasswordPresenter(IRecuperaPassword iview)
        {
            this.iview = iview;
            interactor = new UIInteractor();
        }

        public void OnViewReady()
        {
			Helper.ConstantAnalytics.Registrazione(Helper.ConstantAnalytics.Type.Recupera_Password);
            // Starting with an empty address puts the field in the none state, so no error shows
            // and the button stays disabled.
            SetEmail(string.Empty);
        }


        public void SetEmail(string email)
        {
            ValidationField validation = ValidateEmail(email) ? ValidationField.success : ValidationField.error;

            // Empty overrides the validation result, so a cleared field shows no error rather than
            // an invalid one.
            if (String.IsNullOrEmpty(email))
            {
                validation = ValidationField.none;
            }

            iview.ErrorEmail(validation);
            iview.EnableButton(validation == ValidationField.success);
        }

        bool ValidateEmail(string email)
        {

            // Uses the same username rule as the unique-ID registration, so only addresses
            // accepted there enable the button.
            return PageUsernamePresenter.UtilityUniqueId.ValidateUsername(email);

        }

        public void TapButton(string email)
        {
            // Runs the request without waiting: the tap handler returns at once while the loader
            // covers the call.
            ServiceRecuperaPassword(email).ContinueWith(arg =>
            {
            });
        }

        async Task ServiceRecuperaPassword(string email_)
        {
            iview.Loader(true);
            var result = await this.interactor.RecuperaPassword(email_);
            iview.Loader(false);
            // A false result from RecuperaPassword shows the retry alert, unless another alert is
            // already visible.
            if (result)
            {
                this.ShowThankYouPage(email_);
            }
            else
            {
                this.ShowAlert();
            }
        }

        private void ShowAlert()
        {
            if (!Helper.Boot.ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorServiziNonDisponibileRiprovare());
            }
        }


        private void ShowThankYouPage(string email)
        {
            Models.Alert.ThankYouModel model = new Models.Alert.ThankYouModel();
            model.CloseTypeEvent = Models.Alert.CloseEventType.RECUPERA_PASSWORD;
            model.typeThankYouPage = Models.Alert.TypeThankYouPage.OK_PAGE;
            model.Title = "Perfetto!<br>Controlla la tua casella email.";
            // The address goes into the subtitle as typed; the text uses br tags, so the view
            // renders HTML.
            model.SubTitle = "Abbiamo inviato un link per il reset della password all’indirizzo " + email + ".<br><br>Se l’indirizzo indicato è quello con cui ti sei registrato potrai reimpostare le tue credenziali.";
            model.FirstButton = "Accedi a Evvanix Energia";
            iview.ShowThankYouPage(model);
			// Tracked only after the page is shown, so this event marks a successful request.
			Helper.ConstantAnalytics.Registrazione(Helper.ConstantAnalytics.Type.Esito_Recupera_Password);
        }
    }

}
