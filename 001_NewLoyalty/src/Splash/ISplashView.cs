/*
 * Splash screen contract. It routes to tour, snodo, login, home or prospect home. Its only
 * value-returning member reports first install or update as an Int32.
 */
using System;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Splash
{
    public interface  ISplashView: IBaseView
    {

        void GoToTour();

        void GoToSnodo();

        void GoToLogin();

        void GoToHome();

        void GoToHomeProspect();

        Int32 DetectFirstInstallationOrUpdate();
    }
}
