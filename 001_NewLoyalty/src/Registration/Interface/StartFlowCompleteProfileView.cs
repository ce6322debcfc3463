/*
 * First complete-profile screen. It sets texts, then branches to email username, phone number or
 * CF entry, each keeping StatiLegacy.
 */
using System;
using NewLoyalty.Login;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.Interface
{
    public interface StartFlowCompleteProfileView : IBaseView
    {
        void SetDescription(String description);

        void GoToSetUsernameEmailCompleteProfile(StatiLegacy stateLegacy);

        void GoToSetPhoneNumberCompleteProfile(StatiLegacy stateLegacy);

        /// <summary>
        /// The argument order here is StatiLegacy then email, the reverse of GoToInsertCF in
        /// ISetUsernameEmailCompleteProfileView.
        /// </summary>
        void GoToInsertCf(StatiLegacy stateLegacy, String email);

        void SetTitleButton(String titleButton);

        void SetTitlePage(String titlePage);
    }
}
