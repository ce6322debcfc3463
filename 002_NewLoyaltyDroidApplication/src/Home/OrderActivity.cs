/*
 * Lists the supply cards in a draggable RecyclerView and sends the resulting order to
 * OrderPresenter. OnCreate wires the views and then calls OnViewReady, after which the presenter
 * fills the header through SetHeader and the cards through SetList. The adapter and the
 * ItemTouchHelper work on the activity's own copy of the cards, and the save button passes that
 * same list to Save. Both the back arrow and the system back go to the presenter, which closes the
 * page through ClosePage.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Home.Adapters;
using NewLoyalty.Forniture.Order;
using static NewLoyalty.Forniture.Model.CardResponse;

namespace NewLoyalty.Droid.Application.Home
{
    /// <summary>
    /// Puts the supply cards of the home in the order the customer drags them to; saving stores
    /// the order, which the supplies page applies when it shows again.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OrderActivity : BaseActivity, IOrder, View.IOnClickListener
    {
        protected override bool SecureActivity => false;

        private OrderPresenter presenter;
        private TextView titleTv, subTitleTv, descriptionTv;
        private RecyclerView orderRv;
        private Button saveBt;
        /// <summary>
        /// A copy of the presenter's list, given to the adapter by reference, so the order the
        /// adapter leaves in it is what Save receives. It is null until SetList has run.
        /// </summary>
        private List<Card> cards;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_order);
            titleTv = FindViewById<TextView>(Resource.Id.order_title_tv);
            subTitleTv = FindViewById<TextView>(Resource.Id.order_subtitle_tv);
            descriptionTv = FindViewById<TextView>(Resource.Id.order_description_tv);
            orderRv = FindViewById<RecyclerView>(Resource.Id.order_rv);
            saveBt = FindViewById<Button>(Resource.Id.order_save_btn);
            orderRv.SetLayoutManager(new LinearLayoutManager(this));
            FindViewById<ImageView>(Resource.Id.order_back_iv).SetOnClickListener(this);
            saveBt.SetOnClickListener(this);
            presenter = new OrderPresenter(this);
            presenter.OnViewReady();
        }

        public void SetHeader(string title, string SubDesc, string Desc, string button)
        {
            RunOnUiThread(() =>
            {
                titleTv.Text = title;
                subTitleTv.Text = SubDesc;
                descriptionTv.Text = Desc;
                saveBt.Text = button;
            });
        }

        public void SetList(List<Card> list)
        {
            RunOnUiThread(() =>
            {
                // Copied so that reordering never touches the list the presenter passed in.
                cards = new List<Card>(list);
                // Declared before the adapter because the drag lambda captures it; it is assigned
                // just below, before any drag can start.
                ItemTouchHelper touchHelper = null;
                var adapter = new OrderCardListAdapter(cards, holder => touchHelper.StartDrag(holder));
                touchHelper = new ItemTouchHelper(new OrderCardListAdapter.DragCallback(adapter));
                touchHelper.AttachToRecyclerView(orderRv);
                orderRv.SetAdapter(adapter);
            });
        }

        public void OnClick(View v)
        {
            // Only the save button and the back arrow have this listener, so any other id is the
            // back arrow.
            if (v.Id == Resource.Id.order_save_btn)
                presenter.Save(cards);
            else
                presenter.Tap(Tap.Back);
        }

        public override void OnBackPressed()
        {
            // Does not call the base, so the page closes only when the presenter calls ClosePage.
            presenter.Tap(Tap.Back);
        }

        public void ClosePage()
        {
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }
    }
}
