/*
 * Compound LinearLayout that inflates its own layout and shows a header above a horizontal strip
 * of PushNotificationModel items. Phones get a ViewPager with a padded peek effect. Tablets get a
 * horizontal RecyclerView instead, with the pager hidden. Both adapters share the single
 * listNovita instance, which later updates clear and refill in place before notifying them. Pager
 * item taps arrive through INovitaPagerListener.OnNovitaClick and are passed on to Listener, which
 * the owner must set before any tap.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

using AndroidX.ViewPager.Widget;
using AndroidX.RecyclerView.Widget;

using NewLoyalty.Droid.Application.Commons.Adapters;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.Droid.Application.Utility;

namespace NewLoyalty.Droid.Application.Novita.Ui
{
    public class NovitaPromozioniView : LinearLayout, NovitaPagerAdapter.INovitaPagerListener
    {
        public INovitaPromozioniListener Listener { get; set; }
        TextView headerTv;
        ViewPager novitaPager;
        RecyclerView novitaRecyclerView;
        NovitaPagerAdapter novitaPagerAdapter;
        NovitaRecyclerView novitaListAdapter;
        List<PushNotificationModel> listNovita;

        /// <summary>
        /// Both constructors, the one used from code and the one used for XML inflation, run the
        /// same setup.
        /// </summary>
        public NovitaPromozioniView(Context context) : base(context)
        {
            Initialize(context);
        }

        public NovitaPromozioniView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            // With attachToRoot set to true the inflated children are added to this layout, so the
            // FindViewById calls that follow search this view.
            LayoutInflater.From(Context).Inflate(Resource.Layout.NovitaPromozioniView, this, true);
            InitUiRefs();
            ConfigUiRefs();
        }

        private void InitUiRefs()
        {
            headerTv = FindViewById<TextView>(Resource.Id.header_tv);
            novitaPager = FindViewById<ViewPager>(Resource.Id.novita_pager);
            novitaRecyclerView = FindViewById<RecyclerView>(Resource.Id.novita_recyclerview);
        }

        private void ConfigUiRefs()
        {

            // Turning off padding clipping lets the next page draw inside the right padding, so
            // part of it peeks into view.
            novitaPager.SetClipToPadding(false);
            // The right padding is 20% of the screen width. For example, a 1080 px wide display
            // gives 216 px.
            var padding = System.Convert.ToInt32((Resources.DisplayMetrics.WidthPixels * 0.20));
            novitaPager.SetPadding(0, 0, padding, 0);

        }

        public void PopulateView(string header, List<PushNotificationModel> list)
        {
            UpdateListNovita(header, list);
        }

        public void UpdateListNovita(string header, List<PushNotificationModel> listNovita)
        {
            // A null list is ignored and the header is not updated either. An empty list goes
            // through and clears the strip.
            if (listNovita == null)
                return;

            headerTv.Text = header;

            // The first call creates the shared list and the adapters. Later calls skip this block
            // and only refill the list.
            if (this.listNovita == null)
            {
                this.listNovita = new List<PushNotificationModel>();
                this.listNovita.AddRange(listNovita);

                novitaPagerAdapter = new NovitaPagerAdapter(Context, this.listNovita);
                novitaPagerAdapter.Listener = this;
                novitaPager.Adapter = novitaPagerAdapter;
                novitaPagerAdapter.NotifyDataSetChanged();
                // On tablets the pager still gets its adapter but is hidden, and the RecyclerView
                // built on the same list is shown instead.
                if (Tools.IsTablet(Context))
                {
                    var layout = new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false);
                    this.novitaListAdapter = new NovitaRecyclerView(this.listNovita, this);
                    novitaRecyclerView.SetAdapter(this.novitaListAdapter);
                    novitaRecyclerView.SetLayoutManager(layout);
                    novitaPager.Visibility = ViewStates.Gone;
                    novitaRecyclerView.Visibility = ViewStates.Visible;
                }

                return;
            }

            this.listNovita.Clear();
            this.listNovita.AddRange(listNovita);
            novitaPagerAdapter.NotifyDataSetChanged();
            // On phones novitaListAdapter is never created, so the null-conditional skips it.
            novitaListAdapter?.NotifyDataSetChanged();
        }

        public void OnNovitaClick(PushNotificationModel item)
        {
            // Throws NullReferenceException if no Listener was assigned before a tap.
            Listener.OnNovitaClick(item);
        }

        public interface INovitaPromozioniListener
        {
            void OnNovitaClick(PushNotificationModel item);
        }
    }
}
