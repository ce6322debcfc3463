/*
 * Complete-profile view for setting an email username. After setting the titles and checking the
 * email, the controller goes to OTP by email or to CF entry, passing the email and StatiLegacy.
 */
using System;
using NewLoyalty.Login;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.Interface
{
    public interface ISetUsernameEmailCompleteProfileView: IBaseView
    {
        void EnableButton(Boolean enabled);

        void ErrorEmail(ValidationField validation);

        void SetTitle(String title);

        void SetDescription(String description);

        void SetTextFieldTitle(String title);

        void SetButtonTitle(String title);

        void GoToOtpThroughEmail(String email, StatiLegacy stateLegacy);

        void GoToInsertCF(String email, StatiLegacy stateLegacy);
    }
}
