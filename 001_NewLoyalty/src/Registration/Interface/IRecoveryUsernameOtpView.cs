/*
 * Generic recovery OTP view: clear the code, toggle the button, advance.
 */
using System;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.Interface
{
    public interface IRecoveryUsernameOtpView : IBaseView
    {

        void ClearOtp();

        void EnableButton(Boolean isEnable);

        void GoToNextStep();
    }
}
