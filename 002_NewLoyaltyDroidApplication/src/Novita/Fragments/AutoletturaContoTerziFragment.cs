/*
 * Screen that lists AutoReading entries in a vertical RecyclerView and has a button to add a new
 * user. The presenter is created in OnViewCreated, but OnViewReady is called from OnResume, so the
 * data loads again every time the fragment comes back to the foreground. For example, after
 * GoToInserisciUtente pushes AggiungiUtenzaFragment and the user goes back, the list reloads. Row
 * taps travel from the adapter through OnItemClick to presenter.TapRow. The button goes to
 * presenter.TapInserisciNumero. Navigation and loader callbacks forward to the host BaseActivity
 * or HomeHelperDroid.
 */
using System.Collections.Generic;

using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

using static NewLoyalty.Dispositive.Autolettura.AutoletturaContoTerzi;
using static NewLoyalty.Dispositive.Autolettura.RetrieveListResponse;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Novita.Adapters;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Droid.Application.Utility.Dispositive;
using NewLoyalty.Home.Enums;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Utils;

namespace NewLoyalty.Droid.Application.Novita.Fragments
{
    public class AutoletturaContoTerziFragment : BaseFragment, IAutoletturaContoTerzi, AutoletturaContoTerziListAdapter.AutoletturaContoTerziListListener, View.IOnClickListener
    {
        PresenterAutoletturaContoTerzi presenter;
        ImageView backIv;
        TextView titleTv;
        TextView subTitleTv;
        RecyclerView autoletturaRv;
        AutoletturaContoTerziListAdapter adapter;
        Button ctaBt;

        public static AutoletturaContoTerziFragment CreateInstance()
        {
            var args = new Bundle();
            return new AutoletturaContoTerziFragment { Arguments = args };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_autolettura_contoterzi, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // OnViewCreated runs before OnResume, so the presenter exists by the time OnResume
            // calls OnViewReady.
            presenter = new PresenterAutoletturaContoTerzi(this);

            backIv = view.FindViewById<ImageView>(Resource.Id.back_iv);
            backIv.SetOnClickListener(this);

            titleTv = view.FindViewById<TextView>(Resource.Id.title_tv);
            titleTv.Text = presenter.GetTitle;
            subTitleTv = view.FindViewById<TextView>(Resource.Id.sub_title_tv);
            subTitleTv.Text = presenter.GetDesc;

            // The RecyclerView gets no layout manager or adapter here; both are set only when
            // SetList is called.
            autoletturaRv = view.FindViewById<RecyclerView>(Resource.Id.autolettura_contoterzi_rv);

            ctaBt = view.FindViewById<Button>(Resource.Id.cta_bt);
            ctaBt.Text = presenter.GetNameButton;
            ctaBt.SetOnClickListener(this);

            Tools.LayoutIfIsTablet(ctaBt);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Placed in OnResume rather than OnViewCreated so the list reloads on every return to
            // this screen, not just on first display.
            presenter.OnViewReady();
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.back_iv:
                    ((BaseActivity)this.Activity).BackStackFragment();
                    break;
                case Resource.Id.cta_bt:
                    presenter.TapInserisciNumero();
                    break;
            }
        }

        /// <summary>
        /// Each call builds a new adapter and a new layout manager and replaces the previous ones.
        /// No existing adapter is updated. This fragment is the adapter's listener, so row taps
        /// arrive in OnItemClick.
        /// </summary>
        public void SetList(List<AutoReading> list)
        {
            adapter = new AutoletturaContoTerziListAdapter(list, this);
            var layout = new LinearLayoutManager(this.Context, LinearLayoutManager.Vertical, false);
            autoletturaRv.SetLayoutManager(layout);
            autoletturaRv.SetAdapter(adapter);
        }

        public void SetPlaceholderView(string text)
        {

        }

        /// <summary>
        /// Pushes onto the NOVITA tab's stack. Coming back later triggers OnResume, which reloads
        /// this list.
        /// </summary>
        public void GoToInserisciUtente()
        {
            ((BaseActivity)this.Activity).PushFragmentInTab(AggiungiUtenzaFragment.CreateInstance(), Tabs.NOVITA);
        }

        public void GoToDispoAutoletturaContoTerzi(SalesForceContainer container)
        {
            HomeHelperDroid.OpenSalesForceWebView(this.Activity, container);
        }

        public void Loader(bool isShow)
        {
            ((BaseActivity)this.Activity).Loader(isShow);
        }

        /// <summary>
        /// Called by the list adapter for a tapped row; the presenter decides what happens next.
        /// </summary>
        public void OnItemClick(AutoReading item)
        {
            presenter.TapRow(item);
        }
    }
}
