/*
 * Shows the loyalty home screen with a collapsing header, a pull-to-refresh list of tiles, a
 * footer, and a card for users who cannot enrol. The fragment creates a HomeLoyaltyPresenter in
 * OnCreate and calls OnViewReady on it at each resume. The presenter then calls back through
 * IHomeLoyalty methods such as GetHeader, GetListCards, SetNotaLegale and
 * ShowUtenteNonIscrivibileView to fill the views. Taps from the adapter, the header and the footer
 * go to the presenter. Navigation goes through the hosting BaseActivity, which every Activity call
 * here casts to, so the fragment must be hosted by one.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Google.Android.Material.AppBar;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Loyalty.Home.Adapters;
using NewLoyalty.Droid.Application.Loyalty.Home.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Helper;
using NewLoyalty.Loyalty.Home;
using NewLoyalty.Loyalty.Home.Interface;
using NewLoyalty.Loyalty.Home.Model;
using NewLoyalty.Loyalty.Home.Presenter;
using NewLoyalty.Utils.Core;
using NewLoyalty.WebViewFE;
using AndroidX.SwipeRefreshLayout.Widget;
using Android.Graphics;

namespace NewLoyalty.Droid.Application.Loyalty.Home.Fragments
{
    public class HomeLoyaltyFragment : BaseFragment, IHomeLoyalty, CardLoyaltyListAdapter.ICardLoyaltyListListener, HeaderHomeLoyaltyView.IHeaderHomeLoyaltyListener, FooterHomeLoyaltyView.IFooterHomeLoyaltyListener

    {
        /// <summary>
        /// Filled by GetHeader and shown in the toolbar only when the app bar is fully collapsed.
        /// </summary>
        private string headerTitle = "";

        private HomeLoyaltyPresenter presenter;
        private AppBarLayout appBar;
        private CollapsingToolbarLayout collapsingToolbarLayout;
        private HeaderHomeLoyaltyView headerHomeLoyalty;
        private FooterHomeLoyaltyView footerHomeLoyalty;
        private SwipeRefreshLayout swipeContainer;
        private RecyclerView cardRv;
        private CardLoyaltyListAdapter adapter;
        private TextView toolbarTv;
        /// <summary>
        /// Stays null until the first non-null GetListCards call. After that, the same instance is
        /// shared with the adapter.
        /// </summary>
        private List<Tile> listCards = null;

        //NonIscrivibile Card
        CardView nonIscrivibileCard = null;
        TextView nonIscrivibileTitle;
        TextView nonIscrivibileDesc;
        Button nonIscrivibileButton;
        /// <summary>
        /// Remembers the current click handler so ShowUtenteNonIscrivibileView can detach it before
        /// it attaches a new one.
        /// </summary>
        EventHandler nonIscrivibileClickHandler;

        //Nota legale
        bool isVisibleFooterLoyalty = false;

        /// <summary>
        /// Arguments get an empty Bundle. All data comes later from the presenter.
        /// </summary>
        public static HomeLoyaltyFragment CreateInstance()
        {
            var data = new Bundle();
            return new HomeLoyaltyFragment() { Arguments = data };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.presenter = new HomeLoyaltyPresenter(this);

        }

        public override void OnResume()
        {
            base.OnResume();
            try
            {
                // Runs on every resume, so returning to this screen asks the presenter for fresh
                // data. Exceptions are only written to the debug log.
                presenter?.OnViewReady();
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug("Exception OnViewReady ", e.ToString());
            }
        }

        public override void OnPause()
        {
            base.OnPause();

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_loyalty_home, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            toolbarTv = view.FindViewById<TextView>(Resource.Id.toolbar_tv);
            appBar = view.FindViewById<AppBarLayout>(Resource.Id.app_bar);
            collapsingToolbarLayout = view.FindViewById<CollapsingToolbarLayout>(Resource.Id.mToolbar_layout);
            swipeContainer = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_container);



            headerHomeLoyalty = view.FindViewById<HeaderHomeLoyaltyView>(Resource.Id.headerHomeLoyalty);
            headerHomeLoyalty.Listener = this;

            cardRv = view.FindViewById<RecyclerView>(Resource.Id.card_rv);

            // Fires as the header collapses or expands. It controls the toolbar title, the status
            // bar colour, and whether pull-to-refresh is allowed.
            appBar.OffsetChanged += AppBar_OffsetChanged; ;

            ((BaseActivity)Activity).ResetSetStatusBarColor();

            footerHomeLoyalty = view.FindViewById<FooterHomeLoyaltyView>(Resource.Id.footerHomeLoyalty);
            footerHomeLoyalty.Listener = this;
            footerHomeLoyalty.Visibility = ViewStates.Gone;

            // listCards is still null here, so this adapter shows zero items until GetListCards
            // replaces it.
            adapter = new CardLoyaltyListAdapter(listCards, this);

            var layoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            cardRv.SetLayoutManager(layoutManager);
            cardRv.SetAdapter(adapter);

            swipeContainer.Refresh += SwipeContainer_Refresh;
            swipeContainer.Refreshing = false;

            nonIscrivibileCard = view.FindViewById<CardView>(Resource.Id.nonIscrivibile_card);
            nonIscrivibileCard.Visibility = ViewStates.Gone;
            nonIscrivibileTitle = view.FindViewById<TextView>(Resource.Id.nonIscrivibile_title_tv);
            nonIscrivibileDesc = view.FindViewById<TextView>(Resource.Id.nonIscrivibile_desc_tv);
            nonIscrivibileButton = view.FindViewById<Button>(Resource.Id.nonIscrivibile_button_bt);
            // The non-enrollable card and its button stay hidden unless
            // ShowUtenteNonIscrivibileView is called.
            nonIscrivibileButton.Visibility = ViewStates.Gone;


            Tools.LayoutIfIsTablet(nonIscrivibileButton);
        }

        private void AppBar_OffsetChanged(object sender, AppBarLayout.OffsetChangedEventArgs e)
        {
            // Pull-to-refresh is allowed only when the app bar is fully expanded (offset 0), so a
            // downward scroll first expands the header.
            swipeContainer.Enabled = e.VerticalOffset == 0;
            // VerticalOffset is 0 or negative. For example, with TotalScrollRange 300, an offset
            // of -300 counts as collapsed and shows the title. An offset of -150 clears the title.
            if (Math.Abs(e.VerticalOffset) >= appBar.TotalScrollRange)
            {
                toolbarTv.Text = this.headerTitle;
                ((BaseActivity)Activity).SetStatusBarColor();
            }
            else
            {
                toolbarTv.Text = "";
                ((BaseActivity)Activity).ResetSetStatusBarColor();
            }
        }

        void SwipeContainer_Refresh(object sender, EventArgs e)
        {
            swipeContainer.Refreshing = true;
            // The spinner is turned off as soon as PullToRefresh returns. Any new data arrives
            // later through GetListCards.
            presenter.PullToRefresh();
            swipeContainer.Refreshing = false;
        }

        public void OnCardClick(Tile tile)
        {
            // A tile reaches the presenter only when it has a ctaValue and also a non-empty
            // textColorHi. A tile missing either one is ignored.
            if (tile != null && !string.IsNullOrEmpty(tile.ctaValue) && !string.IsNullOrEmpty(tile.textColorHi))
            {
                presenter.CtaClicked(null, tile);
            }
        }

        /// <summary>
        /// Header taps reach the presenter only when ctaValue is set. The header is passed in the
        /// first argument and the tile is null.
        /// </summary>
        public void OnCTAClick(HeaderLoyalty headerLoyalty)
        {
            if (headerLoyalty != null && !string.IsNullOrEmpty(headerLoyalty.ctaValue))
            {
                presenter.CtaClicked(headerLoyalty, null);
            }
        }

        public void OnScopriComeFunzionaClick()
        {
            presenter.ScropriClick();
        }

        public void OnRegolamentoClick()
        {
            presenter.RegolamentoClick();
        }

        /// <summary>
        /// Opens the given url in the activity's in-app web view with the given title and colour.
        /// </summary>
        public void OnScropriClick(string url, string title, string color)
        {
            ((BaseActivity)Activity).OpenWebView(url, title, color);
        }

        /// <summary>
        /// Opens the url outside the app through the activity.
        /// </summary>
        public void OnRegolamentoClick(string url)
        {
            ((BaseActivity)Activity).OpenExternalLink(url);
        }

        public void Loader(bool isShow) { ((BaseActivity)Activity).Loader(isShow); }

        /// <summary>
        /// A null list is ignored. The first non-null list creates listCards and a new adapter for
        /// it, because the adapter made in OnViewCreated holds a null list. Later calls refill that
        /// shared instance in place.
        /// </summary>
        public void GetListCards(List<Tile> cards)
        {
            if (cards == null)
            {
                return;
            }

            if (listCards == null)
            {
                listCards = new List<Tile>();
                listCards.AddRange(cards);
                adapter = new CardLoyaltyListAdapter(listCards, this);
                cardRv.SetAdapter(adapter);
                adapter.NotifyDataSetChanged();
            }
            else
            {
                listCards.Clear();
                listCards.AddRange(cards);
                adapter.NotifyDataSetChanged();
            }

            // Runs after every non-null list so the footer labels and visibility are applied
            // again.
            GetFooter();
        }

        public void GetHeader(HeaderLoyalty headerLoyalty)
        {
            // A null header gives a null title, which clears the collapsed toolbar text.
            headerTitle = headerLoyalty?.title;
            headerHomeLoyalty.PopulateView(headerLoyalty);
        }

        /// <summary>
        /// Labels come from the presenter's ScopriLabel and RegolamentoLabel properties. Visibility
        /// comes from the flag stored by SetNotaLegale, so a SetNotaLegale(true) call before this
        /// keeps the footer shown.
        /// </summary>
        public void GetFooter()
        {
            if (footerHomeLoyalty != null)
            {
                footerHomeLoyalty.PopulateView(presenter.ScopriLabel, presenter.RegolamentoLabel);
                footerHomeLoyalty.Visibility = (isVisibleFooterLoyalty) ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public void OpenUrlInterno(string url, string title, string color, ConfigWebView configWebview)
        {
            ((BaseActivity)Activity).OpenFEWebView(url, title, color, configWebview);
        }

        public void OpenUrlEsterno(string url)
        {
            ((BaseActivity)Activity).OpenExternalLink(url);
        }

        /// <summary>
        /// Only links containing the onboarding path lead to enrolment. All other internal links do
        /// nothing.
        /// </summary>
        public void OpenInternalLink(string internalLink)
        {
            if (internalLink.Contains("/loyalty/onboarding"))
            {

                ((BaseActivity)Activity).GoToIscrizioneLoyalty();
            }
        }


        public void ShowUtenteNonIscrivibileView(UtenteNonIscrivibileLoyalty model)
        {
            // The footer is shown or hidden here too, even when no card list was loaded.
            GetFooter();
            nonIscrivibileCard.Visibility = ViewStates.Visible;
            nonIscrivibileButton.Visibility = ViewStates.Visible;
            nonIscrivibileCard.SetCardBackgroundColor((int)Tools.GetColor(ColorApp.MAGENTA_DARK));
            nonIscrivibileTitle.TextFormatted = Tools.GetSpannedFromHtml(model?.cardTitle);
            nonIscrivibileDesc.TextFormatted = Tools.GetSpannedFromHtml(model?.cardDesc);

            nonIscrivibileButton.Text = model?.ctaLabel;
            // Each call replaces the previous handler, so one tap places the call once.
            if (nonIscrivibileClickHandler != null)
            {
                nonIscrivibileButton.Click -= nonIscrivibileClickHandler;
            }
            // The lambda captures this call's model, so the button dials the ctaValue from the
            // latest model.
            nonIscrivibileClickHandler = (sender, e) =>
            {
                NavigationManager.CallTelephoneNumber(model?.ctaValue);
            };
            nonIscrivibileButton.Click += nonIscrivibileClickHandler;
        }

        /// <summary>
        /// Shows or hides the footer at once and stores the choice for later GetFooter calls. If
        /// the footer view does not exist yet, the flag is not stored.
        /// </summary>
        public void SetNotaLegale(bool rotaLegaleVisibile)
        {
            if (footerHomeLoyalty != null)
            {
                footerHomeLoyalty.Visibility = (rotaLegaleVisibile) ? ViewStates.Visible : ViewStates.Gone;
                isVisibleFooterLoyalty = rotaLegaleVisibile;
            }
        }
    }
}
