/*
 * Complete-profile view for the phone number. The controller sets the titles and the prefix list
 * and reports number errors through a ValidationField. It then continues either to CF entry or to
 * OTP by phone, passing the number and StatiLegacy either way.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Login;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.Interface
{
    public interface IInsertPhoneNumberCompleteProfileView: IBaseView
    {
        void EnableButton(Boolean enabled);

        void SetTitle(String title);

        void SetDescription(String description);

        void SetPrefixTitle(String title);

        void SetTelephoneTitle(String title);

        void SetButtonTitle(String title);

        void GoToInsertCF(String phoneNumber, StatiLegacy stateLegacy);

        void ErrorNumber(ValidationField validationField);

        void SetListPrefix(List<String> listPefix);

        void GoToOtpThroughPhoneNumber(String phoneNumber, StatiLegacy stateLegacy);
    }
}
