/*
 * Username recovery view for changing the number. The controller sets the titles and the prefix
 * list and reports number errors through a ValidationField. It then moves to OTP by phone with a
 * token or shows a confirm page.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.Interface
{
    public interface IRecoveryUsernameModifyNumberView: IBaseView
    {
        void EnableButton(Boolean enabled);

        void SetTitle(String title);

        void SetDescription(String description);

        void SetPrefixTitle(String title);

        void SetTelephoneTitle(String title);

        void SetButtonTitle(String title);

        void GoToOtpThroughPhoneNumber(String token);

        void ErrorNumber(ValidationField validationField);

        void SetListPrefix(List<String> listPefix);

        void ShowConfirmPage(ConfermaModel confermaModel);
    }
}
