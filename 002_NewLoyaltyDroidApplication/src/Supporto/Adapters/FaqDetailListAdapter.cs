/*
 * Shows FAQ detail entries as rows in a RecyclerView, each with a title and a description rendered
 * from HTML. The adapter inflates row_faq_detail_layout for each holder, and binding hands the
 * entry to the holder, which converts both texts with Tools.GetSpannedFromHtml.
 */
using System.Collections.Generic;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Utility;
using static NewLoyalty.Models.AppConfig;

namespace NewLoyalty.Droid.Application.Supporto.Adapters
{
    public class FaqDetailListAdapter : RecyclerView.Adapter
    {
        List<FaqDetail> list;

        public FaqDetailListAdapter(List<FaqDetail> list)
        {
            this.list = list;
        }

        public override int ItemCount
        {
            // A null list shows no rows instead of failing.
            get { return list?.Count ?? 0;}
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {   
            (holder as FaqDetailHolder).BindFaqDetailItem(list[position], position == list.Count - 1);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new FaqDetailHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_faq_detail_layout, parent, false));
        }

        public class FaqDetailHolder : RecyclerView.ViewHolder
        {
            TextView titleTv;
            TextView descrTv;
            FaqDetail model;

            Android.Content.Context context;

            public FaqDetailHolder(View itemView) : base(itemView)
            {
                context = itemView.Context;
                titleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
                descrTv = itemView.FindViewById<TextView>(Resource.Id.descriptionTv);
            }

            public void BindFaqDetailItem(FaqDetail item, bool isLast)
            {
                model = item;
                // model?. passes null text to the HTML converter when the entry itself is null.
                titleTv.TextFormatted = Tools.GetSpannedFromHtml(model?.title);
                descrTv.TextFormatted = Tools.GetSpannedFromHtml(model?.description);
                // Makes links inside the description HTML respond to taps; without a movement
                // method the links render but do nothing.
                descrTv.MovementMethod = LinkMovementMethod.Instance;
            }
        }
    }
}
