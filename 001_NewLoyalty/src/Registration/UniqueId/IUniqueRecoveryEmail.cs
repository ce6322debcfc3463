/*
 * Unique-recovery email view: toggle login, go to email or back, cap the CF length, open an
 * external app URL.
 */
using System;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.UniqueId
{
    public interface IUniqueRecoveryEmail: IBaseView
    {
        void EnableButtonLogin(Boolean enabled);

        void GoToEmail();

        void GoToBack();

        void SetLimitLenghtCF(Int32 number);

        void GoToExsternalApp(String url);
    }
}
