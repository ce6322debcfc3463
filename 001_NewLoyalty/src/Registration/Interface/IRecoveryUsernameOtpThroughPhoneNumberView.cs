/*
 * OTP-by-phone recovery step. It has the same members as the email step, including the
 * CheckBiometrics query.
 */
using System;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.Interface
{
    public interface IRecoveryUsernameOtpThroughPhoneNumberView: IBaseView
    {
        void ClearOtp();

        void EnableButton(Boolean isEnable);

        void ShowTYOrKOPage(ThankYouModel model);

        bool CheckBiometrics();
    }
}
