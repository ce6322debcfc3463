/*
 * Complete-profile view for entering the tax code. The controller sets every text through setters,
 * fixes name and surname, caps the CF length and toggles the CF field and the button. From here it
 * goes to computing a CF from name and surname, to OTP by email or phone, or to a result page.
 */
using System;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.Interface
{
    public interface IInsertCfCompleteProfileView: IBaseView
    {

        void EnableButton(Boolean enabled);

        void SetTitle(String title);

        void SetDescription(String description);

        void SetTextFieldsTitle(String nameTitle, String usernameTitle, String cfTitle);

        void SetButtonTitle(String title);

        void SetFooterTitle(String footerTitle);

        /// <summary>
        /// Name and surname are passed in so the view can show them as fixed values.
        /// </summary>
        void SetTextFieldsNotEditable(String name, String surname);

        void GoToCreaCF(String name, String surname);

        void SetLimitLenghtCF(Int32 limitCF);

        /// <summary>
        /// Both OTP routes carry the entered CF and the StatiLegacy forward, so the next step
        /// receives both.
        /// </summary>
        void GoToOtpThroughEmail(String email, String cf, StatiLegacy stateLegacy);

        void GoToOtpThroughPhoneNumber(String phoneNumber, String cf, StatiLegacy stateLegacy);

        void ShowTYOrKOPage(ThankYouModel model);

        void EnabledCf(Boolean enable);
    }
}
