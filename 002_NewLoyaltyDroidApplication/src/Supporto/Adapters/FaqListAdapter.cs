/*
 * Shows FAQ topics as clickable rows and reports taps to an IFaqListListener. The adapter hands
 * its listener to every holder it creates; each holder registers itself as the click handler of
 * the whole row and remembers the FAQ it last bound, so a tap reports that FAQ. Binding shows the
 * title and, only when isVisibleNovita is set, the news label with titleNovita.
 */
using AndroidX.RecyclerView.Widget;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Managers;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.Supporto.Adapters
{
    public class FaqListAdapter : RecyclerView.Adapter
    {
        List<FAQ> list;
        IFaqListListener listener;

        public FaqListAdapter(List<FAQ> list, IFaqListListener listener)
        {
            this.list = list;
            this.listener = listener;
        }

        public override int ItemCount
        {
            // A null list shows no rows.
            get { return list?.Count ?? 0;}
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {   
            (holder as FaqHolder).BindFaqItem(list[position], position == list.Count - 1);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The row is inflated without attaching to parent, because RecyclerView attaches it
            // itself.
            return new FaqHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_faq_layout, parent, false), listener);
        }

        public class FaqHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            RelativeLayout rowLl;
            TextView titleTv;
            TextView newsTv;
            IFaqListListener listener;
            FAQ model;

            Android.Content.Context context;

            public FaqHolder(View itemView, IFaqListListener listener) : base(itemView)
            {
                context = itemView.Context;

                this.listener = listener;
                // The click handler is set once per holder rather than on every bind, so a tap
                // uses whatever model the holder holds at that moment.
                itemView.SetOnClickListener(this);

                titleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
                newsTv = itemView.FindViewById<TextView>(Resource.Id.newsTv);
            }

            public void BindFaqItem(FAQ item, bool isLast)
            {
                model = item;
                // Views are reset first because holders are reused across rows; a null item leaves
                // an empty title and a hidden news label.
                newsTv.Visibility = Android.Views.ViewStates.Gone;
                titleTv.Text = string.Empty;

                if (model != null)
                {
                    titleTv.Text = model?.title;
                    // The news label is shown only when isVisibleNovita is true, and its text is
                    // set even when it stays hidden.
                    newsTv.Visibility = model.isVisibleNovita ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
                    newsTv.Text = model.titleNovita;
                }
            }

            public void OnClick(View v)
            {
                // The FAQ sent is the one from the latest bind; with no listener the tap is
                // dropped.
                listener?.OnItemClick(model);
            }
        }

        public interface IFaqListListener
        {
            void OnItemClick(FAQ item);
        }
    }
}
