/*
 * Two overlay contracts with the same close and create shape. Only IDisservice takes an image URL.
 */
using System;

namespace NewLoyalty.Subscription.Disservice
{
    public interface IDisservice
    {

        void ClosePage();

        void CreatePage(String title, String desc, String footer, String urlImage);
    }

    public interface IPushNotificationOverlay
    {
        void ClosePage();
        void CreatePage(String title, String desc, String footer);
    }
}
