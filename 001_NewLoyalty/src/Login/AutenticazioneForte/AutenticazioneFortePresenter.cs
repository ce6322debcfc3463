/*
 * Drives the strong-authentication screen. It fills the view from the strongAuth section of the
 * app config and tracks which of the two identifier fields the user is typing in. The trimmed text
 * is validated against regex patterns stored Base64-encoded in the config. On the Accedi action it
 * calls AutenticazioneForteInteractor and navigates according to the TypeAuthentication given at
 * construction. Typing in one field hides the other, so only one identifier is sent. Errors go to
 * field-level messages or to the shared error manager.
 */
using System.Threading.Tasks;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models.AlertPopUp;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.ServiceError.Service;
using System.Text.RegularExpressions;
using System;
using System.Text;

namespace NewLoyalty.Login.AutenticazioneForte
{
    public class AutenticazioneFortePresenter
    {

        private AutenticazioneForteInteractor interactor;
        private IAutenticazioneForte iview;
        private TypeAuthentication type;
        /// <summary>
        /// This starts at the enum's default until OnTextChanged sets it; CheckValue and ShowError
        /// act only on the ClientNumber and ContractNumber cases.
        /// </summary>
        private InputTextType inputTextType;
        private string textInserted = "";
        /// <summary>
        /// Read once when the presenter is created, so SessionManager.Instance.AppConfig must
        /// already be loaded; later config changes are not seen here.
        /// </summary>
        private Models.AppConfig.StrongAuth configStrongAuth = SessionManager.Instance.AppConfig.app.strongAuth;

        public AutenticazioneFortePresenter(IAutenticazioneForte iview, TypeAuthentication type)
        {
            this.iview = iview;
            this.type = type;
            this.interactor = new AutenticazioneForteInteractor();
        }

        public void OnViewReady()
        {
            Helper.ConstantAnalytics.TracciaStrongAuth(ConstantAnalytics.StrongAuthType.ViewReady, ServiceBoot.Instance.GetShareSettings.GetString("Login_userUPN", true),"","");
            iview.ShowClientNumberView(true);
            iview.ShowContractNumberView(true);
            iview.EnableAccediButton(false);
            iview.TitleContractNumberTextField(configStrongAuth.strongAuthContractNumberLabel);
            iview.TitleClientNumberTextField(configStrongAuth.strongAuthClientNumberLabel);
            iview.SetDescriptionLabel(configStrongAuth.strongAuthDescription);
            iview.SetTitleView(configStrongAuth.strongAuthTitle);
            iview.SetTitleButton(configStrongAuth.strongAuthClientNumberCTA);
        }

        public string TitleSection()
        {
            return configStrongAuth.strongAuthTitle;
        }

        public void InfoClientNumberTouched()
        {
            var model = new AlertPopUp();

			string title = configStrongAuth.strongAuthClientNumberPopupTitle;
			model.titleHeader = title;
            model.descrCenter = configStrongAuth.strongAuthClientNumberPopupDescription;
            model.buttonName = configStrongAuth.strongAuthClientNumberPopupCTA;
            model.buttonFooter = "";

            iview.InfoAlert(model);
        }

        public void InfoContractNumberTouched()
        {
            var model = new AlertPopUp();

			string title = configStrongAuth.strongAuthContractNumberPopupTitle;
			model.titleHeader = title;
            model.descrCenter = configStrongAuth.strongAuthContractNumberPopupDescription;
            model.buttonName = configStrongAuth.strongAuthContractNumberPopupCTA;
            model.buttonFooter = "";

            iview.InfoAlert(model);
        }

        public void ActionButtonAccedi()
        {
            if (!this.CheckValue())
            {
                this.ShowError();
                iview.EnableAccediButton(false);
                return;
            }
            // Only the field last typed in carries the text; the other is sent empty, which the
            // interactor uses to pick its analytics label.
            var numeroCliente = this.inputTextType == InputTextType.ClientNumber ? this.textInserted : "";
            var numeroContratto = this.inputTextType == InputTextType.ContractNumber ? this.textInserted : "";

            // Fire-and-forget: the continuation only logs the task status, so a fault in the
            // request shows up as Faulted in the debug output and is not rethrown.
            this.StrongAuthenticationRequest(numeroCliente, numeroContratto).ContinueWith(arg =>
            {
                System.Diagnostics.Debug.WriteLine($"UI - NonSeiTu -> {arg.Status}");
            });
        }

