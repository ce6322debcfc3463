/*
 * Password recovery view: thank-you page, email validation through ValidationField, and button
 * enabling.
 */
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Login.RecuperaPassword
{
    public interface IRecuperaPassword : IBaseView
    {
        void ShowThankYouPage(ThankYouModel model);

        void ErrorEmail(ValidationField validation);

        void EnableButton(bool isEnable);
    }
}
