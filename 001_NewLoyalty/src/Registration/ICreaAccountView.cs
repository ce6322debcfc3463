/*
 * Account creation view with two routes: prospect home or the privacy check.
 */
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration
{
    public interface ICreaAccountView : IBaseView
    {
        void GoToHomeProspect();

        void GoToCheckPrivacy();
    }
}
