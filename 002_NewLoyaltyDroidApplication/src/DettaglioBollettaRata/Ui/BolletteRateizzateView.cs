/*
 * A compound view that inflates its own layout, finds a header text and a recycler view laid out
 * as a vertical list, and fills them from a bill detail model. PopulateView sets the header and
 * hands the sections to RefreshList. RefreshList keeps one owned copy of the list that it shares
 * with the adapter. The first non-null call builds the adapter over that copy, and later calls
 * replace its contents in place. RefreshListItem needs a list to have been set first, because it
 * indexes that copy and uses the adapter.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

using NewLoyalty.Bollette.Model;
using NewLoyalty.Droid.Application.DettaglioBollettaRata.Adapters;

namespace NewLoyalty.Droid.Application.DettaglioBollettaRata.Ui
{
    public class BolletteRateizzateView : LinearLayout
    {
        TextView headerTv;
        RecyclerView bolletteRv;
        BolletteRateizzateAdapter adapter;

        /// <summary>
        /// Stays the same instance once created, so the adapter sees the Clear and AddRange changes
        /// without being rebuilt.
        /// </summary>
        List<SezioneDettaglioBolletta> list;

        public BolletteRateizzateView(Context context) : base(context)
        {
            Initialize(context);
        }

        public BolletteRateizzateView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.view_bolletterateizzate_component_c, this, true);

            InitUiRefs();
            ConfigUiRefs();
        }

        private void InitUiRefs()
        {
            headerTv = FindViewById<TextView>(Resource.Id.headerTv);
            bolletteRv = FindViewById<RecyclerView>(Resource.Id.bolletteRv);
        }

        private void ConfigUiRefs()
        {
            LinearLayoutManager mLayoutManager = new LinearLayoutManager(Context);
            bolletteRv.SetLayoutManager(mLayoutManager);
        }

        public void PopulateView(DettaglioBollettaModel model)
        {
            headerTv.Text = model?.title;
            RefreshList(model?.list);
        }

        public void RefreshList(List<SezioneDettaglioBolletta> list)
        {
            // A null list is ignored, so the current rows and adapter stay as they are.
            if (list != null)
            {
                if (this.list == null)
                {
                    this.list = new List<SezioneDettaglioBolletta>();
                    this.list.AddRange(list);

                    adapter = new BolletteRateizzateAdapter(this.list);
                    bolletteRv.SetAdapter(adapter);
                }
                else
                {
                    this.list.Clear();
                    this.list.AddRange(list);
                }

                adapter.NotifyDataSetChanged();

            }
        }

        public void RefreshListItem(List<SezioneDettaglioBolletta> list, int position)
        {
            // Copies only the entry at position from the given list. Both lists must hold more
            // than position entries, or the indexer throws.
            this.list[position] = list[position];
            adapter.NotifyItemChanged(position);
        }
    }
}
