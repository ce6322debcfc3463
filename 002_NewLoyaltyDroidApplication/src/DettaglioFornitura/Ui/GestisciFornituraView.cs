/*
 * Shows a header text and a vertical RecyclerView of sections backed by a GestisciListAdapter,
 * filled from a DettaglioFornituraModel's title and list. On the first non-null list, the view
 * copies the entries into its own list and creates the adapter over it. Later lists clear and
 * refill that same list and then notify the adapter. Row clicks come back through
 * IGestisciListListener and are passed on to the Listener property when one is set.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.FornitureDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class GestisciFornituraView : LinearLayout, GestisciListAdapter.IGestisciListListener
    {
        private TextView headerTv;
        private RecyclerView gestisciRv;
        private GestisciListAdapter adapter;
        private List<SezioneDettaglioFornitura> list;
        public GestisciListAdapter.IGestisciListListener Listener { get; set; }

        public GestisciFornituraView(Context context) : base(context)
        {
            Initialize(context);
        }

        public GestisciFornituraView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_gestisci_fornitura, this, true);

            InitUiRefs();
            ConfigUiRefs();
        }

        private void InitUiRefs()
        {
            headerTv = FindViewById<TextView>(Resource.Id.headerTv);
            gestisciRv = FindViewById<RecyclerView>(Resource.Id.gestisciRv);
        }

        private void ConfigUiRefs()
        {
            var layoutManager = new LinearLayoutManager(Context, RecyclerView.Vertical, false);
            gestisciRv.SetLayoutManager(layoutManager);
        }

        /// <summary>
        /// The model itself must be non-null. If model.list is null, the header is still updated
        /// but the rows stay as they were.
        /// </summary>
        public void PopulateView(DettaglioFornituraModel model)
        {
            headerTv.Text = model.title;
            RefreshList(model.list);
        }

        public void RefreshList(List<SezioneDettaglioFornitura> list)
        {
            if (list == null)
            {
                return;
            }

            // The adapter is created only once, here, over the list owned by this view.
            if (this.list == null)
            {
                this.list = new List<SezioneDettaglioFornitura>();
                this.list.AddRange(list);
                adapter = new GestisciListAdapter(this.list, this);
                gestisciRv.SetAdapter(adapter);
                adapter.NotifyDataSetChanged();
            }
            else
            {
                this.list.Clear();
                this.list.AddRange(list);
                adapter.NotifyDataSetChanged();
            }
        }

        public void RefreshListItem(List<SezioneDettaglioFornitura> list, int position)
        {
            // If nothing has been loaded yet, the whole given list is loaded first. The entry at
            // position is then written again and that row is notified, which needs position to be
            // in range.
            if (this.list == null)
            {
                RefreshList(list);
            }

            this.list[position] = list[position];
            adapter.NotifyItemChanged(position);
        }

        public void OnItemClick(SectionGestisci item)
        {
            Listener?.OnItemClick(item);
        }
    }
}
