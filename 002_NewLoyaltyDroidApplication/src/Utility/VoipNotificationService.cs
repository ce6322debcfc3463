/*
 * A started, non-exported service that does not support binding. When the user removes the app's
 * task, it cancels the VoIP call notification by its shared ID and then stops itself.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace NewLoyalty.Droid.Application.Utility
{
    [Service(Exported = false, Enabled = true)]
    public class VoipNotificationService : Service
    {
        /// <summary>
        /// Returning null means no client can bind to this service.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnTaskRemoved(Intent rootIntent)
        {
            base.OnTaskRemoved(rootIntent);

            ((NotificationManager)GetSystemService(Context.NotificationService)).Cancel(VoipCallNotificationManager.NOTIFICATION_ID);

            //Stopping self service after clearing all
            StopSelf();
        }
    }
}
