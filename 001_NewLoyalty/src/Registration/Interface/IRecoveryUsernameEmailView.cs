/*
 * Username recovery view by email. The controller sets the titles, validates the email and its
 * confirmation, and then moves to OTP with a token or shows a confirm page.
 */
using System;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.Interface
{
    public interface IRecoveryUsernameEmailView: IBaseView
    {

        void EnableButton(Boolean enabled);

        /// <summary>
        /// Each field reports errors two ways: a ValidationField here, or a plain message through
        /// the Text variants below.
        /// </summary>
        void ErrorEmail(ValidationField validation);

        void ErrorEmailConferma(ValidationField validation);

        void ErrorEmailText(String msg);

        void ErrorEmailTextConferma(String msgConferma);

        void SetTitle(String title);

        void SetDescription(String description);

        void SetTextFieldTitle(String title);

        void SetTextFieldTitleConferma(String title);

        void SetButtonTitle(String title);

        void GoToOtpThroughEmail(String token);

        void ShowConfirmPage(ConfermaModel condermaModel);
    }
}
