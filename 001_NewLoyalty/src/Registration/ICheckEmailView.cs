/*
 * Email check view. Errors come in two forms for each field: a ValidationField or a plain message,
 * for both the email and its confirmation. On success it moves to OTP by email.
 */
using System;
using NewLoyalty.Login;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration
{
    public interface ICheckEmailView : IBaseView, ICheckMissingDate
    {
        void ErrorEmail(ValidationField validation);

        void ErrorEmailConferma(ValidationField validation);

        void ErrorEmailText(String msg);

        void ErrorEmailTextConferma(String msgConferma);

        void GoToOtpThroughEmail();
    }
}
