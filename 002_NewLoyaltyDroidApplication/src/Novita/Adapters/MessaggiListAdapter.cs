/*
 * Lists push-notification messages in a RecyclerView. Each holder inflates its row once, Bind
 * fills the title, description and date and toggles the unread dot, and a tap passes the bound
 * notification to the listener. The holder remembers its last bound model because holders are
 * reused while scrolling, so a click reports the message shown in that row.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Models.PushNotification;

namespace NewLoyalty.Droid.Application.Novita.Adapters
{
    /// <summary>
    /// Message list: each row shows the title, text and date of a notification and a dot while it
    /// is unread; a tap is reported to the listener.
    /// </summary>
    public class MessaggiListAdapter : RecyclerView.Adapter
    {
        private readonly List<PushNotificationModel> list;
        private readonly MessaggiListListener listener;

        public MessaggiListAdapter(List<PushNotificationModel> list, MessaggiListListener listener)
        {
            this.list = list;
            this.listener = listener;
        }

        /// <summary>
        /// A null list counts as zero rows.
        /// </summary>
        public override int ItemCount => list?.Count ?? 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as MessaggioHolder).Bind(list[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The parent supplies the layout parameters while attachToRoot stays false, leaving
            // the attaching to the RecyclerView.
            return new MessaggioHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_messaggio, parent, false), listener);
        }

        public interface MessaggiListListener
        {
            void OnMessaggioClick(PushNotificationModel model);
        }

        public class MessaggioHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private readonly TextView titleTv, descrTv, dateTv;
            private readonly ImageView notificationDot;
            private readonly MessaggiListListener listener;
            private PushNotificationModel model;

            public MessaggioHolder(View itemView, MessaggiListListener listener) : base(itemView)
            {
                this.listener = listener;
                itemView.SetOnClickListener(this);
                titleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
                descrTv = itemView.FindViewById<TextView>(Resource.Id.descrTv);
                dateTv = itemView.FindViewById<TextView>(Resource.Id.dateTv);
                notificationDot = itemView.FindViewById<ImageView>(Resource.Id.notificationDot);
            }

            public void Bind(PushNotificationModel item)
            {
                model = item;
                titleTv.Text = item?.titoloOfferta;
                descrTv.Text = item?.descrizioneNotifica;
                dateTv.Text = item?.dataInserimento;
                // A null or empty date hides the date view, so the row keeps no blank line.
                dateTv.Visibility = string.IsNullOrEmpty(item?.dataInserimento) ? ViewStates.Gone : ViewStates.Visible;
                // The dot shows only for an existing, unread message; a null item hides it.
                notificationDot.Visibility = item != null && !item.isRead ? ViewStates.Visible : ViewStates.Gone;
            }

            public void OnClick(View v)
            {
                // model is the item from the latest Bind; with no listener the tap does nothing.
                listener?.OnMessaggioClick(model);
            }
        }
    }
}
