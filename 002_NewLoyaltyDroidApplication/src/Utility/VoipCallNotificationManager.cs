/*
 * Posts and removes one ongoing notification for a VoIP call; tapping it opens VoipCallActivity.
 * On API 26 and later the channel is registered before Notify, because Android does not show a
 * notification whose channel does not exist. VoipNotificationService cancels the same notification
 * ID when the task is removed.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using NewLoyalty.Droid.Application.Supporto;

namespace NewLoyalty.Droid.Application.Utility
{
    public class VoipCallNotificationManager
    {
        /// <summary>
        /// Shared with VoipNotificationService. Posting again with this ID replaces the
        /// notification already shown.
        /// </summary>
        public const int NOTIFICATION_ID = 0;
        /// <summary>
        /// The builder and the registered channel must use this same ID.
        /// </summary>
        public const string CHANNEL_ID = "01";
        public const string CHANNEL_NAME = "support channel";
        public const string CHANNEL_DESCRIPTION = "channel description";
        public const string NOTIFICATION_TITLE = "Evvanix Voip";
        public const string NOTIFICATION_CONTENT = "Accessing audio input. Touch to return to app";

        public static void CreateNotification(Activity activity)
        {
            Intent resultIntent = new Intent(activity, typeof(VoipCallActivity));

            // UpdateCurrent reuses an existing matching pending intent (request code 0) and
            // replaces its extras.
            var resultPendingIntent = PendingIntent.GetActivity(activity, 0, resultIntent, PendingIntentFlags.UpdateCurrent);

            var notification = new NotificationCompat.Builder(activity, CHANNEL_ID)
                .SetSmallIcon(Resource.Drawable.icon_headset)
                .SetContentTitle(NOTIFICATION_TITLE)
                .SetContentText(NOTIFICATION_CONTENT)
                .SetStyle(new NotificationCompat.BigTextStyle()
                    .BigText(NOTIFICATION_CONTENT)) //set this if you want to have big text you can expend
                .SetCategory("call")
                .SetPriority(NotificationCompat.PriorityDefault)
                .SetOngoing(true)
                .SetContentIntent(resultPendingIntent)
                .Build();

            // The notification is built before the channel exists, but the channel is only needed
            // at the point of Notify.
            CreateNotificationChannel(activity);
            ((NotificationManager)activity.GetSystemService(Context.NotificationService)).Notify(NOTIFICATION_ID, notification);
        }

        public static void DeleteNotification(Activity activity)
        {
            var notificationManager = (NotificationManager)activity.GetSystemService(Context.NotificationService);

            // Removes the notification only if it was posted with the same NOTIFICATION_ID.
            notificationManager.Cancel(NOTIFICATION_ID);
        }

        private static void CreateNotificationChannel(Activity activity)
        {
            // Create the NotificationChannel, but only on API 26+ because
            // the NotificationChannel class is new and not in the support library
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // Low importance shows the notification without playing a sound.
                NotificationChannel channel = new NotificationChannel(CHANNEL_ID, CHANNEL_NAME, NotificationImportance.Low)
                {
                    Description = CHANNEL_DESCRIPTION
                };

                // Register the channel with the system; you can't change the importance
                // or other notification behaviors after this
                NotificationManager notificationManager = (NotificationManager)activity.GetSystemService(Android.Content.Context.NotificationService);
                notificationManager.CreateNotificationChannel(channel);
            }
        }
    }
}
