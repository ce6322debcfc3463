/*
 * Phone number check view. It adds moving to OTP with a token and capping the number length.
 */
using System;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration
{
    public interface ICheckNumber : IBaseView, ICheckMissingDate
    {
        void GoToOTP(String token);

        void SetLimitTextNumber(Int32 limit);
    }
}
