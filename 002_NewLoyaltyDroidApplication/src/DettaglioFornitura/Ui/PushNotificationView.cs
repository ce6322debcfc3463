/*
 * Shows a vertical list of sections in a RecyclerView and forwards push item clicks from the
 * adapter to Listener. The view keeps one list instance, which the adapter receives when it is
 * created. Later refreshes clear and refill that same list and notify the adapter, so the adapter
 * is built only once. RefreshListItem and NotifyItemsAdapter need an earlier PopulateView or
 * RefreshList with a non-null list, because both use the adapter created there.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.FornitureDetail;
using static NewLoyalty.Droid.Application.DettaglioFornitura.Adapters.PushNotificationListAdapter;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class PushNotificationView : Android.Widget.LinearLayout,
        PushNotificationListAdapter.IPushNotificationListener
    {
        private RecyclerView pushNotificationRv;
        private PushNotificationListAdapter adapter;
        private List<SezioneDettaglioFornitura> list;

        private bool isSubscription;

        public IPushNotificationListener Listener { get; set; }

        /// <summary>
        /// This is given to the adapter only when the adapter is created, so it must be set before
        /// the first non-null refresh; later assignments are not passed on from here.
        /// </summary>
        public ConsumiEffettuatiView.ISectionListener SectionListener { get; set; }

        public PushNotificationView(Context context) : base(context) { Initialize(context); }
        public PushNotificationView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { Initialize(context); }

        private void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_push_notification_quewidget, this, true);
            InitUiRefs();
            ConfigUiRefs();
            isSubscription = false;
        }
        private void InitUiRefs()
        {
            pushNotificationRv = FindViewById<RecyclerView>(Resource.Id.rv_push);
        }
        private void ConfigUiRefs()
        {
            var layoutManagerShare = new LinearLayoutManager(this.Context, LinearLayoutManager.Vertical, false);
            pushNotificationRv.SetLayoutManager(layoutManagerShare);
        }

        public void PopulateView(List<SezioneDettaglioFornitura> list)
        {
            RefreshList(list);
        }

        public void RefreshList(List<SezioneDettaglioFornitura> list)
        {
            // A null list is ignored, and the items shown stay as they are.
            if (list == null) return;

            if (this.list == null)
            {
                // Copies the items into a list owned by this view, so later changes to the
                // caller's list reach the adapter only through the next refresh.
                this.list = new List<SezioneDettaglioFornitura>();
                this.list.AddRange(list);
                adapter = new PushNotificationListAdapter(this.list, this, SectionListener);
                pushNotificationRv.SetAdapter(adapter);
                adapter.NotifyDataSetChanged();
            }
            else
            {
                this.list.Clear();
                this.list.AddRange(list);
                adapter.NotifyDataSetChanged();
            }
        }

        public void SetSubscription(bool isSubscription)
        {
            this.isSubscription = isSubscription;
        }

        public void RefreshListItem(List<SezioneDettaglioFornitura> list, int position)
        {
            // Replaces one element with the element at the same index in the given list; position
            // must be valid in both lists.
            this.list[position] = list[position];
            adapter.NotifyItemChanged(position);
        }

        public void NotifyItemsAdapter()
        {
            adapter.NotifyDataSetChanged();
        }

        public void OnItemPushClick (SectionPush item)
        {
            Listener?.OnItemPushClick(item);
        }
    }
}
