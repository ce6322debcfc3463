/*
 * Builds a reusable footer view from its own layout. It shows a "scopri" row and a "regolamento"
 * row and reports taps on them to a listener. Both constructors inflate the layout into the view,
 * look up the child views, and then attach one shared click handler. PopulateView sets the labels,
 * and OnClick uses the tapped view's id to choose which listener method to call.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Utility;

namespace NewLoyalty.Droid.Application.Loyalty.Home.Ui
{
    public class FooterHomeLoyaltyView : LinearLayout, View.IOnClickListener
    {
        private RelativeLayout scopriRl;
        private TextView scopriTv;
        private LinearLayout regolamentoLl;
        private TextView regolamentoTv;

        /// <summary>
        /// Must be set by the owner. While it is null, taps are ignored.
        /// </summary>
        public IFooterHomeLoyaltyListener Listener { get; set; }

        public FooterHomeLoyaltyView(Context context) : base(context)
        {
            Initialize(context);
        }

        public FooterHomeLoyaltyView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // Inflating with attachToRoot set to true makes the layout's views direct children of
            // this LinearLayout.
            LayoutInflater.From(Context).Inflate(Resource.Layout.footer_view_loyalty, this, true);
            this.SetBackgroundResource(Android.Resource.Color.Transparent);
            // Must run before ConfigUiRefs, because the listeners are attached to the fields it
            // fills.
            InitUiRefs();
            ConfigUiRefs();
        }

        private void InitUiRefs()
        {
            scopriRl = FindViewById<RelativeLayout>(Resource.Id.scopri_rl);
            scopriTv = FindViewById<TextView>(Resource.Id.scopri_tv);
            regolamentoLl = FindViewById<LinearLayout>(Resource.Id.regolamento_ll);
            regolamentoTv = FindViewById<TextView>(Resource.Id.regolamento_tv);
        }

        private void ConfigUiRefs()
        {
            scopriRl.SetOnClickListener(this);
            regolamentoLl.SetOnClickListener(this);
        }

        public void PopulateView(string scopri, string regolamento)
        {
            scopriTv.Text = scopri;
            // An empty or null regolamento hides its whole row, so a tap cannot land on a blank
            // entry.
            regolamentoLl.Visibility = string.IsNullOrEmpty(regolamento) ? ViewStates.Gone : ViewStates.Visible;
            regolamentoTv.TextFormatted = Tools.GetSpannedFromHtml(regolamento);
        }

        public void OnClick(View v)
        {
            // Both rows share this handler, so the case labels must match the ids set in
            // ConfigUiRefs. A tap on any other id is ignored.
            switch (v.Id)
            {
                case Resource.Id.scopri_rl:
                    Listener?.OnScopriComeFunzionaClick();
                    break;
                case Resource.Id.regolamento_ll:
                    Listener?.OnRegolamentoClick();
                    break;
            }
        }

        public interface IFooterHomeLoyaltyListener
        {
            void OnScopriComeFunzionaClick();
            void OnRegolamentoClick();
        }
    }
}
