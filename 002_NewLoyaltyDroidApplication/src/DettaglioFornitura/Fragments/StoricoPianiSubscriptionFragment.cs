/*
 * Lists the plans a subscription supply has had. The history travels as JSON in the arguments, is
 * restored in OnViewCreated and kept in changePlanList. The presenter, created once the views are
 * found, runs Bind; SetPlanHistory then turns each entry into a row and SetTitlePage sets the
 * header. OnResume is forwarded to the presenter.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.FornitureDetail.Presenter;
using NewLoyalty.Subscription.Rest;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// The plans a subscription supply has had, newest first, each with the day it was chosen.
    /// </summary>
    public class StoricoPianiSubscriptionFragment : BaseFragment, StoricoPianiSubscriptionPresenter.IStoricoPianiSubscription
    {
        /// <summary>
        /// Argument key for the JSON history written by CreateInstance.
        /// </summary>
        private const string KEY_PLAN_HISTORY = "KEY_PLAN_HISTORY";

        private StoricoPianiSubscriptionPresenter presenter;
        /// <summary>
        /// Null until OnViewCreated has read the arguments; SetPlanHistory maps it into rows.
        /// </summary>
        private List<PlanHistory> changePlanList;
        private TextView titleTv;
        private RecyclerView historyRv;

        public static StoricoPianiSubscriptionFragment CreateInstance(List<PlanHistory> changePlanList)
        {
            var args = new Bundle();
            args.PutString(KEY_PLAN_HISTORY, JsonConvert.SerializeObject(changePlanList));
            return new StoricoPianiSubscriptionFragment { Arguments = args };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_lista_piani_subscription, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            changePlanList = JsonConvert.DeserializeObject<List<PlanHistory>>(Arguments.GetString(KEY_PLAN_HISTORY));
            titleTv = view.FindViewById<TextView>(Resource.Id.piani_title_tv);
            historyRv = view.FindViewById<RecyclerView>(Resource.Id.piani_rv);
            historyRv.SetLayoutManager(new LinearLayoutManager(Context));
            view.FindViewById<ImageView>(Resource.Id.piani_back_iv).Click += (sender, e) => ((BaseActivity)Activity).BackStackFragment();
            // Made after the list and the views are ready, since its setter calls use them.
            presenter = new StoricoPianiSubscriptionPresenter(this);
            presenter.Bind();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Forwarded on every resume, including returns from pages pushed on top.
            presenter.OnResume();
        }

        public void SetPlanHistory()
        {
            // Each row is label, "Dal " plus the request date (X gives "Dal X"), and an empty
            // third text, the slot TuttiPianiSubscriptionFragment uses for its active-plan label;
            // no tap callback is given.
            historyRv.SetAdapter(new PianiSubscriptionAdapter(changePlanList.Select(p => new[] { p.label, "Dal " + p.changeRequestDate, string.Empty }).ToList(), null));
        }

        public void SetTitlePage(string titlePage)
        {
            titleTv.Text = titlePage;
        }

        public void Loader(bool isShow)
        {
            (Activity as BaseActivity)?.Loader(isShow);
        }
    }
}
