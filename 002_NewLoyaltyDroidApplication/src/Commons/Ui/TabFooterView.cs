/*
 * Draws a five-item bottom tab bar and reports taps to a listener without changing its own
 * highlight. A tap flows from OnClick to ClickTab to Listener.OnTabSelected. The highlight changes
 * only when a caller then calls SelectTab, which records selectedTab and repaints through
 * SetColorTab. ClickTab skips the listener when the tab already equals selectedTab, so both paths
 * share that field. Labels come from a HomePresenter in InitView, and badges are toggled per tab,
 * apart from the selection.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Home.Enums;
using NewLoyalty.Home.Presenter;

namespace NewLoyalty.Droid.Application.Commons.Ui
{
    public class TabFooterView : FrameLayout, View.IOnClickListener
    {
        /// <summary>
        /// Receives tab requests from ClickTab. While it is null, taps are dropped, because each
        /// call goes through a null-conditional.
        /// </summary>
        public ITabFooterListener Listener { get; set; }

        private ImageView fornitureIv;
        private ImageView supportoIv;
        private ImageView positiveEnergyIv;
        private ImageView novitaIv;
        private ImageView accountIv;

        private ImageView fornitureBadgeIv;
        private ImageView supportoBadgeIv;
        private ImageView positiveEnergyBadgeIv;
        private ImageView novitaBadgeIv;
        private ImageView accountBadgeIv;

        private TextView fornitureTv;
        private TextView supportoTv;
        private TextView positiveEnergyTv;
        private TextView novitaTv;
        private TextView accountTv;

        private LinearLayout fornitureItem;
        private LinearLayout supportoItem;
        private LinearLayout positiveEnergyItem;
        private LinearLayout novitaItem;
        private LinearLayout accountItem;

        /// <summary>
        /// The last tab passed to SelectTab. It starts at NONE, so the first ClickTab for any of
        /// the five real tabs reaches the listener. ClickTab reads this field but never writes it.
        /// </summary>
        private Tabs selectedTab = Tabs.NONE;

        public TabFooterView(Context context) : base(context)
        {
            Initialize();
        }
        public TabFooterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }
        public TabFooterView(Context context, IAttributeSet attrs, int defStyle) :
                base(context, attrs, defStyle)
        {
            Initialize();
        }
        /// <summary>
        /// Shared by all constructors. Inflating into this view must come before InitUiRefs, and
        /// InitUiRefs must come before ConfigUiRefs, which dereferences the cached item containers.
        /// </summary>
        private void Initialize()
        {
            ((LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.view_tab_footer, this, true);
            SetBackgroundResource(Android.Resource.Color.White);
            InitUiRefs();
            ConfigUiRefs();
        }
        private void InitUiRefs()
        {
            fornitureItem = FindViewById<LinearLayout>(Resource.Id.view_tab_footer_fornitureLl);
            supportoItem = FindViewById<LinearLayout>(Resource.Id.view_tab_footer_supportoLl);
            positiveEnergyItem = FindViewById<LinearLayout>(Resource.Id.view_tab_footer_positiveEnergyLl);
            novitaItem = FindViewById<LinearLayout>(Resource.Id.view_tab_footer_novitaLl);
            accountItem = FindViewById<LinearLayout>(Resource.Id.view_tab_footer_accountLl);

            fornitureIv = FindViewById<ImageView>(Resource.Id.view_tab_footer_fornitureIv);
            supportoIv = FindViewById<ImageView>(Resource.Id.view_tab_footer_supportoIv);
            positiveEnergyIv = FindViewById<ImageView>(Resource.Id.view_tab_footer_positiveEnergyIv);
            novitaIv = FindViewById<ImageView>(Resource.Id.view_tab_footer_novitaIv);
            accountIv = FindViewById<ImageView>(Resource.Id.view_tab_footer_accountIv);

            fornitureBadgeIv = FindViewById<ImageView>(Resource.Id.view_tab_footer_fornitureBadgeIv);
            supportoBadgeIv = FindViewById<ImageView>(Resource.Id.view_tab_footer_supportoBadgeIv);
            positiveEnergyBadgeIv = FindViewById<ImageView>(Resource.Id.view_tab_footer_positiveEnergyBadgeIv);
            novitaBadgeIv = FindViewById<ImageView>(Resource.Id.view_tab_footer_novitaBadgeIv);
            accountBadgeIv = FindViewById<ImageView>(Resource.Id.view_tab_footer_accountBadgeIv);

            fornitureTv = FindViewById<TextView>(Resource.Id.view_tab_footer_fornitureIvTextView);
            supportoTv = FindViewById<TextView>(Resource.Id.view_tab_footer_supportoIvTextView);
            positiveEnergyTv = FindViewById<TextView>(Resource.Id.view_tab_footer_positiveEnergyIvTextView);
            novitaTv = FindViewById<TextView>(Resource.Id.view_tab_footer_novitaIvTextView);
            accountTv = FindViewById<TextView>(Resource.Id.view_tab_footer_accountIvTextView);
        }
        /// <summary>
        /// Only the five item containers are registered, each with this view as its handler.
        /// OnClick tells them apart by view id.
        /// </summary>
        private void ConfigUiRefs()
        {
            fornitureItem.SetOnClickListener(this);
            supportoItem.SetOnClickListener(this);
            positiveEnergyItem.SetOnClickListener(this);
            novitaItem.SetOnClickListener(this);
            accountItem.SetOnClickListener(this);
        }
        /// <summary>
        /// Sets all five labels from the presenter, then requests the starting tab through
        /// ClickTab. Listener must therefore be assigned before this call, or the initial tab is
        /// never reported. The starting tab is not highlighted here; that waits for SelectTab.
        /// </summary>
        public void InitView(HomePresenter homePresenter, Tabs tab)
        {
            fornitureTv.Text = homePresenter.GetTitle(Tabs.FORNITURE);
            supportoTv.Text = homePresenter.GetTitle(Tabs.SUPPORTO);
            positiveEnergyTv.Text = homePresenter.GetTitle(Tabs.LOYALTY);
            novitaTv.Text = homePresenter.GetTitle(Tabs.NOVITA);
            accountTv.Text = homePresenter.GetTitle(Tabs.ACCOUNT);


            ClickTab(tab);
        }

        /// <summary>
        /// Maps a container id to its tab, and the positive-energy container maps to Tabs.LOYALTY.
        /// Ids other than the five containers fall through the switch and do nothing.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.view_tab_footer_fornitureLl:
                    ClickTab(Tabs.FORNITURE);
                    break;

                case Resource.Id.view_tab_footer_supportoLl:
                    ClickTab(Tabs.SUPPORTO);
                    break;

                case Resource.Id.view_tab_footer_positiveEnergyLl:
                    ClickTab(Tabs.LOYALTY);
                    break;
                case Resource.Id.view_tab_footer_novitaLl:
                    ClickTab(Tabs.NOVITA);
                    break;

                case Resource.Id.view_tab_footer_accountLl:
                    ClickTab(Tabs.ACCOUNT);
                    break;
            }
        }
        /// <summary>
        /// Example: with selectedTab at FORNITURE, ClickTab(SUPPORTO) calls
        /// OnTabSelected(SUPPORTO), but selectedTab stays FORNITURE until SelectTab(SUPPORTO) runs.
        /// A second ClickTab(SUPPORTO) before that notifies again. Tabs outside the five cases,
        /// such as NONE, notify nothing.
        /// </summary>
        public void ClickTab(Tabs tab)
        {
            if (selectedTab == tab)
            {
                return;
            }
            switch (tab)
            {
                case Tabs.FORNITURE:
                    Listener?.OnTabSelected(Tabs.FORNITURE);
                    break;

                case Tabs.SUPPORTO:
                    Listener?.OnTabSelected(Tabs.SUPPORTO);
                    break;

                case Tabs.LOYALTY:
                    Listener?.OnTabSelected(Tabs.LOYALTY);
                    break;

                case Tabs.NOVITA:
                    Listener?.OnTabSelected(Tabs.NOVITA);
                    break;

                case Tabs.ACCOUNT:
                    Listener?.OnTabSelected(Tabs.ACCOUNT);
                    break;
            }
        }

        /// <summary>
        /// The only writer of selectedTab. Passing the current tab again skips the repaint.
        /// </summary>
        public void SelectTab(Tabs tab)
        {
            if (selectedTab != tab)
            {
                selectedTab = tab;
                SetColorTab(tab);
            }
        }

        /// <summary>
        /// Repaints from scratch. UnselectAll first resets every icon and label, then only the
        /// given tab gets its selected drawable and turquoise3 label. A tab outside the five cases
        /// leaves all items unselected. Because this method is public, it can repaint without
        /// updating selectedTab.
        /// </summary>
        public void SetColorTab(Tabs tab)
        {
            UnselectAll();
            switch (tab) {

                case Tabs.FORNITURE:
                    fornitureIv.SetImageResource(Resource.Drawable.ic_home_tab_selected);
                    fornitureTv.SetTextColor(Resources.GetColor(Resource.Color.turquoise3));
                    break;

                case Tabs.SUPPORTO:
                    supportoIv.SetImageResource(Resource.Drawable.ic_tooltip_tab_service_selected);
                    supportoTv.SetTextColor(Resources.GetColor(Resource.Color.turquoise3));
                    break;

                case Tabs.LOYALTY:
                    positiveEnergyIv.SetImageResource(Resource.Drawable.ic_positive_energy_tab_selected);
                    positiveEnergyTv.SetTextColor(Resources.GetColor(Resource.Color.turquoise3));
                    break;

                case Tabs.NOVITA:
                    novitaIv.SetImageResource(Resource.Drawable.ic_bell_tab_selected);
                    novitaTv.SetTextColor(Resources.GetColor(Resource.Color.turquoise3));
                    break;

                case Tabs.ACCOUNT:
                    accountIv.SetImageResource(Resource.Drawable.ic_user_tab_selected);
                    accountTv.SetTextColor(Resources.GetColor(Resource.Color.turquoise3));
                    break;
            }
        }

        /// <summary>
        /// Gives each of the five icons its unselected drawable and turns each label gray4.
        /// SetColorTab relies on this to clear the previous highlight before applying a new one.
        /// </summary>
        private void UnselectAll()
        {
            fornitureIv.SetImageResource(Resource.Drawable.ic_home_tab_unselected);
            supportoIv.SetImageResource(Resource.Drawable.ic_tooltip_tab_service_unselected);
            positiveEnergyIv.SetImageResource(Resource.Drawable.ic_positive_energy_tab_unselected);
            novitaIv.SetImageResource(Resource.Drawable.ic_bell_tab_unselected);
            accountIv.SetImageResource(Resource.Drawable.ic_user_tab_unselected);

            fornitureTv.SetTextColor(Resources.GetColor(Resource.Color.gray4));
            supportoTv.SetTextColor(Resources.GetColor(Resource.Color.gray4));
            positiveEnergyTv.SetTextColor(Resources.GetColor(Resource.Color.gray4));
            novitaTv.SetTextColor(Resources.GetColor(Resource.Color.gray4));
            accountTv.SetTextColor(Resources.GetColor(Resource.Color.gray4));
        }

        /// <summary>
        /// Works apart from the selection. True shows the tab's badge, and false uses Gone, so the
        /// badge takes no layout space. A tab outside the five cases changes nothing.
        /// </summary>
        public void SetBadgeVisibility(Tabs tab, bool isVisible)
        {
            switch (tab)
            {
                case Tabs.FORNITURE:
                    fornitureBadgeIv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
                    break;

                case Tabs.SUPPORTO:
                    supportoBadgeIv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
                    break;

                case Tabs.LOYALTY:
                    positiveEnergyBadgeIv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
                    break;

                case Tabs.NOVITA:
                    novitaBadgeIv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
                    break;

                case Tabs.ACCOUNT:
                    accountBadgeIv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
                    break;
            }
        }

        /// <summary>
        /// Implemented by whoever owns the bar, to act on the tab requests raised by ClickTab.
        /// </summary>
        public interface ITabFooterListener
        {
            void OnTabSelected(Tabs tab);
        }
    }
}
