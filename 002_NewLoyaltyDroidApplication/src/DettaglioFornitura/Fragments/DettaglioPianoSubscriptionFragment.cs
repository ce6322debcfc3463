/*
 * Shows one subscription plan and drives its change to the end. The plan, the card, the active
 * plan's id and the list flag come in as Arguments. The presenter fills the texts through the Set
 * callbacks, and the second button either opens the list of all plans or asks for confirmation of
 * the plan shown. The confirmation page answers in OnActivityResult, which sends the change. The
 * presenter's answer opens the confirmation page or the KO page. In both cases BackToSupply then
 * pops every stack entry above the first.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Activity;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.FornitureDetail.Presenter;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Home.Enums;
using NewLoyalty.Models.Alert;
using NewLoyalty.Subscription.Helper;
using NewLoyalty.Subscription.Rest;
using Newtonsoft.Json;
using static NewLoyalty.Forniture.Model.CardResponse;
using static NewLoyalty.Subscription.Rest.ResponsePlanDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// A subscription plan: the plan in force (with its history and the other plans) or a plan picked
    /// from the list (isFromList), which the customer may choose; the change ends on its confirmation
    /// page or on the KO page, back on the supply's detail.
    /// </summary>
    public class DettaglioPianoSubscriptionFragment : BaseFragment, DettaglioPianoSubscriptionPresenter.IDettaglioPianoSubscription
    {
        /// <summary>
        /// Keys of the Arguments bundle written by CreateInstance and read in OnViewCreated.
        /// </summary>
        private const string KEY_PLAN = "KEY_PLAN";
        private const string KEY_CARD = "KEY_CARD";
        private const string KEY_ID_PIANO_ATTIVO = "KEY_ID_PIANO_ATTIVO";
        private const string KEY_FROM_LIST = "KEY_FROM_LIST";
        /// <summary>
        /// Marks the confirmation page's answer in OnActivityResult; it is used for every alert
        /// this fragment shows.
        /// </summary>
        private const int REQUEST_CONFERMA = 1801;

        private DettaglioPianoSubscriptionPresenter presenter;
        private ResponsePlanDetail responsePlan;
        private Card card;
        /// <summary>
        /// The active plan's id is passed on to the list of all plans.
        /// </summary>
        private string idPianoAttivo;
        private bool isFromList;
        private TextView titlePageTv, titlePlanTv, labelTv, kwhTv, costTv, descriptionTv, futureTv;
        private Button storicoBtn, altriBtn;

        /// <summary>
        /// The plan and card are stored as JSON strings, so they are rebuilt from Arguments when
        /// the view is created.
        /// </summary>
        public static DettaglioPianoSubscriptionFragment CreateInstance(ResponsePlanDetail responsePlan, Card card, string idPianoAttivo, bool isFromList)
        {
            var args = new Bundle();
            args.PutString(KEY_PLAN, JsonConvert.SerializeObject(responsePlan));
            args.PutString(KEY_CARD, JsonConvert.SerializeObject(card));
            args.PutString(KEY_ID_PIANO_ATTIVO, idPianoAttivo);
            args.PutBoolean(KEY_FROM_LIST, isFromList);
            return new DettaglioPianoSubscriptionFragment { Arguments = args };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dettaglio_piano_subscription, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Every value is read back from Arguments each time the view is created.
            responsePlan = JsonConvert.DeserializeObject<ResponsePlanDetail>(Arguments.GetString(KEY_PLAN));
            card = JsonConvert.DeserializeObject<Card>(Arguments.GetString(KEY_CARD));
            idPianoAttivo = Arguments.GetString(KEY_ID_PIANO_ATTIVO);
            isFromList = Arguments.GetBoolean(KEY_FROM_LIST);

            titlePageTv = view.FindViewById<TextView>(Resource.Id.piano_title_page_tv);
            titlePlanTv = view.FindViewById<TextView>(Resource.Id.piano_title_plan_tv);
            labelTv = view.FindViewById<TextView>(Resource.Id.piano_label_tv);
            kwhTv = view.FindViewById<TextView>(Resource.Id.piano_kwh_tv);
            costTv = view.FindViewById<TextView>(Resource.Id.piano_cost_tv);
            descriptionTv = view.FindViewById<TextView>(Resource.Id.piano_description_tv);
            futureTv = view.FindViewById<TextView>(Resource.Id.piano_future_tv);
            storicoBtn = view.FindViewById<Button>(Resource.Id.piano_storico_btn);
            altriBtn = view.FindViewById<Button>(Resource.Id.piano_altri_btn);
            // Back pops only this page.
            view.FindViewById<ImageView>(Resource.Id.piano_back_iv).Click += (sender, e) => ClosePage();

            // The presenter gets the plan and the flag before any text is asked of it, since the
            // button titles below come from it.
            presenter = new DettaglioPianoSubscriptionPresenter(this, responsePlan, isFromList);
            // The history belongs to the plan in force; a plan of the list is chosen instead.
            storicoBtn.Visibility = isFromList ? ViewStates.Gone : ViewStates.Visible;
            storicoBtn.Text = presenter.GetStoricoPianiTitle();
            // The history is fetched by the supply code and the POD; the list comes back through
            // GoToStoricoPiani.
            storicoBtn.Click += (sender, e) => presenter.CallGetPlansHistory(card.codiceFornitura, card.pod);
            altriBtn.Text = presenter.GetButtonOtherPlansTitle();
            // One button, two roles. On a plan from the list it starts the change (its
            // confirmation comes back through ShowAlert and OnActivityResult). On the plan in
            // force it fetches every plan for GoToTuttiIPiani.
            altriBtn.Click += (sender, e) =>
            {
                if (isFromList)
                    presenter.ConfirmChangePlan();
                else
                    presenter.CallGetAllPlans();
            };
            // Bind runs after the click handlers are set.
            presenter.Bind();
            // The plan to come is checked only on the plan in force, with the renewal start date.
            // A missing card or subscriptionInfo hands null to the presenter.
            if (!isFromList)
            {
                presenter.CheckVisibleAndValidFuturePlan(card?.subscriptionInfo?.DataDecorrenzaRinnovo);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            presenter.OnResume();
        }

        /// <summary>
        /// The change is sent once the confirmation page's first button ("Conferma") answers.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // The change runs only on an OK answer that carries the first-button extra, so closing
            // the page or a one-button alert sends nothing.
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == REQUEST_CONFERMA && (Result)resultCode == Result.Ok && data?.HasExtra(ConfermaActivity.KEY_FIRST_BUTTON) == true)
            {
                // The plan sent is the one shown on this page, starting today, formatted as
                // four-digit year, month and day with no separators.
                presenter.CallChangePlan(card.pod, card.codiceFornitura, DateTime.Today.ToString("yyyyMMdd"), responsePlan.plan);
            }
        }

        /// <summary>
        /// Pops only this page, unlike BackToSupply.
        /// </summary>
        public void ClosePage()
        {
            ((BaseActivity)Activity).BackStackFragment();
        }

        public void SetTitlePage(string titlePage)
        {
            titlePageTv.Text = titlePage;
        }

        public void SetTitlePagePlan(string titlePlanPage)
        {
            titlePlanTv.Text = titlePlanPage;
        }

        public void SetModelInfo(ResponsePlanDetail resPlanDetail)
        {
            // The plan's label colour falls back to magenta when none is given.
            var plan = resPlanDetail.plan;
            labelTv.Text = plan.label;
            labelTv.SetTextColor(Tools.GetColor(string.IsNullOrEmpty(plan.textColor) ? ColorApp.MAGENTA : plan.textColor));
            kwhTv.Text = plan.shortDescription;
            // The cost is formatted by SubscriptionHelper and followed by " € al mese"; an empty
            // cost leaves the text empty.
            costTv.Text = string.IsNullOrEmpty(plan.cost) ? string.Empty : SubscriptionHelper.FormatDecimalImport(plan.cost) + " € al mese";
            descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(plan.fullDescription);
        }

        /// <summary>
        /// The history page is pushed over this one in the supplies tab.
        /// </summary>
        public void GoToStoricoPiani(List<PlanHistory> changePlanList)
        {
            ((BaseActivity)Activity).PushFragmentInTab(StoricoPianiSubscriptionFragment.CreateInstance(changePlanList), Tabs.FORNITURE);
        }

        /// <summary>
        /// The notice is shown only when the card has both a future plan and a renewal date; a
        /// missing card or subscriptionInfo counts as no notice.
        /// </summary>
        public void GoToTuttiIPiani(List<Plan> plansList)
        {
            // As the supply's detail works it out: a plan to come is announced with its start date.
            bool isInfoMessageVisible = !string.IsNullOrEmpty(card?.subscriptionInfo?.FuturePsmSmart) && !string.IsNullOrEmpty(card?.subscriptionInfo?.DataDecorrenzaRinnovo);
            ((BaseActivity)Activity).PushFragmentInTab(TuttiPianiSubscriptionFragment.CreateInstance(plansList, card, idPianoAttivo, isInfoMessageVisible), Tabs.FORNITURE);
        }

        /// <summary>
        /// A confirmation (first button shown) answers through OnActivityResult; an information alert
        /// only closes.
        /// </summary>
        public void ShowAlert(ConfermaModel model)
        {
            // Started with REQUEST_CONFERMA so the answer reaches OnActivityResult.
            var intent = new Intent(Activity, typeof(ConfermaActivity));
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(model));
            StartActivityForResult(intent, REQUEST_CONFERMA);
        }

        /// <summary>
        /// The empty-list alert takes the same path and request code as any other alert.
        /// </summary>
        public void ShowEmpyListAlert(ConfermaModel model)
        {
            ShowAlert(model);
        }

        /// <summary>
        /// The plan chosen is in force: the supply's detail reads its plan again when it shows.
        /// </summary>
        public void ShowTYP(PlanDetail planDetail)
        {
            // The refresh flag is written before the pages are popped, so it is already set when
            // the supply's detail shows again.
            ServiceBoot.Instance.GetShareSettings.Set(Constants.REFRESH_PIANO_ATTIVO, true);
            // The confirmation page is started first; the plan pages are popped beneath it.
            var intent = new Intent(Activity, typeof(ConfermaCambioPianoActivity));
            intent.PutExtra(ConfermaCambioPianoActivity.KEY_PLAN_DETAIL, JsonConvert.SerializeObject(planDetail));
            StartActivity(intent);
            BackToSupply();
        }

        /// <summary>
        /// The KO page opens the same way, and the plan pages are popped beneath it.
        /// </summary>
        public void ShowKOPage(ThankYouModel model)
        {
            ((BaseActivity)Activity).ShowThankYouActivity(model);
            BackToSupply();
        }

        /// <summary>
        /// Pops the plan pages down to the supply's detail, the first entry of the stack (the pops
        /// run after this returns, so the count does not change in the loop).
        /// </summary>
        private void BackToSupply()
        {
            var activity = (BaseActivity)Activity;
            // With the detail, the plan and the list on the stack (3 entries), the loop runs for i
            // = 0 and 1, queuing two pops and leaving only the detail.
            for (int i = 0; i < activity.GetBackStackEntryCount() - 1; i++)
            {
                activity.BackStackFragment();
            }
        }

        /// <summary>
        /// Only this call makes the future-plan text visible; nothing here hides it again.
        /// </summary>
        public void ShowFuturePlanDescription(string description)
        {
            futureTv.Visibility = ViewStates.Visible;
            futureTv.TextFormatted = Tools.GetSpannedFromHtml(description);
        }

        public void Loader(bool isShow)
        {
            (Activity as BaseActivity)?.Loader(isShow);
        }
    }
}
