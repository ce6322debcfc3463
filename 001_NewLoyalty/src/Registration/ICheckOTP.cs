/*
 * OTP check view. It can clear the entered code, return to the number page, or show an exists page
 * chosen by TypeConfirmPage.
 */
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration
{
    public interface ICheckOTP : IBaseView, ICheckMissingDate
    {

        void GoToThankYouPage(ThankYouModel model);

        void GoToNumberPage();

        void ClearOtp();

        void ShowExistsPage(ConfermaModel model, TypeConfirmPage type);
    }
}
