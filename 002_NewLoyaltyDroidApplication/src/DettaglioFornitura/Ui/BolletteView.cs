/*
 * A vertical LinearLayout that inflates a layout holding one RecyclerView and shows a list of
 * SezioneDettaglioFornitura sections through a BolletteListAdapter. The first non-null RefreshList
 * builds the view's own list and the adapter. It passes in the current isSubscription and isRvc
 * flags and the SectionListener, so SetBolletteInfo and SectionListener must be set before that
 * first call to reach the adapter. Later refreshes only refill the same list and notify. Item and
 * multibill clicks from the adapter are passed on to Listener when one is set.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.FornitureDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class BolletteView : LinearLayout, BolletteListAdapter.IBolletteListListener
    {
        private RecyclerView bolletteRv;
        private BolletteListAdapter adapter;
        /// <summary>
        /// This list is shared by reference with the adapter. It stays null until the first
        /// non-null refresh, and afterwards it is refilled in place rather than replaced, so the
        /// adapter keeps reading the same instance.
        /// </summary>
        private List<SezioneDettaglioFornitura> list;
        private bool isSubscription;
        private bool isRvc;
        public BolletteListAdapter.IBolletteListListener Listener { get; set; }
        public ConsumiEffettuatiView.ISectionListener SectionListener { get; set; }

        public BolletteView(Context context) : base(context)
        {
            Initialize(context);
        }

        public BolletteView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_bollette, this, true);

            InitUiRefs();
            ConfigUiRefs();

            // Both flags start false, and they are read only at the moment the adapter is created.
            isSubscription = false;
            isRvc = false;
        }

        private void InitUiRefs()
        {
            bolletteRv = FindViewById<RecyclerView>(Resource.Id.bolletteRv);
        }

        private void ConfigUiRefs()
        {
            var layoutManager = new LinearLayoutManager(Context, RecyclerView.Vertical, false);
            bolletteRv.SetLayoutManager(layoutManager);
        }

        public void PopulateView(List<SezioneDettaglioFornitura> list)
        {
            RefreshList(list);
        }

        public void RefreshList(List<SezioneDettaglioFornitura> list)
        {
            // A null list leaves the shown rows and the stored list untouched.
            if (list == null)
            {
                return;
            }
            if (this.list == null)
            {
                this.list = new List<SezioneDettaglioFornitura>();
                this.list.AddRange(list);
                adapter = new BolletteListAdapter(this.list, this, isSubscription, isRvc, SectionListener);
                bolletteRv.SetAdapter(adapter);
                adapter.NotifyDataSetChanged();
            }
            else
            {
                this.list.Clear();
                this.list.AddRange(list);
                adapter.NotifyDataSetChanged();
            }
        }

        public void SetBolletteInfo(bool isSubscription, bool isRvc)
        {
            this.isSubscription = isSubscription;
            this.isRvc = isRvc;
        }

        /// <summary>
        /// Only the entry at position is copied. For example, position 2 sets this.list[2] to
        /// list[2] and redraws that single row. This needs an earlier RefreshList so that the list
        /// and the adapter exist, and position must be in range for both lists.
        /// </summary>
        public void RefreshListItem(List<SezioneDettaglioFornitura> list, int position)
        {
            this.list[position] = list[position];
            adapter.NotifyItemChanged(position);
        }

        public void OnItemClick(SectionBollette item)
        {
            // The click is dropped when no Listener is assigned.
            Listener?.OnItemClick(item);
        }

        public void OnMultibillClick(SectionBollette item)
        {
            Listener?.OnMultibillClick(item);
        }
    }
}
