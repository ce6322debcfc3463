/*
 * OTP-by-email step of complete profile. It clears the code, toggles the button, and shows a
 * thank-you or KO page.
 */
using System;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.Interface
{
    public interface IOtpThroughEmailCompleteProfileView: IBaseView
    {
        void ClearOtp();

        void EnableButton(Boolean isEnable);

        void ShowTYOrKOPage(ThankYouModel model);
    }
}
