/*
 * Gives presenters two helpers for navigation pending from a push notification. One follows the
 * next destination if PushPresenter reports one. The other clears the navigation list, but only
 * when a destination is pending.
 */
using NewLoyalty.Home.Enums;
using NewLoyalty.Managers.Navigation;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.PushNotification.Services;
using NewLoyalty.Rest;
using NewLoyalty.Utils.Core;
using NewLoyalty.Novita;

namespace NewLoyalty.Presenter
{
    public abstract class BaseNavigatorPresenter
    {
        public void CheckNextNavigationFromPush()
        {
            if (PushPresenter.Instance.IsNextDestination())
            {
                PushPresenter.Instance.NavigateToNextDestination();
            }
        }

        public void CleanNavigationFromPush()
        {
            if (PushPresenter.Instance.IsNextDestination())
            {
                PushPresenter.Instance.CleanNAvigationList();
            }
        }
    }
}
