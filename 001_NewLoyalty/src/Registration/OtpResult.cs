/*
 * OTP outcomes. otp_ko is zero, so an unset result reads as otp_ko.
 */
namespace NewLoyalty.Registration
{
    public enum OtpResult
    {
        otp_ko,
        otp_ok,
        error
    }
}
