/*
 * Shows the usernames found by the tax-code search and lets the customer log in or start changing
 * one contact. OnCreate binds the views, fills the fixed texts from the presenter and wires taps
 * to it. The presenter then calls back the setters to fill the list, subtitle and footer and to
 * enable login. The search token, read from the session, goes both to the presenter's change
 * requests and, as KEY_TOKEN, to the code page that follows.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Login;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Managers;
using NewLoyalty.Registration.UniqueId;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// The usernames found by tax code (PageUsernamePresenter reads them from the session, where
    /// RecuperoUsernamePresenter put them): log in with them, or change the e-mail or the mobile
    /// number, each after a code sent to the other contact.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PageUsernameActivity : RecoveryFlowActivity, IUniquePageEmail
    {
        private PageUsernamePresenter presenter;

        private TextView subTitleTv, listTitleTv, notMigratedTv, modifyEmailTv, modifyNumberTv;
        private LinearLayout listLl;
        private View footer;
        private Button loginBt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_page_username);
            subTitleTv = FindViewById<TextView>(Resource.Id.page_username_subtitle_tv);
            listTitleTv = FindViewById<TextView>(Resource.Id.page_username_list_title_tv);
            listLl = FindViewById<LinearLayout>(Resource.Id.page_username_list);
            notMigratedTv = FindViewById<TextView>(Resource.Id.page_username_not_migrated_tv);
            loginBt = FindViewById<Button>(Resource.Id.page_username_login_btn);
            footer = FindViewById(Resource.Id.page_username_footer);
            modifyEmailTv = FindViewById<TextView>(Resource.Id.page_username_modify_email_tv);
            modifyNumberTv = FindViewById<TextView>(Resource.Id.page_username_modify_number_tv);

            // The presenter is created after every view is found, because OnViewReady at the end
            // calls the setters below, which write to those fields.
            presenter = new PageUsernamePresenter(this);
            FindViewById<TextView>(Resource.Id.page_username_title_tv).Text = presenter.titlePage;
            loginBt.Text = presenter.titleButton;
            modifyEmailTv.Text = presenter.modifyUsernameUnderlinedLabel;
            modifyEmailTv.PaintFlags = PaintFlags.UnderlineText;
            modifyNumberTv.Text = presenter.modifyNumberUnderlinedLabel;
            modifyNumberTv.PaintFlags = PaintFlags.UnderlineText;

            FindViewById<ImageView>(Resource.Id.page_username_back_iv).Click += (sender, e) => presenter.TapBack();
            loginBt.Click += (sender, e) => presenter.TapLogin();
            // The token of the tax-code search opens the code requests of the changes.
            modifyEmailTv.Click += (sender, e) => presenter.TapModifyEmail(SearchToken).ContinueWith(arg => { });
            modifyNumberTv.Click += (sender, e) => presenter.TapModifyNumber(SearchToken).ContinueWith(arg => { });
            Tools.LayoutIfIsTablet(loginBt);
            presenter.OnViewReady();
        }

        /// <summary>
        /// Null when the session holds no username-list response, since the ?. yields null before
        /// token is read.
        /// </summary>
        private string SearchToken => SessionManager.Instance.RegisterRequest.Content.responseUsernameList?.token;

        /// <summary>
        /// Back goes to the presenter, which answers with GoToBack.
        /// </summary>
        public override void OnBackPressed() => presenter.TapBack();

        public void EnableButtonLogin(bool enabled) => loginBt.Enabled = enabled;

        /// <summary>
        /// One row per username: its kind and its (masked) value.
        /// </summary>
        public void SetFormEmail(UIResponseUsernameList list)
        {
            // Clearing first keeps rows from doubling when the list is set again.
            listLl.RemoveAllViews();
            foreach (var account in list.accounts)
            {
                // Inflated against the list for its layout parameters but not attached, so AddView
                // adds it exactly once.
                var row = LayoutInflater.From(this).Inflate(Resource.Layout.row_profilo_unico, listLl, false);
                row.FindViewById<TextView>(Resource.Id.titleTv).Text = account.title;
                row.FindViewById<TextView>(Resource.Id.descrTv).Text = account.value;
                listLl.AddView(row);
            }
        }

        public void ShowFooterEditIUsername(bool enabled) => footer.Visibility = enabled ? ViewStates.Visible : ViewStates.Gone;

        /// <summary>
        /// EndFlow returns the login intent as the result when this page was opened for one;
        /// otherwise it starts the login itself.
        /// </summary>
        public void GoToLogin() => EndFlow(new Intent(this, typeof(LoginActivity)));

        /// <summary>
        /// Calls the base directly, so the presenter is not asked again, and the closing slide
        /// still runs.
        /// </summary>
        public void GoToBack() => base.OnBackPressed();

        public void OtpPageModifyEmail() => Next(typeof(OtpUsernameRecoveryActivity), intent => intent.PutExtra(KEY_TOKEN, SearchToken));

        /// <summary>
        /// Opens the e-mail code page first: a number change is confirmed through the other
        /// contact.
        /// </summary>
        public void OtpPageModifyNumber() => Next(typeof(RecUsernameOtpModifyNumberThroughEmailActivity), intent => intent.PutExtra(KEY_TOKEN, SearchToken));

        public void SetSubTitle(string subTitle) => subTitleTv.TextFormatted = Tools.GetSpannedFromHtml(subTitle);

        public void SetListUsernameTitle(string listUsernameTitle) => listTitleTv.Text = listUsernameTitle;

        public void SetDescriptionNotMigratedUser(string description)
        {
            notMigratedTv.TextFormatted = Tools.GetSpannedFromHtml(description);
            // Nothing here hides it again once shown.
            notMigratedTv.Visibility = ViewStates.Visible;
        }
    }
}
