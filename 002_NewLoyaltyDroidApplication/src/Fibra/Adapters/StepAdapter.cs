/*
 * An ordered list of step texts is shown, each numbered from its position and rendered from HTML.
 * UpdateAdapter stores the caller's list and refreshes the view. Each bind turns the position into
 * a number starting at 1 and makes links in the step text respond to taps.
 */
using System;
using System.Collections.Generic;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Utility;

namespace NewLoyalty.Droid.Application.Fibra.Adapters
{

    public class StepAdapter : RecyclerView.Adapter
    {

        private List<String> stepList;

        public StepAdapter()
        {
            stepList = new List<string>();
        }

        public void UpdateAdapter(List<string> stepList)
        {
            // Null keeps the current list, but the view is still refreshed.
            if (stepList != null)
            {
                this.stepList = stepList;
            }
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as PromoViewHolder).Bind(stepList[position], position);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new PromoViewHolder(LayoutInflater.From(parent.Context).
                    Inflate(Resource.Layout.single_item_guidual_fibra_step, parent, false));
        }

        public override int ItemCount => stepList.Count;

        public List<string> GetList()
        {
            return stepList;
        }

        public string GetElemFromPosition(int position)
        {
            return stepList[position];
        }

        public class PromoViewHolder : RecyclerView.ViewHolder
        {
            private TextView numberTv;
            private TextView stepTv;

            public PromoViewHolder(View itemView) : base(itemView)
            {
                numberTv = itemView.FindViewById<TextView>(Resource.Id.progress_step_1);
                stepTv = itemView.FindViewById<TextView>(Resource.Id.basic_step_2);
            }

            public void Bind(string step, int position)
            {
                // Numbering starts at 1: position 0 shows "1", and position 2 shows "3".
                int value = position + 1;
                numberTv.TextFormatted = Tools.GetSpannedFromHtml(value.ToString() ?? "");
                // step is parsed as HTML, so markup such as bold tags or anchors is rendered
                // rather than shown as text.
                stepTv.TextFormatted = Tools.GetSpannedFromHtml(step);
                // Without LinkMovementMethod, anchors in the rendered HTML would be drawn as links
                // but taps on them would do nothing.
                stepTv.MovementMethod = LinkMovementMethod.Instance;
            }
        }

    }
}
