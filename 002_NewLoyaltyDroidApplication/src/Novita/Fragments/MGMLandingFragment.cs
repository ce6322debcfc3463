/*
 * Shows a promo's member-get-member landing and passes its three taps to MgmPresenter. The promo
 * travels as JSON in the fragment arguments: CreateInstance writes it and OnCreate reads it back.
 * This means the presenter exists before the view does and outlives a view recreation. Once
 * OnViewReady runs, the presenter fills the header through SetHeader, reveals the rules row
 * through SetRow, and opens the invite or rules pages through OpenDispositiva and OpenRegolamento.
 * OnResume also notifies the presenter each time the screen comes back to the front.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Droid.Application.Utility.Dispositive;
using NewLoyalty.Helper;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Novita;
using NewLoyalty.Novita.Promo;

namespace NewLoyalty.Droid.Application.Novita.Fragments
{
    /// <summary>
    /// Member-get-member landing of the promo: its header, the invite button that opens the MGM
    /// dispositive (where the friend code is made and shared) and the row with the rules; the taps
    /// go to MgmPresenter.
    /// </summary>
    public class MGMLandingFragment : BaseFragment, IMgm, View.IOnClickListener
    {
        /// <summary>
        /// The Bundle key under which CreateInstance stores the promo JSON and OnCreate reads it.
        /// </summary>
        const string KEY_PROMO = "KEY_PROMO";

        MgmPresenter presenter;
        ImageView backIv;
        TextView titleSectionTv, titleTv, descriptionTv, infoTv;
        Button ctaBt, regolamentoBt;

        public static MGMLandingFragment CreateInstance(Promo promo)
        {
            var args = new Bundle();
            // Keeping the promo as JSON in Arguments lets Android restore it along with the
            // fragment. The fragment has to be created through this method, or OnCreate finds no
            // promo string.
            args.PutString(KEY_PROMO, JsonConvert.SerializeObject(promo));
            return new MGMLandingFragment { Arguments = args };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Built in OnCreate rather than OnViewCreated, so a new view after a back navigation
            // reuses the same presenter and promo.
            presenter = new MgmPresenter(this, JsonConvert.DeserializeObject<Promo>(Arguments.GetString(KEY_PROMO)));
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs after OnViewCreated the first time, then again every time the fragment returns
            // to the foreground.
            presenter.OnResume();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_mgm_landing, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            backIv = view.FindViewById<ImageView>(Resource.Id.back_iv);
            titleSectionTv = view.FindViewById<TextView>(Resource.Id.title_tv);
            titleTv = view.FindViewById<TextView>(Resource.Id.sub_title_tv);
            descriptionTv = view.FindViewById<TextView>(Resource.Id.description_tv);
            ctaBt = view.FindViewById<Button>(Resource.Id.cta_bt);
            infoTv = view.FindViewById<TextView>(Resource.Id.info_tv);
            regolamentoBt = view.FindViewById<Button>(Resource.Id.regolamento_bt);
            // This fragment is the single click listener for all three views, and OnClick tells
            // them apart by id.
            backIv.SetOnClickListener(this);
            ctaBt.SetOnClickListener(this);
            regolamentoBt.SetOnClickListener(this);
            // The rules row shows only when the presenter sets it.
            infoTv.Visibility = ViewStates.Gone;
            regolamentoBt.Visibility = ViewStates.Gone;
            Tools.LayoutIfIsTablet(ctaBt);
            // Called last, after the listeners and the initial visibility, so the presenter's
            // SetHeader and SetRow calls find every view set.
            presenter.OnViewReady();
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.back_iv:
                    ((BaseActivity)Activity).BackStackFragment();
                    break;
                case Resource.Id.cta_bt:
                    // The invite button is handled as the PortaAmici row; the presenter answers
                    // with OpenDispositiva.
                    presenter.TapRow(TypeRow.PortaAmici);
                    break;
                case Resource.Id.regolamento_bt:
                    // The rules button is handled as the Download row; the presenter answers with
                    // OpenRegolamento.
                    presenter.TapRow(TypeRow.Download);
                    break;
            }
        }

        public void SetHeader(string title, string SubDesc, string Desc, string button)
        {
            titleSectionTv.Text = title;
            titleTv.Text = SubDesc;
            // Only the description is parsed as HTML; the title, subtitle and button label are
            // plain text.
            descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(Desc);
            ctaBt.Text = button;
        }

        public void SetRow(string labelRow1, string labelRow2)
        {
            infoTv.Text = labelRow1;
            regolamentoBt.Text = labelRow2;
            infoTv.Visibility = ViewStates.Visible;
            // Both views become visible together here, which reverses the Gone state set in
            // OnViewCreated.
            regolamentoBt.Visibility = ViewStates.Visible;
        }

        public void OpenDispositiva(SalesForceContainer container)
        {
            // The SalesForce container prepared by the presenter is passed on unchanged to the
            // shared web-view helper.
            HomeHelperDroid.OpenSalesForceWebView(Activity, container);
        }

        public void OpenRegolamento(string url, string title)
        {
            ((BaseActivity)Activity).OpenWebView(url, title, ColorApp.MAGENTA);
        }

        /// <summary>
        /// The host is cast directly to BaseActivity, which owns the loader, and the call runs on
        /// the caller's thread.
        /// </summary>
        public void Loader(bool isShow)
        {
            ((BaseActivity)Activity).Loader(isShow);
        }
    }
}
