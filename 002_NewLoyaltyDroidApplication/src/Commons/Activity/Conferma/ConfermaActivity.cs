/*
 * Deserialises a ConfermaModel from the intent and fills the title and subtitle as HTML. The
 * button labels and the visibility of both buttons and the close icon come from the model's flags.
 * Every click and the back press go through Close, which builds the result intent, finishes and
 * slides the page down. Only the two buttons put an extra in the result, and each extra holds an
 * action constant taken from ProfiloUnicoFragment or SupportoFragment.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Home.Fragments;
using NewLoyalty.Droid.Application.Supporto.Fragments;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Models.Alert;

namespace NewLoyalty.Droid.Application.Commons.Activity.Conferma
{
    /// <summary>
    /// Generic confirmation page drawn from the ConfermaModel the caller passes. The first button
    /// answers Ok with KEY_FIRST_BUTTON, the second Canceled with KEY_SECOND_BUTTON; the close icon
    /// and back answer Canceled. Whether the caller closes on the answer is its own CloseOnResult.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ConfermaActivity : BaseActivity, View.IOnClickListener
    {
        protected override bool SecureActivity => false;

        public const string KEY_CONFERMA_MODEL = "KEY_CONFERMA_MODEL";
        public const string KEY_FIRST_BUTTON = "KEY_FIRST_BUTTON";
        public const string KEY_SECOND_BUTTON = "KEY_SECOND_BUTTON";

        ImageView closeIv;
        TextView titleTv, subTitleTv;
        Button firstBt, secondBt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_conferma);
            closeIv = FindViewById<ImageView>(Resource.Id.conferma_close_iv);
            titleTv = FindViewById<TextView>(Resource.Id.conferma_title_tv);
            subTitleTv = FindViewById<TextView>(Resource.Id.conferma_subtitle_tv);
            firstBt = FindViewById<Button>(Resource.Id.conferma_first_btn);
            secondBt = FindViewById<Button>(Resource.Id.conferma_second_btn);
            closeIv.SetOnClickListener(this);
            firstBt.SetOnClickListener(this);
            secondBt.SetOnClickListener(this);
            // A missing extra becomes the JSON literal null, which deserialises to null and falls
            // back to an empty model, so PopulateView never gets null.
            PopulateView(JsonConvert.DeserializeObject<ConfermaModel>(Intent.GetStringExtra(KEY_CONFERMA_MODEL) ?? "null") ?? new ConfermaModel());
        }

        void PopulateView(ConfermaModel model)
        {
            titleTv.TextFormatted = Tools.GetSpannedFromHtml(model.Title);
            subTitleTv.TextFormatted = Tools.GetSpannedFromHtml(model.SubTitle);
            firstBt.Text = model.FirstButton;
            secondBt.Text = model.SecondButton;
            // With the empty fallback model every Hidden flag is false. The first button and the
            // close icon therefore show, with null texts.
            firstBt.Visibility = model.HiddenFirstButton ? ViewStates.Gone : ViewStates.Visible;
            // The second button needs both ShowCancelButton and a non-empty label. For example,
            // ShowCancelButton true with SecondButton "" still hides it.
            secondBt.Visibility = model.ShowCancelButton && !string.IsNullOrEmpty(model.SecondButton) ? ViewStates.Visible : ViewStates.Gone;
            closeIv.Visibility = model.HiddenCloseButton ? ViewStates.Gone : ViewStates.Visible;
        }

        public void OnClick(View v)
        {
            // Any view other than the two buttons, which here is the close icon, falls to the
            // Canceled branch with no extra.
            if (v.Id == Resource.Id.conferma_first_btn)
                Close(Result.Ok, KEY_FIRST_BUTTON, ProfiloUnicoFragment.ACTION_FIRST_BUTTON);
            else if (v.Id == Resource.Id.conferma_second_btn)
                Close(Result.Canceled, KEY_SECOND_BUTTON, SupportoFragment.GO_TO_SCRIVICI);
            else
                Close(Result.Canceled, null, null);
        }

        public override void OnBackPressed()
        {
            Close(Result.Canceled, null, null);
        }

        void Close(Result result, string key, string action)
        {
            var data = new Intent();
            // Without a key no extra is added. The caller can only tell a close or back press from
            // the second button by the missing KEY_SECOND_BUTTON, since both return Canceled.
            if (key != null)
                data.PutExtra(key, action);
            SetResult(result, data);
            Finish();
            // The transition is set after Finish so the page slides down instead of using the
            // default exit animation.
            OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.slide_out_down);
        }
    }
}
