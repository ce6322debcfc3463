/*
 * Lists the notifications of a subscription supply and passes taps on them to
 * PushNotificationListPresenter. The presenter is made in OnCreate, so the same one serves every
 * view this fragment builds. The card and the notifications come from JSON arguments and are read
 * again on each OnViewCreated. There the presenter is started, given the list, the view is filled
 * and the "read all" button's visibility is settled, in that order. Afterwards the presenter
 * reaches back through the view methods: it refreshes the list from the session, toggles the
 * button, opens the consumption page and shows the loader.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.FornitureDetail;
using NewLoyalty.FornitureDetail.Interface;
using NewLoyalty.FornitureDetail.Presenter;
using NewLoyalty.Home.Enums;
using NewLoyalty.Managers;
using NewLoyalty.Subscription.Model;
using NewLoyalty.Subscription.Rest;
using Newtonsoft.Json;
using static NewLoyalty.Forniture.Model.CardResponse;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// The subscription supply's notifications: a tap marks one read and opens the consumption of its
    /// month; the button marks all the unread ones read.
    /// </summary>
    public class PushNotificationListFragment : BaseFragment, IPushNotificationView, Adapters.PushNotificationListAdapter.IPushNotificationListener
    {
        private const string KEY_PUSH_LIST = "KEY_PUSH_LIST";
        private const string KEY_CARD = "KEY_CARD";

        private PushNotificationListPresenter presenter;
        private Card card;
        private TextView titleTv;
        private PushNotificationView pushNotificationView;
        private Button leggiTutteBt;

        public static PushNotificationListFragment CreateInstance(List<SezioneDettaglioFornitura> sezioni, Card card)
        {
            // OfType both drops every section that is not a SectionPush and types the list; a null
            // sezioni becomes an empty list, so the argument is never absent.
            var args = new Bundle();
            // The rows are notifications (SectionPush): they travel as such, like the card.
            args.PutString(KEY_PUSH_LIST, JsonConvert.SerializeObject(sezioni?.OfType<SectionPush>().ToList() ?? new List<SectionPush>()));
            args.PutString(KEY_CARD, JsonConvert.SerializeObject(card));
            return new PushNotificationListFragment { Arguments = args };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Made once per fragment instance, so it outlives view recreation; only the data is
            // set again in OnViewCreated.
            presenter = new PushNotificationListPresenter(this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_push_notification_list, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            card = JsonConvert.DeserializeObject<Card>(Arguments.GetString(KEY_CARD));
            // Deserialized as SectionPush so the concrete type survives the JSON round trip, then
            // cast up to the base type that the presenter and the view take.
            var sezioni = JsonConvert.DeserializeObject<List<SectionPush>>(Arguments.GetString(KEY_PUSH_LIST)).Cast<SezioneDettaglioFornitura>().ToList();

            titleTv = view.FindViewById<TextView>(Resource.Id.fragment_push_list_title_tv);
            pushNotificationView = view.FindViewById<PushNotificationView>(Resource.Id.fragment_push_list_view);
            // Taps on a row arrive in OnItemPushClick.
            pushNotificationView.Listener = this;
            leggiTutteBt = view.FindViewById<Button>(Resource.Id.fragment_push_list_leggi_tutte_btn);
            leggiTutteBt.Click += (sender, e) => presenter.OnClickButtonSegnaLetteLista();
            view.FindViewById<ImageView>(Resource.Id.fragment_push_list_back_iv).Click += (sender, e) => ((BaseActivity)Activity).BackStackFragment();

            presenter.OnViewReady();
            presenter.SetPushList(sezioni);
            pushNotificationView.PopulateView(sezioni);
            // Runs after SetPushList and PopulateView, once the presenter already holds the list.
            presenter.VerifiyVisibilityButtonLeggiTutte();
        }

        public override void OnResume()
        {
            base.OnResume();
            presenter.OnResume();
        }

        public void OnItemPushClick(SectionPush item)
        {
            // The item goes to the presenter together with the card restored from the arguments.
            presenter.OnItemPushClick(item, card);
        }

        public void SetToolBar(string title)
        {
            titleTv.Text = title;
        }

        public void SetButtonTitle(string title)
        {
            leggiTutteBt.Text = title;
        }

        public void SetVisibleButtonLeggiTutte(bool visibility)
        {
            // Posted to the UI thread; Gone rather than Invisible, so a hidden button leaves no
            // empty space.
            Activity?.RunOnUiThread(() => leggiTutteBt.Visibility = visibility ? ViewStates.Visible : ViewStates.Gone);
        }

        /// <summary>
        /// The presenter has stored the list read back from the backend in the session.
        /// </summary>
        public void RefreshListPushNotificationsSubscrition()
        {
            // A null session list counts as empty; each stored model is wrapped as an ITEM_LIST
            // SectionPush. The rows are built on the calling thread, and only the view update is
            // posted.
            var rows = (SessionManager.Instance.ListPushNotificationSubscription ?? new List<Models.PushNotification.PushNotificationModel>())
                .Select(push => (SezioneDettaglioFornitura)new SectionPush(push, TypePushNotfication.ITEM_LIST)).ToList();
            Activity?.RunOnUiThread(() => pushNotificationView.PopulateView(rows));
        }

        public void GoToConsumptionDetail(List<SubscriptionDailyConsumption> getLastDailyConsumptions, Recap recap, string startDate, string endDate)
        {
            // Opens the consumption page on the Forniture tab with the data received, this
            // fragment's card and the code "0".
            Activity?.RunOnUiThread(() => ((BaseActivity)Activity).PushFragmentInTab(DettaglioConsumiSubscriptionFragment.CreateInstance(getLastDailyConsumptions, recap, card, startDate, endDate, "0"), Tabs.FORNITURE));
        }

        public void GoToConsumptionDetailWithErrorOrUpdate(string code)
        {
            // The same page with empty consumptions, a blank Recap, empty dates and the code
            // chosen by the presenter in place of "0".
            Activity?.RunOnUiThread(() => ((BaseActivity)Activity).PushFragmentInTab(DettaglioConsumiSubscriptionFragment.CreateInstance(new List<SubscriptionDailyConsumption>(), new Recap(), card, string.Empty, string.Empty, code), Tabs.FORNITURE));
        }

        /// <summary>
        /// The as-cast makes this a no-op when the host is not a BaseActivity or the fragment is
        /// detached.
        /// </summary>
        public void Loader(bool isShow)
        {
            (Activity as BaseActivity)?.Loader(isShow);
        }
    }
}
