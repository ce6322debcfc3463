/*
 * Shows a full-screen pop-up whose texts come from an AlertPopUp model passed as a JSON string in
 * the launching intent. OnCreate inflates the layout, looks up the views, attaches this activity
 * as their click listener and then fills them from the intent. Taps on the icon, the main button
 * or the footer, and the back key, all end in Close, which finishes the activity with a slide
 * animation.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Models.AlertPopUp;

namespace NewLoyalty.Droid.Application.Commons.Activity
{
    [global::Android.App.ActivityAttribute(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PopUpActivity : BaseActivity, View.IOnClickListener
    {
        /// <summary>
        /// Intent extra name under which callers must put the serialized AlertPopUp.
        /// </summary>
        public const string KEY_POP_UP_MODEL = "KEY_POP_UP_MODEL";

        ImageView icon;
        TextView title, subTitle;
        Button ctaBt;
        TextView footerTv;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The layout must be set before InitUiRefs, or FindViewById returns null and the later
            // steps fail.
            SetContentView(Resource.Layout.activity_pop_up);
            InitUiRefs();
            ConfigUiRefs();
            PopulateView();
        }

        void InitUiRefs()
        {
            icon = FindViewById<ImageView>(Resource.Id.popUp_icon_imageView);
            title = FindViewById<TextView>(Resource.Id.popUp_title_textView);
            subTitle = FindViewById<TextView>(Resource.Id.popUp_subTitle_textView);
            ctaBt = FindViewById<Button>(Resource.Id.popUp_ctaBt_button);
            footerTv = FindViewById<TextView>(Resource.Id.popUp_footer_textView);

            Tools.LayoutIfIsTablet(ctaBt);
        }

        void ConfigUiRefs()
        {
            icon.SetOnClickListener(this);
            Tools.ExpandTouchArea(icon, Helper.Constants.EXPAND_TOUCH_AREA_PX);
            ctaBt.SetOnClickListener(this);
            footerTv.SetOnClickListener(this);
        }

        public void PopulateView()
        {
            // Without the extra the views keep whatever text the layout defines.
            if (Intent.GetStringExtra(KEY_POP_UP_MODEL) != null)
            {
                AlertPopUp alertPopUp = JsonConvert.DeserializeObject<AlertPopUp>(Intent.GetStringExtra(KEY_POP_UP_MODEL));
                // Null-conditional access covers JSON that deserializes to null, leaving every
                // text empty.
                title.Text = alertPopUp?.titleHeader;
                subTitle.Text = alertPopUp?.descrCenter;
                ctaBt.Text = alertPopUp?.buttonName;
                footerTv.Text = alertPopUp?.buttonFooter;
                footerTv.PaintFlags = PaintFlags.UnderlineText;
                // The footer is hidden when its text is null or empty, so no blank underlined link
                // shows.
                footerTv.Visibility = string.IsNullOrEmpty(alertPopUp?.buttonFooter) ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        public void OnClick(View v)
        {
            int id = v.Id;
            if (id == Resource.Id.popUp_ctaBt_button)
            {
                OnButtonClick();
            }
            else if (id == Resource.Id.popUp_footer_textView)
            {
                OnFooterClick();
            }
            else if (id == Resource.Id.popUp_icon_imageView)
            {
                Close();
            }
        }


        /// <summary>
        /// The button and footer handlers currently do the same as the close icon.
        /// </summary>
        public void OnButtonClick()
        {
            Close();
        }

        public void OnFooterClick()
        {
            Close();
        }

        public void Close()
        {
            Finish();
            // Called right after Finish so the slide animation applies to this exit.
            OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.slide_out_down);
        }

        public override void OnBackPressed()
        {
            Close();
        }
    }
}
