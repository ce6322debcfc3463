/*
 * Unique-username page. The controller toggles login, fills the username list and its texts, shows
 * the edit footer, and routes to login, back, or OTP pages for changing the email or the number.
 */
using System;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.UniqueId
{
    public interface IUniquePageEmail: IBaseView
    {
        void EnableButtonLogin(Boolean enabled);

        void SetFormEmail(UIResponseUsernameList list);

        void ShowFooterEditIUsername(Boolean enabled);

        void GoToLogin();

        void GoToBack();

        void OtpPageModifyEmail();

        void SetSubTitle(String subTitle);

        void SetListUsernameTitle(String listUsernameTitle);

        void SetDescriptionNotMigratedUser(String description);

        void OtpPageModifyNumber();
    }
}
