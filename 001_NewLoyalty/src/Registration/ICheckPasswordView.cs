/*
 * Password check view. It does not include ICheckMissingDate. It reports errors separately for the
 * password and its confirmation, then continues to name entry, OTP with a token, or a thank-you
 * page.
 */
using System;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration
{
    public interface ICheckPasswordView : IBaseView
    {
        void GoToPageNameSurname();

        void EnableButton(Boolean enabled);

        void ErrorPassword(String msg);

        void ErrorPasswordConfirm(String msg);

        void ThankYouPage(ThankYouModel model);

        void GoToOTP(String token);
    }
}
