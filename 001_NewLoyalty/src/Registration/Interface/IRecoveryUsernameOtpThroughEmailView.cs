/*
 * OTP-by-email recovery step. CheckBiometrics is its only member that returns a value, so the
 * controller asks the view for it.
 */
using System;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.Interface
{
    public interface IRecoveryUsernameOtpThroughEmailView: IBaseView
    {
        void ClearOtp();

        void EnableButton(Boolean isEnable);

        void ShowTYOrKOPage(ThankYouModel model);

        bool CheckBiometrics();
    }
}
