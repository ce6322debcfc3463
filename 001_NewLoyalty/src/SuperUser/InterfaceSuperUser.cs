/*
 * Super-user screen contract: route to prospect or home, close, or toggle the button.
 */
using System;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.SuperUser
{
    public interface InterfaceSuperUser : IBaseView
    {

        void GoToProspect();

        void GoToHome();

        void ClosePage();

        void EnableButton(Boolean Enable);
    }
}
