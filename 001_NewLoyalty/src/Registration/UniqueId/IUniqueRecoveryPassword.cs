/*
 * Password recovery view. It reports username errors, toggles the button, prefills the username,
 * and shows a thank-you page or opens an external URL.
 */
using System;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.UniqueId
{
    public interface IUniqueRecoveryPassword: IBaseView
    {
        void ErrorUsername(ValidationField validation);

        void EnableButtonLogin(Boolean enabled);

        void SetUsername(String username);

        void ShowThankYouPage(ThankYouModel model);

        void GoToExsternalApp(String url);
    }
}
