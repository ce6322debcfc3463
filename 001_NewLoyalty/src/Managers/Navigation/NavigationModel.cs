/*
 * Carries a navigation request: a destination that defaults to None, an untyped model, arguments
 * that default to one empty string, and an optional push notification.
 */
namespace NewLoyalty.Managers.Navigation
{
    using Enumerators;
    using NewLoyalty.Models.PushNotification;

    public class NavigationModel
    {
        public object Model { get; set; }

        public string[] Args { get; set; } = new[] { "" };

        public EnumNavigation Destination { get; set; } = EnumNavigation.None;

        public PushNotificationModel PushNotification { get; set; }
    }
}
