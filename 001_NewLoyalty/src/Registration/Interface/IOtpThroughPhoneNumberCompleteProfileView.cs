/*
 * OTP-by-phone step of complete profile. Its members match the email variant, as a separate
 * interface.
 */
using System;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.Interface
{
    public interface IOtpThroughPhoneNumberCompleteProfileView: IBaseView
    {
        void ClearOtp();

        void EnableButton(Boolean isEnable);

        void ShowTYOrKOPage(ThankYouModel model);
    }
}
