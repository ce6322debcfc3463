/*
 * Shows a confirmation screen built from a JSON-serialized ThankYouModel passed in the launching
 * intent, then decides where the user goes next. OnCreate binds the views and calls PopulateView,
 * which stores the deserialized model in a field and styles the icon, texts and button from it.
 * Taps on the button or the underlined registration text, and the back key, all go to
 * OnFirstButtonClick. That method switches on the model's close event type and either returns a
 * result to the caller and closes, starts the login screen, or hands off to navigation helpers.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using Newtonsoft.Json;
using static NewLoyalty.Droid.Application.Login.LoginActivity;

namespace NewLoyalty.Droid.Application.Commons.Activity
{
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class ThankYouWhiteActivity : Core.Ui.BaseActivity, View.IOnClickListener, Utility.TextViewLinkHandler.IOnLinkListener
    {
        /// <summary>
        /// Intent extra key whose value is the ThankYouModel as a JSON string; PopulateView
        /// deserializes it.
        /// </summary>
        private const string KEY_THANK_YOU_MODEL = "KEY_THANK_YOU_MODEL";
        /// <summary>
        /// Result extra set to true when a logged-in registration page closes through
        /// CHANGE_CREDENTIAL.
        /// </summary>
        public const string KEY_LOGOUT = "KEY_LOGOUT";

        /// <summary>
        /// Extra keys written into the RECOVERY_ACCESS_DATA result intent, carrying the model's two
        /// underline-click flags back to the caller.
        /// </summary>
        private static string KEY_THANK_YOU_UNDERLINE_CLICKED = "KEY_THANK_YOU_UNDERLINE_CLICKED";
        private static string KEY_THANK_YOU_SUB_UNDERLINE_CLICKED = "KEY_THANK_YOU_SUBUNDERLINE_CLICKED";

        private ImageView icon;
        private TextView title, subTitle;
        private Button firstButton;
        private TextView registrationTv;

        /// <summary>
        /// Assigned in PopulateView from the intent extra; the recovery check there and every
        /// branch of OnFirstButtonClick read it.
        /// </summary>
        private ThankYouModel model;

        /// <summary>
        /// The layout must be set before InitUiRefs, because FindViewById searches the current
        /// content view. ConfigUiRefs needs firstButton already looked up.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_thank_you_gold);
            InitUiRefs();
            ConfigUiRefs();

            PopulateView();
        }

        protected override void OnResume()
        {
            base.OnResume();
            CheckFabPreLogin(GetType().FullName);
        }

        protected override bool SecureActivity => false;

        private void InitUiRefs()
        {
            icon = FindViewById<ImageView>(Resource.Id.thank_you_gold_icon);
            title = FindViewById<TextView>(Resource.Id.thank_you_gold_title);
            subTitle = FindViewById<TextView>(Resource.Id.thank_you_gold_sub_title);
            firstButton = FindViewById<Button>(Resource.Id.thank_you_gold_first_btn);
            registrationTv = FindViewById<TextView>(Resource.Id.thank_you_gold_registation);

            Utility.Tools.LayoutIfIsTablet(firstButton);
        }

        private void ConfigUiRefs()
        {
            firstButton.SetOnClickListener(this);
        }

        public void PopulateView()
        {
            if (Intent.GetStringExtra(KEY_THANK_YOU_MODEL) != null)
            {
                model = JsonConvert.DeserializeObject<ThankYouModel>(Intent.GetStringExtra(KEY_THANK_YOU_MODEL));

                // Hidden by default; only the REGISTRAZIONE case below makes it visible again.
                registrationTv.Visibility = ViewStates.Gone;

                // Title and subtitle are parsed as HTML into spanned text, so markup inside the
                // model strings renders as formatting.
                title.TextFormatted = Utility.Tools.GetSpannedFromHtml(model?.Title);
                subTitle.TextFormatted = Utility.Tools.GetSpannedFromHtml(model?.SubTitle);
                firstButton.Text = model?.FirstButton;

                // icon
                if (model?.typeThankYouPage == TypeThankYouPage.Registration)
                {
                    icon.SetImageResource(Resource.Drawable.tag_icon);

                }
                else
                {
                    icon.SetImageResource(Resource.Drawable.success_icon);

                }

                // Runs after the icon choice above, so for GoToSnodo the logo replaces the tag or
                // success icon. The subtitle gets a text size of 15 sp, a link movement method
                // with no listener, and 90 extra pixels of bottom padding.
                if (model.CloseTypeEvent == CloseEventType.GoToSnodo)
                {
                    icon.SetImageResource(Resource.Drawable.logo_snodo);
                    subTitle.TextSize = 15;

                    var textViewLinkHandler = new Utility.TextViewLinkHandler();
                    subTitle.MovementMethod = textViewLinkHandler;
                    subTitle.SetPadding(subTitle.PaddingLeft, subTitle.PaddingTop, subTitle.PaddingRight, subTitle.PaddingBottom +90);
                }

                firstButton.SetOnClickListener(this);

                // For REGISTRAZIONE the button is hidden and the underlined text view takes its
                // label, so the user taps text instead of a button. Both controls lead to
                // OnFirstButtonClick.
                if(model.CloseTypeEvent == CloseEventType.REGISTRAZIONE)
                {
                    firstButton.Visibility = ViewStates.Gone;
                    registrationTv.Visibility = ViewStates.Visible;
                    // Assigning PaintFlags replaces all existing paint flags with the underline
                    // flag alone.
                    registrationTv.PaintFlags = PaintFlags.UnderlineText;
                    registrationTv.SetOnClickListener(this);
                    registrationTv.Text = model.FirstButton;

                }
            }

            // For TypeTwo recovery the texts are left-aligned. The link handler is given this
            // activity as its listener, so link taps in the subtitle reach OnLinkClick. The bottom
            // padding grows by 80 pixels.
            if (model.typTypeRecovery == TypeTYPRecovery.TypeTwo)
            {
                title.Gravity = GravityFlags.Left;
                subTitle.Gravity = GravityFlags.Left;

                var textViewLinkHandler = new Utility.TextViewLinkHandler();
                textViewLinkHandler.SetLinkListener(this);
                subTitle.MovementMethod = textViewLinkHandler;

                subTitle.SetPadding(subTitle.PaddingLeft, subTitle.PaddingTop, subTitle.PaddingRight, subTitle.PaddingBottom + 80);
            }
        }

        /// <summary>
        /// Both the button and the registration text run the same handler; clicks from any other
        /// view id are ignored.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.thank_you_gold_first_btn:
                    OnFirstButtonClick();
                    break;
                
                case Resource.Id.thank_you_gold_registation:
                    OnFirstButtonClick();

                    break;
            }
        }

        public void OnFirstButtonClick()
        {
            // Branches fall into two kinds. Result cases build an intent naming a target activity,
            // pass it to SetResult with Ok, and call Close, leaving the caller to act on it. Login
            // cases start LoginActivity with ClearTop and do not finish this screen themselves. A
            // close type with no case does nothing.
            switch (model.CloseTypeEvent)
            {
                case CloseEventType.COMPLETE_PROFILE:
                    var intent = new Intent(this, typeof(Home.HomeActivity));
                    SetResult(Result.Ok, intent);
                    Close();
                    break;

                case CloseEventType.GoToSnodo:
                    Utility.NavigationManager.GoToSnodo();
                    break;

                case CloseEventType.GoToSalesForce:
                    var intentSalesforce = new Intent(this, typeof(Dispositive.SalesForceActivity));
                    SetResult(Result.Ok, intentSalesforce);
                    Close();
                    break;

                case CloseEventType.GoToSalesforceAndContinuousQualification:
                    var intentSiaContinuousQualification = new Intent(this, typeof(Sia.SiaActivity));
                    SetResult(Result.Ok, intentSiaContinuousQualification);
                    Close();
                    break;

                case CloseEventType.GoToProfile:
                    // GoToProfile returns an intent naming SalesForceActivity, the same target as
                    // GoToSalesForce.
                    var intentProfileBankTransfer = new Intent(this, typeof(Dispositive.SalesForceActivity));
                    SetResult(Result.Ok, intentProfileBankTransfer);
                    Close();
                    break;

                case CloseEventType.RECOVERY_ACCESS_DATA:
                    var intentLogout = new Intent(this, typeof(Login.LoginActivity));
                    // Forwards both underline-click flags from the model so the receiving code can
                    // read which links were tapped.
                    intentLogout.PutExtra(KEY_THANK_YOU_UNDERLINE_CLICKED, model.IsUnderlineClicked);
                    intentLogout.PutExtra(KEY_THANK_YOU_SUB_UNDERLINE_CLICKED, model.IsSubUnderlineClicked);
                    SetResult(Result.Ok, intentLogout);

                    Close();
                    break;

                case CloseEventType.REGISTRAZIONE:
                case CloseEventType.COMPLETE_PROFILE_LOGIN:
                    var intentLogin = new Intent(this, typeof(Login.LoginActivity));
                    // With ClearTop, if LoginActivity is already in the task, the activities above
                    // it are finished and it is brought to the front.
                    intentLogin.AddFlags(ActivityFlags.ClearTop);
                    StartActivity(intentLogin);

                    OverridePendingTransitionWithSlide();
                    break;

                case CloseEventType.RETTIFICA_NUMERO:
                    var intentHome = new Intent(this, typeof(Home.HomeActivity));
                    SetResult(Result.Ok, intentHome);

                    Close();
                    break;

                case CloseEventType.RedirectedNewPontsQRGoesToLogin:
                case CloseEventType.ActivateAccountGoesToLogin:
                    var RedirectedNewPontsQRGoesToLogin = new Intent(this, typeof(Login.LoginActivity));
                    RedirectedNewPontsQRGoesToLogin.AddFlags(ActivityFlags.ClearTop);
                    StartActivity(RedirectedNewPontsQRGoesToLogin);

                    OverridePendingTransitionWithSlide();
                    break;
                case CloseEventType.COMPLETE_PROFILE_PROSPECT:
                case CloseEventType.RETTIFICA_NUMERO_PROSPECT:
                    Utility.NavigationManager.GoToHomeProspect(true);
                    break;

                case CloseEventType.COMPLETE_PROFILE_MERGE:
                case CloseEventType.RETTIFICA_NUMERO_MERGE:
                    // The merge URL comes from UrlKeys, which is brought in through the static
                    // import of LoginActivity.
                    GoToMergeUID(UrlKeys.GetUrlMerge);
                    break;

                case CloseEventType.AccountDeletedGoesToLogin:
                    var AccountDeletedGoesToLogin = new Intent(this, typeof(Login.LoginActivity));
                    AccountDeletedGoesToLogin.AddFlags(ActivityFlags.ClearTop);
                    StartActivity(AccountDeletedGoesToLogin);

                    OverridePendingTransitionWithSlide();
                    break;

                case CloseEventType.CHANGE_CREDENTIAL:
                    // If the user is logged in, the screen closes. The KEY_LOGOUT result is set
                    // only on a Registration page; otherwise no result is set and the caller
                    // receives the default canceled result. If the user is not logged in, the
                    // login screen is opened instead.
                    if (SessionManager.Instance.IsUserLoggedIn())
                    {

                        var data = new Intent();
                        data.PutExtra(KEY_LOGOUT, true);
                        if (model.typeThankYouPage == TypeThankYouPage.Registration)
                        {
                            SetResult(Result.Ok, data);
                        }
                        Close();
                    }
                    else
                    {
                        var intentProf = new Intent(this, typeof(Login.LoginActivity));
                        intentProf.AddFlags(ActivityFlags.ClearTop);
                        StartActivity(intentProf);

                        OverridePendingTransitionWithSlide();
                    }

                    break;

            }
        }

        /// <summary>
        /// Receives link taps from the handler attached for TypeTwo recovery; the body takes no
        /// action on the URL.
        /// </summary>
        public void OnLinkClick(string url)
        {
        }

        /// <summary>
        /// Finishes the activity and overrides its exit transition: the screen underneath stays
        /// still while this one slides down.
        /// </summary>
        public void Close()
        {
            Finish();
            OverridePendingTransition(Resource.Animation.stay_in_place, Resource.Animation.slide_to_bottom);

        }

        /// <summary>
        /// The base back behaviour is not called, so back follows the same model-driven route as
        /// the first button.
        /// </summary>
        public override void OnBackPressed()
        {
            OnFirstButtonClick();
        }
    }
}
