/*
 * View contract for the strong authentication screen, with a client-number field and a
 * contract-number field. Each field can be shown, titled and given an error message with a colour
 * string, and HideError takes only the colour. The view also sets title, description and button
 * text, enables the Accedi button, shows an AlertPopUp, and goes to login or home.
 */
using NewLoyalty.Models.AlertPopUp;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Login.AutenticazioneForte
{
    public interface IAutenticazioneForte : IBaseView
    {
        void GoToLogin();

        void GoToHome();

        void InfoAlert(AlertPopUp model);

        void ShowContractNumberView(bool v);

        void ShowClientNumberView(bool v);

        void EnableAccediButton(bool enabled);

        void ShowErrorClientNumberTextField(string errorMessage, string color);

        void ShowErrorContractNumberTextField(string errormessage, string color);

        void TitleContractNumberTextField(string strongAuthContractNumberLabel);

        void TitleClientNumberTextField(string strongAuthClientNumberLabel);

        void SetDescriptionLabel(string strongAuthDescription);

        void SetTitleView(string strongAuthTitle);

        void SetTitleButton(string strongAuthClientNumberCTA);

        void HideError(string color);
    }
}
