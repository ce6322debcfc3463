/*
 * Shows bill sections in a vertical RecyclerView through RateListAdapter and forwards the
 * adapter's item clicks to its own Listener. The view owns one backing list, created on the first
 * non-null refresh and handed to the adapter. Later refreshes refill that same list object and
 * notify the adapter instead of replacing it. RefreshListItem relies on a prior non-null
 * RefreshList having created both the list and the adapter.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Droid.Application.DettaglioBollettaRata.Adapters;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;

namespace NewLoyalty.Droid.Application.DettaglioBollettaRata.Ui
{
    public class RateView : LinearLayout, RateListAdapter.IRateListListener
    {
        public RateListAdapter.IRateListListener Listener { get; set; }

        RecyclerView rateRv;

        RateListAdapter adapter;

        List<SezioneDettaglioBolletta> list;

        public RateView(Context context) : base(context)
        {
            Initialize(context);
        }

        public RateView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            LayoutInflater.From(context).Inflate(Resource.Layout.view_rate, this, true);

            InitUiRefs();
            ConfigUiRefs();
        }

        void InitUiRefs()
        {
            rateRv = FindViewById<RecyclerView>(Resource.Id.rate_rv);
        }

        private void ConfigUiRefs()
        {
            // Vertical orientation, and false means items are not laid out in reverse.
            LinearLayoutManager linearLayoutManager = new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false);
            rateRv.SetLayoutManager(linearLayoutManager);
        }

        public void PopulateView(List<SezioneDettaglioBolletta> list)
        {
            RefreshList(list);
        }

        public void RefreshList(List<SezioneDettaglioBolletta> list)
        {
            // A null input is ignored, and the current rows stay on screen.
            if (list == null)
            {
                return;
            }

            // The first non-null call builds the list and adapter. Later calls clear and refill
            // the same list object that was passed to the adapter, then notify it.
            if (this.list == null)
            {
                this.list = new List<SezioneDettaglioBolletta>();
                this.list.AddRange(list);
                adapter = new RateListAdapter(this.list, this);
                rateRv.SetAdapter(adapter);
                adapter.NotifyDataSetChanged();
            }
            else
            {
                this.list.Clear();
                this.list.AddRange(list);
                adapter.NotifyDataSetChanged();
            }
        }

        public void RefreshListItem(List<SezioneDettaglioBolletta> list, int position)
        {
            // Only the element at position is copied from the caller's list. With 3 shown items,
            // RefreshListItem(newList, 1) replaces item 1 and redraws just that row. An
            // out-of-range index, or a call before any list exists, throws.
            this.list[position] = list[position];
            adapter.NotifyItemChanged(position);
        }

        public void OnItemClick(SectionRate item)
        {
            // This view is registered as the adapter's listener, so each item click passes through
            // here to the outer Listener, if one is set.
            Listener?.OnItemClick(item);
        }
    }
}
