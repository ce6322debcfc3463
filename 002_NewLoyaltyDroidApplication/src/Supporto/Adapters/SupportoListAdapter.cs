/*
 * A RecyclerView adapter over SupportoItem rows. OnCreateViewHolder inflates one row_supporto view
 * per holder, and OnBindViewHolder hands the item at each position to its holder. The holder keeps
 * that item, so a tap anywhere on the row passes it to the listener.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Supporto;

namespace NewLoyalty.Droid.Application.Supporto.Adapters
{
    /// <summary>
    /// Support channels, one title and subtitle per row; a tap is reported to the listener. A null
    /// list counts as empty.
    /// </summary>
    public class SupportoListAdapter : RecyclerView.Adapter
    {
        private readonly List<SupportoItem> list;
        private readonly ISupportoListListener listener;

        public SupportoListAdapter(List<SupportoItem> list, ISupportoListListener listener)
        {
            this.list = list;
            this.listener = listener;
        }

        /// <summary>
        /// With a count of 0, RecyclerView never asks for a bind, so list[position] below is never
        /// read on a null list.
        /// </summary>
        public override int ItemCount => list?.Count ?? 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as SupportoHolder).Bind(list[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // With attachToRoot false, the parent's layout params apply, but RecyclerView attaches
            // the row itself.
            return new SupportoHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_supporto, parent, false), listener);
        }

        public interface ISupportoListListener
        {
            void OnItemClick(SupportoItem item);
        }

        public class SupportoHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private readonly TextView titleTv, subTitleTv;
            private readonly ISupportoListListener listener;
            /// <summary>
            /// The item last bound. Holders are recycled, so each Bind overwrites it and a tap
            /// reports the row now on screen.
            /// </summary>
            private SupportoItem model;

            public SupportoHolder(View itemView, ISupportoListListener listener) : base(itemView)
            {
                this.listener = listener;
                itemView.SetOnClickListener(this);
                titleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
                subTitleTv = itemView.FindViewById<TextView>(Resource.Id.subTitleTv);
            }

            public void Bind(SupportoItem item)
            {
                model = item;
                titleTv.Text = item?.title;
                subTitleTv.Text = item?.subTitle;
                // Visible is set back explicitly because a recycled holder may still be hidden
                // from an earlier item that had no subtitle.
                subTitleTv.Visibility = string.IsNullOrEmpty(item?.subTitle) ? ViewStates.Gone : ViewStates.Visible;
            }

            public void OnClick(View v)
            {
                listener?.OnItemClick(model);
            }
        }
    }
}
