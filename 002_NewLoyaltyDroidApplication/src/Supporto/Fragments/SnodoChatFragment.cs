/*
 * CreateInstance packs the title, subtitle and operation type into the fragment's arguments, and
 * OnCreate builds the presenter from them, passing the fragment itself as the ISnodoChat view.
 * OnViewCreated finds the views and only then calls presenter.Init, whose Set* callbacks fill
 * them. A tap on the button goes to presenter.CtaTapped. The navigation methods GoToScrivici,
 * OpenUrlInterno and GoToChiamaci are the view side of ISnodoChat, open to the presenter that
 * holds this fragment.
 */
using Android.Content;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using NewLoyalty.Chat.Interface;
using NewLoyalty.Chat.Presenter;
using NewLoyalty.Supporto.Model;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Helper;
using NewLoyalty.WebViewFE;

namespace NewLoyalty.Droid.Application.Supporto.Fragments
{
    /// <summary>
    /// Live chat entry page: the availability message of the support line and one call to action, which
    /// opens the chat page (in hours) or the support request form (out of hours).
    /// </summary>
    public class SnodoChatFragment : BaseFragment, ISnodoChat, View.IOnClickListener
    {
        /// <summary>
        /// Arguments, not fields, carry these values, since Android restores a fragment's arguments
        /// when it recreates the fragment.
        /// </summary>
        const string KEY_TITLE = "KEY_TITLE";
        const string KEY_SUBTITLE = "KEY_SUBTITLE";
        const string KEY_CHAT_OPERATION = "KEY_CHAT_OPERATION";

        private ImageView backIv;
        private TextView titleTv, subTitleTv, descriptionTv;
        private Button ctaBtn;
        private SnodoChatPresenter presenter;

        public static SnodoChatFragment CreateInstance(string title, string subTitle, ChatOperationType chatOperationType)
        {
            var args = new Bundle();
            args.PutString(KEY_TITLE, title);
            args.PutString(KEY_SUBTITLE, subTitle);
            // A Bundle has no enum type, so the enum goes in as its int and is cast back in
            // OnCreate.
            args.PutInt(KEY_CHAT_OPERATION, (int)chatOperationType);
            return new SnodoChatFragment { Arguments = args };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The line's message title is the page's subtitle and its body the description.
            presenter = new SnodoChatPresenter(Arguments.GetString(KEY_TITLE), Arguments.GetString(KEY_SUBTITLE),
                (ChatOperationType)Arguments.GetInt(KEY_CHAT_OPERATION), this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_snodo_chat, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            backIv = view.FindViewById<ImageView>(Resource.Id.backIv);
            titleTv = view.FindViewById<TextView>(Resource.Id.titleTv);
            subTitleTv = view.FindViewById<TextView>(Resource.Id.subTitleTv);
            descriptionTv = view.FindViewById<TextView>(Resource.Id.descriptionTv);
            ctaBtn = view.FindViewById<Button>(Resource.Id.ctaBtn);
            // Without LinkMovementMethod, the links in the HTML description would show but would
            // not react to taps.
            descriptionTv.MovementMethod = LinkMovementMethod.Instance;
            backIv.SetOnClickListener(this);
            ctaBtn.SetOnClickListener(this);
            // Init comes last because the Set* callbacks write straight into the view fields found
            // above; calling it earlier would find them null.
            presenter.Init();
        }

        public void OnClick(View v)
        {
            // One listener serves both views, so the tap is told apart by view id.
            if (v.Id == Resource.Id.backIv)
            {
                ((BaseActivity)Activity).BackStackFragment();
            }
            else if (v.Id == Resource.Id.ctaBtn)
            {
                presenter.CtaTapped();
            }
        }

        public void SetTitle(string title)
        {
            titleTv.Text = title;
        }

        public void SetSubTitle(string subTitle)
        {
            subTitleTv.Text = subTitle;
        }

        public void SetDescription(string descritpion)
        {
            descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(descritpion);
        }

        public void SetCtaLabel(string ctaLabel)
        {
            ctaBtn.Text = ctaLabel;
        }

        /// <summary>
        /// The form's address comes after the encryption call, off the UI thread; an m.me address opens in
        /// the messenger app.
        /// </summary>
        public void GoToScrivici(string url, string title, bool contains)
        {
            // If the fragment was detached while the address was being prepared, Activity is null
            // and nothing opens.
            Activity?.RunOnUiThread(() =>
            {
                if (contains)
                {
                    // ActionView lets the system choose the app that handles the address.
                    StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
                }
                else
                {
                    ((BaseActivity)Activity).OpenWebView(url, title, ColorApp.MAGENTA);
                }
            });
        }

        public void OpenUrlInterno(string url, string title, string color, ConfigWebView config)
        {
            ((BaseActivity)Activity).OpenFEWebView(url, title, color, config);
        }

        public void GoToChiamaci(bool v)
        {
            // ReorderToFront brings an existing VoipCallActivity in the task forward instead of
            // stacking a second one, so the screen of an ongoing call is reused.
            var intent = new Intent(Activity, typeof(VoipCallActivity));
            intent.AddFlags(ActivityFlags.ReorderToFront);
            // With v false, the call screen reads VOIP_NOT_ENABLED and loads the "can't log in"
            // form instead of the call page. Without the extra, the flag defaults to false there.
            if (!v)
                intent.PutExtra(Constants.VOIP_NOT_ENABLED, true);
            StartActivity(intent);
            ((BaseActivity)Activity).OverridePendingTransitionWithSlide();
        }
    }
}