        /// <summary>
        /// A call with no argument binds to the parameterless ShowError below, because C# prefers
        /// the overload with no omitted optional parameters; this one runs only when a description
        /// is passed.
        /// </summary>
        private void ShowError(string desc = null)
        {
            ErrorModel model = desc == null ? ErrorModel.ErrorGeneric() : ErrorService.CustomError("Attenzione", desc, configStrongAuth.strongAuthCloseButton);
            if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(model);
            }
        }

        public void OnFocusChanged()
        {
            this.iview.HideError(ColorApp.LINE_GRAY_LIGHT);
        }

        public void OnCloseKeyboard()
        {
            // Validation waits until at least one character is kept after trimming, so closing the
            // keyboard on an empty field shows no error.
            if (this.textInserted.Length >= 1 && !this.CheckValue())
            {
                this.ShowError();
                this.iview.EnableAccediButton(false);
            }
        }

        public void OnTextChanged(string text, InputTextType textType)
        {
            this.textInserted = text.Trim();
            // This tests the untrimmed text: input made only of spaces is not treated as empty
            // here, even though textInserted becomes empty.
            if (text.Length == 0)
            {
                this.iview.ShowContractNumberView(true);
                this.iview.ShowClientNumberView(true);
                this.iview.EnableAccediButton(false);
                this.iview.HideError(ColorApp.LINE_GRAY_LIGHT);
                return;
            }
            // The button is enabled from the raw length: eight characters keep it disabled and
            // nine enable it. The regex check runs later, on the tap.
            this.iview.EnableAccediButton(text.Length >= 9);
            switch (textType)
            {
                case InputTextType.ClientNumber:
                    this.inputTextType = textType;
                    this.iview.ShowContractNumberView(false);
                    break;
                case InputTextType.ContractNumber:
                    this.inputTextType = textType;
                    this.iview.ShowClientNumberView(false);
                    break;
                default:
                    break;
            }
        }

        private bool CheckValue()
        {
            switch (this.inputTextType)
            {
                case InputTextType.ClientNumber:
                    // The pattern is stored Base64-encoded and decoded as UTF-8 before matching;
                    // an invalid Base64 value makes Convert.FromBase64String throw
                    // FormatException. Regex.Match succeeds on a match anywhere unless the pattern
                    // itself is anchored.
                    var stringBits = Convert.FromBase64String(Models.AppConfig.Link.GetUrl("regexClientNumberStrongAuth"));
                    string regexClientNumberStrongAuth = Encoding.UTF8.GetString(stringBits, 0, stringBits.Length);
                    return Regex.Match(textInserted, regexClientNumberStrongAuth).Success;
                case InputTextType.ContractNumber:
                    var stringBitsC = Convert.FromBase64String(Models.AppConfig.Link.GetUrl("regexContractNumberStrongAuth"));
                    string regexContractNumberStrongAuth = Encoding.UTF8.GetString(stringBitsC, 0, stringBitsC.Length);

                    return Regex.Match(textInserted, regexContractNumberStrongAuth).Success;
                default:
                    return false;
            }
        }

        private void ShowError()
        {
            switch (this.inputTextType)
            {
                case InputTextType.ClientNumber:
                    // Empty or all-digit text gets the length message and text with any other
                    // character gets the only-numbers message; e.g. "12a" yields the only-numbers
                    // error and "123" the length error.
                    if (!Regex.Match(this.textInserted, "^([0-9]){0,}$").Success)
                    {
                        this.iview.ShowErrorClientNumberTextField(configStrongAuth.strongAuthClientNumberOnlyNumberError, ColorApp.MAGENTA);
                    }
                    else
                    {
                        this.iview.ShowErrorClientNumberTextField(configStrongAuth.strongAuthClientNumberLengthError, ColorApp.MAGENTA);
                    }
                    break;
                case InputTextType.ContractNumber:
                    this.iview.ShowErrorContractNumberTextField(configStrongAuth.strongAuthContractNumberError, ColorApp.MAGENTA);
                    break;
                default:
                    break;
            }
        }

        async Task StrongAuthenticationRequest(string numeroCliente, string numeroContratto)
        {
            iview.Loader(true);
            var response = await this.interactor.StrongAuthentication(numeroCliente, numeroContratto);
            iview.Loader(false);

            // There is no navigation without a token: a null response or an empty token leaves the
            // screen as it is, and TypeAuthentication values other than Login and Merge are
            // ignored.
            if (response != null && !String.IsNullOrEmpty(response.token))
            {
                if (type == TypeAuthentication.Login)
                {
                    iview.GoToLogin();
                }
                else if (type == TypeAuthentication.Merge)
                {
                    iview.GoToHome();
                }
            }
        }
    }
}
