/*
 * Main news screen, with three parts: a promotions carousel (NovitaPromozioniView), a list of
 * ItemNovita rows and a member-get-member card. The presenter and NovitaFragmentService are
 * created in OnCreate, so they outlive view recreation while widgets are looked up again in each
 * OnViewCreated. The presenter gets OnViewReady at the end of OnViewCreated and OnResume on every
 * resume. User actions all go to the presenter: carousel taps to TapNovita, and both row taps and
 * the card button to TapRow. The presenter then reaches back through the INovita methods to fill
 * sections or push fragments onto the NOVITA tab.
 */
using System.Collections.Generic;

using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Novita.Adapters;
using NewLoyalty.Droid.Application.Novita.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Home.Enums;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.Novita;
using NewLoyalty.Novita.Promo;
using NewLoyalty.Supporto;
using NewLoyalty.Utils;

namespace NewLoyalty.Droid.Application.Novita.Fragments
{
    public class NovitaFragment : BaseFragment, INovita, NovitaPromozioniView.INovitaPromozioniListener,
        NovitaListAdapter.INovitaListListener
    {
        TextView titleTv;
        TextView subTitleTv;
        NestedScrollView scrollView;
        NovitaPromozioniView novitaPromozioniView;
        RecyclerView novitaRv;
        NovitaListAdapter adapter;
        /// <summary>
        /// Null until the first non-null ShowList. The adapter keeps this same list instance, so
        /// clearing and refilling it changes the shown rows without a new adapter.
        /// </summary>
        List<ItemNovita> list;
        NovitaPresenter presenter;
        RelativeLayout MGMLayout;
        TextView MGMHeader;
        TextView MGMText;
        Button MGMButton;
        ImageView MGMIMage;
        NovitaFragmentService novitaFragmentService;

        public static NovitaFragment CreateInstance()
        {
            var args = new Bundle();
            return new NovitaFragment { Arguments = args };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Created before the view exists, so OnViewCreated can already read title and
            // description from it. It is reused if the view is destroyed and rebuilt.
            presenter = new NovitaPresenter(this);
            novitaFragmentService = new NovitaFragmentService();
        }

        public override void OnResume()
        {
            base.OnResume();
            // On first display this runs after OnViewReady, because OnViewCreated comes before
            // OnResume in the fragment lifecycle.
            presenter.OnResume();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_novita, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            titleTv = view.FindViewById<TextView>(Resource.Id.title_tv);
            titleTv.Text = presenter.GetTitle();
            subTitleTv = view.FindViewById<TextView>(Resource.Id.sub_title_tv);
            subTitleTv.Text = presenter.GetDesc();
            scrollView = view.FindViewById<NestedScrollView>(Resource.Id.scroll_view);
            novitaPromozioniView = view.FindViewById<NovitaPromozioniView>(Resource.Id.novita_promozioni);
            novitaPromozioniView.Listener = this;
            // On tablets the carousel height is switched to WrapContent, overriding the height set
            // in the layout.
            if (Tools.IsTablet(this.Context))
            {
                novitaPromozioniView.LayoutParameters.Height = LinearLayout.LayoutParams.WrapContent;
            }
            novitaRv = view.FindViewById<RecyclerView>(Resource.Id.novita_rv);
            // On a first view this.list is still null. When the view is rebuilt later, the
            // fragment keeps its earlier list, so the new adapter shows the old rows right away.
            adapter = new NovitaListAdapter(this.list, this);
            var layout = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            novitaRv.SetLayoutManager(layout);
            novitaRv.SetAdapter(adapter);
            MGMLayout = view.FindViewById<RelativeLayout>(Resource.Id.MGM_Layout);
            MGMHeader = view.FindViewById<TextView>(Resource.Id.MGM_Header);
            MGMText = view.FindViewById<TextView>(Resource.Id.MGM_text);
            MGMButton = view.FindViewById<Button>(Resource.Id.MGM_Button);
            MGMIMage = view.FindViewById<ImageView>(Resource.Id.MGM_image);
            // Each OnViewCreated subscribes the newly inflated button, so only the current view's
            // button is wired.
            MGMButton.Click += MGMButton_Click;
            presenter.OnViewReady();
            Tools.LayoutIfIsTablet(MGMButton);
        }

        public void Loader(bool isShow)
        {
            ((BaseActivity)this.Activity).Loader(isShow);
        }


        public void ShowListNovitaEPromozioni(string header, List<PushNotificationModel> list)
        {
            // The section is hidden for a null or empty list, but PopulateView is still called.
            // The view itself returns early on null and proceeds with an empty list.
            novitaPromozioniView.Visibility = (list == null || list.Count == 0) ? ViewStates.Gone : ViewStates.Visible;
            novitaPromozioniView.PopulateView(header, list);
        }

        public void ShowListTable(List<ItemNovita> list)
        {
            ShowList(list);
        }

        /// <summary>
        /// A null list is ignored and leaves the rows unchanged. On the first real call the items
        /// are copied into a new list with a new adapter. Later calls clear and refill that same
        /// list. Example: a first call with 3 items creates the list and adapter; a second call
        /// with 5 items clears the 3, adds the 5 and notifies the existing adapter. Because items
        /// are copied, later changes to the caller's list do not affect what is shown.
        /// </summary>
        public void ShowList(List<ItemNovita> list)
        {
            if (list == null)
                return;

            if (this.list == null)
            {
                this.list = new List<ItemNovita>();
                this.list.AddRange(list);
                adapter = new NovitaListAdapter(this.list, this);
                novitaRv.SetAdapter(adapter);
                adapter.NotifyDataSetChanged();
                return;
            }

            this.list.Clear();
            this.list.AddRange(list);
            adapter.NotifyDataSetChanged();
        }

        public void OnNovitaClick(PushNotificationModel item)
        {
            presenter.TapNovita(item);
        }

        public void OpenExternalLink(NotificationCTA cta)
        {
            ((BaseActivity)Activity).OpenExternalLink(cta.content);
        }

        public void OpenCall(NotificationCTA cta)
        {
            NavigationManager.CallTelephoneNumber(cta.content);
        }

        public void OpenLoyalty(NotificationCTA cta)
        {
            NavigationManager.GoToHomeLoyalty();
        }

        public void OnItemClick(ItemNovita item)
        {
            presenter.TapRow(item);
        }

        public void OpenRegistroContoTerzi()
        {
            ((BaseActivity)Activity).PushFragmentInTab(AutoletturaContoTerziFragment.CreateInstance(), Tabs.NOVITA);
        }

        public void OpenMessaggi()
        {
            ((BaseActivity)Activity).PushFragmentInTab(MessaggiFragment.CreateInstance(), Tabs.NOVITA);
        }

        public void RefreshList()
        {
            // Redraws the current rows. The adapter is set in OnViewCreated, so this needs the
            // view to exist.
            adapter.NotifyDataSetChanged();
        }

        void MGMButton_Click(object sender, System.EventArgs e)
        {
            // Builds a rowMgm item carrying the button's current label, so the presenter handles
            // the card button like any tapped list row.
            presenter.TapRow(new ItemNovita(TypeNovita.rowMgm, MGMButton.Text));
        }

        public void OpenMgm(Promo promo)
        {
            Logger.Log("Open MGM Native");
            ((BaseActivity)Activity).PushFragmentInTab(MGMLandingFragment.CreateInstance(promo), Tabs.NOVITA);
        }

        public void GoToQRCode()
        {
            ((BaseActivity)Activity).PushFragmentInTab(LandingPagaQrFragment.CreateInstance(), Tabs.NOVITA);
        }


        /// <summary>
        /// Fills the card and makes it visible. The layout never hides it again, so once shown it
        /// stays visible.
        /// </summary>
        public void ShowListMgm(string headerTitle, string desc, string nameButton, string urlImg)
        {
            MGMHeader.Text = headerTitle;
            MGMText.Text = desc;
            MGMButton.Text = nameButton;
            MGMLayout.Visibility = ViewStates.Visible;

            // With a null or empty URL no load is started, and the ImageView keeps whatever image
            // it already had.
            if (!string.IsNullOrEmpty(urlImg))
            {
                // Glide loads the resolved URL into the image asynchronously, with the request
                // tied to the host activity.
                Com.Bumptech.Glide.Glide.With(this.Activity).Load(Tools.GetUrl(urlImg)).Into(MGMIMage);
            }
        }

        public void OpenFibra()
        {
            // The null-conditional call does nothing if the service is null; it is normally
            // created in OnCreate.
            novitaFragmentService?.GoToPromoFibra(this.Activity);
        }
    }
}
