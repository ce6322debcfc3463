/*
 * Lists the subscription plans on offer and opens the detail of the one tapped. CreateInstance
 * stores the plans, the card, the active plan's id and an info-message flag. OnViewCreated
 * restores them, builds SceltaPianoPresenter with the flag, fills the list with three texts per
 * plan, and then calls Bind. A tapped row asks the presenter for that plan's detail. The answer
 * comes back as GoToDettaglioPiano, which pushes DettaglioPianoSubscriptionFragment with the card
 * and the active id.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.FornitureDetail.Presenter;
using NewLoyalty.Home.Enums;
using NewLoyalty.Models.Alert;
using NewLoyalty.Subscription.Helper;
using NewLoyalty.Subscription.Rest;
using Newtonsoft.Json;
using static NewLoyalty.Forniture.Model.CardResponse;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// The subscription plans on offer, the one in force marked; a plan tapped opens its detail, from
    /// which it may be chosen.
    /// </summary>
    public class TuttiPianiSubscriptionFragment : BaseFragment, SceltaPianoPresenter.ISceltaPianoSubscription
    {
        /// <summary>
        /// Argument keys: plans and card as JSON, the active id as a plain string, and the flag as
        /// a bool.
        /// </summary>
        private const string KEY_PLANS = "KEY_PLANS";
        private const string KEY_CARD = "KEY_CARD";
        private const string KEY_ID_PIANO_ATTIVO = "KEY_ID_PIANO_ATTIVO";
        private const string KEY_INFO_MESSAGE = "KEY_INFO_MESSAGE";

        private SceltaPianoPresenter presenter;
        /// <summary>
        /// Kept so the tap callback can turn a row position back into a planId.
        /// </summary>
        private List<Plan> plans;
        private Card card;
        /// <summary>
        /// Compared with each planId to mark the active row, and passed on to the detail page.
        /// </summary>
        private string idPianoAttivo;
        private TextView titleTv, descriptionTv;

        public static TuttiPianiSubscriptionFragment CreateInstance(List<Plan> plans, Card card, string idPianoAttivo, bool isInfoMessageVisible)
        {
            var args = new Bundle();
            args.PutString(KEY_PLANS, JsonConvert.SerializeObject(plans));
            args.PutString(KEY_CARD, JsonConvert.SerializeObject(card));
            args.PutString(KEY_ID_PIANO_ATTIVO, idPianoAttivo);
            args.PutBoolean(KEY_INFO_MESSAGE, isInfoMessageVisible);
            return new TuttiPianiSubscriptionFragment { Arguments = args };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_lista_piani_subscription, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            plans = JsonConvert.DeserializeObject<List<Plan>>(Arguments.GetString(KEY_PLANS));
            card = JsonConvert.DeserializeObject<Card>(Arguments.GetString(KEY_CARD));
            idPianoAttivo = Arguments.GetString(KEY_ID_PIANO_ATTIVO);
            // Only the info-message flag goes to the constructor; the plans stay with the
            // fragment.
            presenter = new SceltaPianoPresenter(this, Arguments.GetBoolean(KEY_INFO_MESSAGE));

            titleTv = view.FindViewById<TextView>(Resource.Id.piani_title_tv);
            descriptionTv = view.FindViewById<TextView>(Resource.Id.piani_description_tv);
            view.FindViewById<ImageView>(Resource.Id.piani_back_iv).Click += (sender, e) => ((BaseActivity)Activity).BackStackFragment();
            var rv = view.FindViewById<RecyclerView>(Resource.Id.piani_rv);
            rv.SetLayoutManager(new LinearLayoutManager(Context));
            // Rows are built in the same order as plans, so a row's position indexes plans
            // directly.
            rv.SetAdapter(new PianiSubscriptionAdapter(plans.Select(p => new[]
            {
                p.label,
                p.kwh + " kWh al mese, " + SubscriptionHelper.FormatDecimalImport(p.cost ?? string.Empty) + " €",
                p.planId == idPianoAttivo ? "Il tuo piano attivo" : string.Empty
            }).ToList(), position => presenter.CallGetPlanDetail(plans[position].planId, null)));
            // Called after the list is set, so the presenter starts with the rows already shown.
            presenter.Bind();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Forwarded on every resume, including the return from the plan detail page.
            presenter.OnResume();
        }

        public void GoToDettaglioPiano(ResponsePlanDetail responsePlan)
        {
            ((BaseActivity)Activity).PushFragmentInTab(DettaglioPianoSubscriptionFragment.CreateInstance(responsePlan, card, idPianoAttivo, true), Tabs.FORNITURE);
        }

        public void ShowAlert(ConfermaModel model)
        {
            var intent = new Android.Content.Intent(Activity, typeof(ConfermaActivity));
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(model));
            // Started without a result, so nothing comes back here from the alert.
            StartActivity(intent);
        }

        public void SetTitle(string title)
        {
            titleTv.Text = title;
        }

        public void SetDescription(string description)
        {
            descriptionTv.Text = description;
        }

        public void Loader(bool isShow)
        {
            (Activity as BaseActivity)?.Loader(isShow);
        }
    }
}
