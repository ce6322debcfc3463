/*
 * Shows the home list of supply cards under a collapsing header that holds a swipeable banner
 * carousel, and forwards every user action to a ForniturePresenter. The presenter is created in
 * OnCreate and asked for data again on every OnResume. It answers through the IFornitureView
 * callbacks here: GetListCards fills the card list, ReloadVisore fills the carousel, and the
 * Eumetra and Fibra setters adjust special cards. App bar offset and list scroll decide whether
 * pull-to-refresh is enabled and when the collapsed title shows. Navigation goes through the
 * hosting BaseActivity or FornitureFragmentService, and the confirmation and survey screens report
 * back to OnActivityResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Google.Android.Material.AppBar;
using Google.Android.Material.Tabs;
using Newtonsoft.Json;
using NewLoyalty.Droid.Application.Home.Adapters;
using NewLoyalty.Droid.Application.Commons.Activity;
using NewLoyalty.Droid.Application.Commons.Adapters;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Fragments;
using NewLoyalty.Droid.Application.Home.Fragments.Visore;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Forniture;
using NewLoyalty.Forniture.Interface;
using NewLoyalty.Forniture.Presenter;
using NewLoyalty.Utils.Core;
using NewLoyalty.Home.Model;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.OreFree.MVP;
using NewLoyalty.Utils;
using NewLoyalty.WebViewFE;
using Plugin.CurrentActivity;
using AndroidX.ViewPager.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using NewLoyalty.Helper;
using Banner = NewLoyalty.Home.Model.GetVisoreResponse.Banner;

namespace NewLoyalty.Droid.Application.Home.Fragments
{
    public class FornitureFragment : BaseFragment,
        IFornitureView,
        VisoreFragment.IVisoreFornitureListener,
        CardFornitureListAdapter.ICardFornitureListListener,
        IBackHelper
    {
        private ForniturePresenter presenter;
        private FornitureFragmentService fornitureFragmentService;
        /// <summary>
        /// Request code shared by the survey (GoToQuestions) and the Ore Free confirmation
        /// (GoToAlert), so OnActivityResult handles both with one check.
        /// </summary>
        public const int CONFERMA_REQUEST = 900;

        AppBarLayout appBar;
        CollapsingToolbarLayout collapsingToolbarLayout;
        ViewPager VisoreViewPager;
        TabLayout TabLayout;
        SwipeRefreshLayout swipeContainer;
        RecyclerView fornitureRv;
        CardFornitureListAdapter adapter;
        /// <summary>
        /// Remembered so that adapters built later, in OnViewCreated or on the first GetListCards,
        /// start with the flag last sent to HiddenBannerFibra.
        /// </summary>
        bool hiddenSpecialCard;
        TextView toolbarTv;

        public static FornitureFragment CreateInstance()
        {
            Bundle args = new Bundle();

            FornitureFragment fragment = new FornitureFragment
            {
                Arguments = args
            };

            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The presenter must exist before OnViewCreated, which reads the toolbar title from
            // it; OnViewReady runs here, before any view has been inflated.
            presenter = new ForniturePresenter(this);
            fornitureFragmentService = new FornitureFragmentService();
            presenter.OnViewReady();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, so the cards and carousel are requested again each time the
            // fragment comes back into view.
            presenter.InitHomeForniture();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_forniture, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            toolbarTv = view.FindViewById<TextView>(NewLoyalty.Droid.Resource.Id.toolbarTv);
            appBar = view.FindViewById<AppBarLayout>(NewLoyalty.Droid.Resource.Id.app_bar);
            collapsingToolbarLayout = view.FindViewById<CollapsingToolbarLayout>(NewLoyalty.Droid.Resource.Id.collapsingToolbarLayout);
            swipeContainer = view.FindViewById<SwipeRefreshLayout>(NewLoyalty.Droid.Resource.Id.swipeContainer);
            VisoreViewPager = view.FindViewById<ViewPager>(NewLoyalty.Droid.Resource.Id.VisoreViewPager);
            VisoreViewPager.PageSelected += VisoreViewPager_PageSelected;
            VisoreViewPager.Adapter = new VisoreViewPagerAdapter(base.ChildFragmentManager);
            ((VisoreViewPagerAdapter)VisoreViewPager.Adapter).Listener = this;
            TabLayout = view.FindViewById<TabLayout>(NewLoyalty.Droid.Resource.Id.visore_tab_indicator);
            TabLayout.SetupWithViewPager(VisoreViewPager, true);

            fornitureRv = view.FindViewById<RecyclerView>(NewLoyalty.Droid.Resource.Id.fornitureRv);
            fornitureRv.ViewTreeObserver.ScrollChanged += ViewTreeObserver_ScrollChanged;
            appBar.OffsetChanged += AppBar_OffsetChanged;

            ((BaseActivity)Activity).ResetSetStatusBarColor();

            // Kept aside and written into the toolbar only when the app bar is fully collapsed
            // (see AppBar_OffsetChanged).
            header = presenter.GetTitleSection();
            swipeContainer.Refresh += SwipeContainer_Refresh;
            swipeContainer.Refreshing = false;
            // listCards is still null on the first view, so this adapter starts empty; the first
            // GetListCards replaces it. If the view is created again later, the list already
            // loaded is reused.
            adapter = new CardFornitureListAdapter(listCards, this, hiddenSpecialCard, cardEumetra);
            LinearLayoutManager mLayoutManager = new LinearLayoutManager(base.Activity, LinearLayoutManager.Vertical, false);
            fornitureRv.SetLayoutManager(mLayoutManager);
            fornitureRv.SetAdapter(adapter);

            // Registers this fragment with the service as the IBackHelper for this screen.
            fornitureFragmentService?.IBackhelperForniture(Activity, this);
        }

        private void ViewTreeObserver_ScrollChanged(object sender, EventArgs e)
        {
            // Pull-to-refresh is allowed only while the list sits at its top; at any other scroll
            // position a downward drag scrolls the list instead.
            if (fornitureRv.ScrollY == 0)
            {
                swipeContainer.Enabled = true;
            }
            else
            {
                swipeContainer.Enabled = false;
            }
        }

        public void Loader(bool isShow)
        {
            ((BaseActivity)Activity).Loader(isShow);
        }

        List<Forniture.Model.CardResponse.Card> listCards;

        /// <summary>
        /// Called by the presenter with fresh cards; a null list is ignored and the current cards
        /// stay on screen.
        /// </summary>
        public void GetListCards(List<Forniture.Model.CardResponse.Card> cards)
        {
            if (cards == null)
            {
                return;
            }
            // First load: builds the list and a new adapter around it. Later loads change that
            // same list in place, so the adapter already holding it only needs to be notified.
            if (listCards == null)
            {
                listCards = new List<Forniture.Model.CardResponse.Card>();
                listCards.AddRange(cards);
                adapter = new CardFornitureListAdapter(listCards, this, hiddenSpecialCard, cardEumetra);
                fornitureRv.SetAdapter(adapter);
                adapter.NotifyDataSetChanged();
            }
            else
            {
                // Pushes the latest Fibra placeholder flag before redrawing, since
                // HiddenBannerFibra may have changed it since the adapter was built.
                adapter.SetPlaceHolderFibraItemHidden(hiddenSpecialCard);
                listCards.Clear();
                listCards.AddRange(cards);
                adapter.NotifyDataSetChanged();
            }
        }

        private void AppBar_OffsetChanged(object sender, AppBarLayout.OffsetChangedEventArgs e)
        {
            if (e == null || swipeContainer == null || appBar == null || toolbarTv == null || base.Activity == null)
            {
                return;
            }


            // VerticalOffset is 0 when the app bar is fully expanded and grows negative while it
            // collapses, so refresh works only with the header fully open.
            swipeContainer.Enabled = e.VerticalOffset == 0;

            // The carousel tab dots are hidden once the bar has moved more than 50 pixels, e.g.
            // gone at -60 and shown at -40.
            if (e.VerticalOffset < -50)
            {
                TabLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                TabLayout.Visibility = ViewStates.Visible;
            }

            // Fully collapsed when the offset reaches the whole scroll range, e.g. range 300 and
            // offset -300: the header title shows and the status bar color is set; any smaller
            // offset clears the title and resets the color.
            if (Math.Abs(e.VerticalOffset) >= appBar.TotalScrollRange)
            {
                toolbarTv.Text = header;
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
            // Resetting the remembered page means the ReloadVisore that follows the refresh shows
            // the first banner.
            ViewPagerLastPage = 0;
            swipeContainer.Refreshing = true;
            presenter.PullToRefresh();

            swipeContainer.Refreshing = false;
        }

        #region CardOnclick
        /// <summary>
        /// The presenter picks the card's destination and calls one of the GoTo methods below; all
        /// four of them currently open the same detail screen in the FORNITURE tab.
        /// </summary>
        public void OnItemClick(Forniture.Model.CardResponse.Card card)
        {
            presenter.ItemSelection(card);
        }

        public void GoToAttivazione(Forniture.Model.CardResponse.Card card)
        {
            ((BaseActivity)Activity).PushFragmentInTab(DettaglioFornituraFragment.CreateInstance(card), NewLoyalty.Home.Enums.Tabs.FORNITURE);
        }

        public void GoToRidotta(Forniture.Model.CardResponse.Card card)
        {
            ((BaseActivity)Activity).PushFragmentInTab(DettaglioFornituraFragment.CreateInstance(card), NewLoyalty.Home.Enums.Tabs.FORNITURE);
        }

        public void GoToCessataCard(Forniture.Model.CardResponse.Card card)
        {
            ((BaseActivity)Activity).PushFragmentInTab(DettaglioFornituraFragment.CreateInstance(card),
                NewLoyalty.Home.Enums.Tabs.FORNITURE);
        }

        public void GoToSospesa(Forniture.Model.CardResponse.Card card)
        {
            ((BaseActivity)Activity).PushFragmentInTab(DettaglioFornituraFragment.CreateInstance(card),
                NewLoyalty.Home.Enums.Tabs.FORNITURE);
        }

        /// <summary>
        /// Redraws the cards without replacing the list.
        /// </summary>
        public void ReloadCards()
        {
            adapter.NotifyDataSetChanged();
        }
        #endregion

        #region VisoreFeedback


        /// <summary>
        /// Static, so the selected banner index is shared by every instance of this fragment and
        /// outlives a single view.
        /// </summary>
        private static int ViewPagerLastPage = 0;

        public void ReloadVisore(List<Banner> banners)
        {
            if (banners != null)
            {
                Logger.Log("-----> RELOAD VISORE <------");
                ((VisoreViewPagerAdapter)VisoreViewPager.Adapter).SetNewBanners(banners);

                // Restores the last selected banner only if it still exists in the new set, e.g. 3
                // banners and last page 2 shows page 2; with 2 banners the index falls back to 0
                // and the pager is left as it is.
                if (banners.Count > ViewPagerLastPage)
                {
                    VisoreViewPager.SetCurrentItem(ViewPagerLastPage, false);
                }
                else
                {
                    ViewPagerLastPage = 0;
                }
            }
        }

        private void VisoreViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            List<Banner> banners = ((VisoreViewPagerAdapter)VisoreViewPager.Adapter).Banners;
            // Records the selected page only when it is a valid index into the adapter's current
            // banners.
            if (e.Position < banners.Count)
            {
                ViewPagerLastPage = e.Position;
            }
        }

        public void OpenExternalLink(string url)
        {
            ((BaseActivity)Activity).OpenExternalLink(url);
        }

        /// <summary>
        /// Uses whichever activity is currently in front, not necessarily the one this fragment is
        /// attached to.
        /// </summary>
        public void OpenUrlInterno(string url, string title, string color, ConfigWebView config)
        {
            ((BaseActivity)CrossCurrentActivity.Current.Activity).OpenFEWebView(
                url,
                title,
                color,
                config
            );
        }

        public void GoToStore()
        {
            NavigationManager.GoToStore();
        }

        public void OnCTAClick(Banner banner)
        {
            presenter?.CTAClick(banner);
        }
        public void OnFooterLabelClick()
        {
            presenter?.FooterLabelClick();
        }
        #endregion

        #region FornitureCardFeedback

        public void OpenIscrizioneLoyalty()
        {
            fornitureFragmentService?.GoToIscrizioneLoyalty(Activity);
        }

        /// <summary>
        /// Each tap below passes a Type to presenter.Tap, which calls back one of the GoTo methods
        /// in this region.
        /// </summary>
        public void OnOrderButtonClick()
        {
            presenter.Tap(Forniture.Presenter.Type.Order);
        }

        public void GoToOrderCard()
        {
            fornitureFragmentService?.GoToOrdinamentoForniture(Activity);
        }

        public void GoToAssistenza()
        {
            fornitureFragmentService?.GoToAssistenza(Activity);
        }

        public void GoToFibra()
        {
            fornitureFragmentService?.GoToPromoFibra(Activity);
        }

        public void OnSpecialCardClick()
        {
            presenter.Tap(Forniture.Presenter.Type.Assistenza);
        }
        public void OnFibraCardClick()
        {
            presenter.Tap(Forniture.Presenter.Type.Fibra);
        }

        public void OnCardInformativaClick()
        {
            presenter.Tap(Forniture.Presenter.Type.CardInformativa);
        }

        #endregion

        #region Start Page

        public void GoToQuestions(Question Question)
        {
            // The survey question travels to RateActivity as JSON under KEY_RATE_IT; its result
            // comes back to OnActivityResult with CONFERMA_REQUEST.
            var intentConferma = new Intent(CrossCurrentActivity.Current.Activity as BaseActivity,
                typeof(RateActivity));
            intentConferma.PutExtra("KEY_RATE_IT", JsonConvert.SerializeObject(Question));
            StartActivityForResult(intentConferma, CONFERMA_REQUEST);
            (CrossCurrentActivity.Current.Activity as BaseActivity)
                .OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.slide_out_up);
        }
        #endregion

        /// <summary>
        /// The survey and the Ore Free confirmation come back here: the loader shown while they
        /// were open is hidden.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == CONFERMA_REQUEST)
            {
                Loader(false);
            }
        }

        #region OreFree
        public void GoToAlert(AlertOreFree model)
        {
            // The Ore Free model travels to ConfirmOreFreeActivity as JSON, with
            // KEY_CONFERMA_MODIFICA set to "1".
            var intentConferma = new Intent(Activity, typeof(ConfirmOreFreeActivity));
            intentConferma.PutExtra("KEY_CONFERMA_MODIFICA", "1");
            intentConferma.PutExtra("KEY_CONFERMA_MODIFICA_ORE_FREE_MODEL", JsonConvert.SerializeObject(model));
            StartActivityForResult(intentConferma, CONFERMA_REQUEST);
            Activity.OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.slide_out_up);
            // The loader stays up while the confirmation is open and is hidden in OnActivityResult
            // when it returns.
            Loader(true);
        }
        #endregion

        /// <summary>
        /// Stores the flag first so that an adapter created later also gets it, then applies it at
        /// once if an adapter already exists.
        /// </summary>
        public void HiddenBannerFibra(bool hidden)
        {
            hiddenSpecialCard = hidden;
            if (adapter != null)
            {
                adapter.SetPlaceHolderFibraItemHidden(hiddenSpecialCard);
            }
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);
        }

        public void GoToOverlayDisservice()
        {
            var intent = new Intent(Activity, typeof(DisserviceActivity));
            StartActivity(intent);
            Activity.OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.slide_out_up);
        }

        /// <summary>
        /// Needs the adapter, so the presenter must call this only after OnViewCreated has run.
        /// </summary>
        public void SetCardInformativa(Forniture.Model.CardInformativa cardInformativa)
        {
            adapter.SetCardInformativa(cardInformativa);
        }

        public void GoToNavigateCardInfo(string url)
        {
            ((BaseActivity)Activity).CheckAutoNavigation(url, true);
        }

        public void GoToInternalLink(string urlLink, string titleSection)
        {
            ((BaseActivity)Activity).OpenWebView(urlLink, titleSection, ColorApp.MAGENTA);
        }

        public void RefreshPage()
        {
            presenter?.InitHomeForniture();
        }
        
        private string header = "";

        /// <summary>
        /// Passed to every adapter this fragment builds; the Eumetra setters below only change its
        /// fields and do not notify the adapter themselves.
        /// </summary>
        private Forniture.Model.CardEumetra cardEumetra = new Forniture.Model.CardEumetra();

        public void OnEumetraCardClick()
        {
            presenter.Tap(Forniture.Presenter.Type.Eumetra);
        }

        public void HiddenCardEumetra(bool hidden)
        {
            // Stored inverted: hidden true makes IsVisible false.
            cardEumetra.IsVisible = !hidden;
        }

        public void SetCardEumetraTitle(string title)
        {
            cardEumetra.Title = title;
        }

        public void SetCardEumetraDescription(string description)
        {
            cardEumetra.Description = description;
        }

        public void SetCardEumetraImageUrl(string imageUrl)
        {
            cardEumetra.ImgUrl = imageUrl;
        }

        public void GoToEumetra(ConfigWebView configWebview)
        {
            ((HomeActivity) Activity).GoToEumetra(configWebview);
        }

        public void GoToSupport()
        {
            // Switching to the SUPPORTO tab needs HomeActivity; under any other host the call does
            // nothing.
            if (base.Activity is HomeActivity)
            {
                ((HomeActivity) Activity).HomeTabClicked(NewLoyalty.Home.Enums.Tabs.SUPPORTO, false);
            }
        }
    }
}
