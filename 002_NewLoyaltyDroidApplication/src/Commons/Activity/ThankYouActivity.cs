/*
 * Shows a result page described by a ThankYouModel that arrives as JSON in the starting intent,
 * and routes every tap, subtitle link and back press by the model's CloseTypeEvent. OnCreate
 * inflates the layout, binds the views and calls PopulateView, which fills texts, icon, footers
 * and the optional second button and installs the listeners. OnClick dispatches by view id to
 * three button handlers. The first handler either hands a result intent back to the caller,
 * navigates elsewhere, or just closes. Close finishes with a fade. A "recupera" subtitle link
 * opens a credential choice page, whose answer comes back through OnActivityResult.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Interop;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Dispositive;
using NewLoyalty.Droid.Application.Login;
using NewLoyalty.Droid.Application.Sia;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using Newtonsoft.Json;
using Plugin.StoreReview;
using CloseEventType = NewLoyalty.Models.Alert.CloseEventType;
using TypeThankYouPage = NewLoyalty.Models.Alert.TypeThankYouPage;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils;

namespace NewLoyalty.Droid.Application.Commons.Activity
{
    [Activity(Theme = "@style/AppTheme")]
    public class ThankYouActivity : BaseActivity, View.IOnClickListener, TextViewLinkHandler.IOnLinkListener
    {
        /// <summary>
        /// Extra keys. The ones below are written into result intents; only KEY_THANK_YOU_MODEL is
        /// read from the incoming intent.
        /// </summary>
        private static string _KEY_THANK_YOU_MODEL = "KEY_THANK_YOU_MODEL";
        private static string _KEY_THANK_YOU_UNDERLINE_CLICKED = "KEY_THANK_YOU_UNDERLINE_CLICKED";
        private static string _KEY_THANK_YOU_SUB_UNDERLINE_CLICKED = "KEY_THANK_YOU_SUBUNDERLINE_CLICKED";
        private static string _CTA_VALUE_KEY = "CTA_VALUE_KEY";
        private static string _KEY_LOGOUT = "KEY_LOGOUT";
        private static string _ACTION_LOGOUT = "ACTION_LOGOUT";
        
        /// <summary>
        /// Read-only public access, so other classes can build the starting intent and read the
        /// result extras with the same strings.
        /// </summary>
        public static string KEY_THANK_YOU_MODEL => _KEY_THANK_YOU_MODEL;
        public static string KEY_THANK_YOU_UNDERLINE_CLICKED => _KEY_THANK_YOU_UNDERLINE_CLICKED;
        public static string KEY_THANK_YOU_SUB_UNDERLINE_CLICKED => _KEY_THANK_YOU_SUB_UNDERLINE_CLICKED;
        public static string CTA_VALUE_KEY => _CTA_VALUE_KEY;
        public static string KEY_LOGOUT => _KEY_LOGOUT;
        public static string ACTION_LOGOUT => _ACTION_LOGOUT;
        
        private ImageView icon;
        private TextView title;
        private TextView subTitle;
        private Button firstButton;
        private Button secondButton;
        private TextView footer;
        private TextView footer2;
        /// <summary>
        /// Set only in PopulateView from the intent JSON and null until then. The click, back and
        /// close handlers read it directly.
        /// </summary>
        private ThankYouModel model;
        private TextView footerRecoveryUsername;
        protected override bool SecureActivity => false;
        /// <summary>
        /// Holds the last model passed to ShowConfirmPage. Nothing shown reads it back.
        /// </summary>
        private ConfermaModel ConfermaModel;
        /// <summary>
        /// Stays false for footer taps and back presses, which route through OnFirstButtonClick as
        /// well.
        /// </summary>
        private bool isFirstButtonClicked;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Xamarin.Essentials needs this Init before its APIs are used, and the permission
            // override below forwards results to it.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.ThankYouLayout);
            // The order matters: the layout must be set before the views are looked up, and both
            // later calls use the fields bound here.
            InitUiRefs();
            ConfigUiRefs();
            PopulateView();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

        }

        private void InitUiRefs()
        {
            icon = FindViewById<ImageView>(Resource.Id.themedIcon);
            title = FindViewById<TextView>(Resource.Id.title);
            subTitle = FindViewById<TextView>(Resource.Id.subTitle);
            firstButton = FindViewById<Button>(Resource.Id.firstButton);
            secondButton = FindViewById<Button>(Resource.Id.secondButton);
            footer = FindViewById<TextView>(Resource.Id.footer);
            footer2 = FindViewById<TextView>(Resource.Id.footer2);
            footerRecoveryUsername = FindViewById<TextView>(Resource.Id.footerRecoveryUsername);
            Tools.LayoutIfIsTablet(firstButton);
        }

        private void ConfigUiRefs()
        {
            // Before PopulateView, this is the only listener set. The footers and second button
            // get listeners only when a model is present.
            firstButton.SetOnClickListener(this);
        }

        public void PopulateView()
        {
            // With no model extra, nothing is filled: the views keep their layout defaults and
            // model stays null.
            if (Intent.GetStringExtra(KEY_THANK_YOU_MODEL) != null)
            {
                model =
                    JsonConvert.DeserializeObject<ThankYouModel>(Intent.GetStringExtra(KEY_THANK_YOU_MODEL));
                // Title and subtitle are parsed as HTML, so they can carry the markup and links
                // that the link handlers below react to.
                title.TextFormatted = Tools.GetSpannedFromHtml(model?.Title);
                subTitle.TextFormatted = Tools.GetSpannedFromHtml(model?.SubTitle);
                firstButton.Text = model?.FirstButton;
                
                // KO_PAGE selects punto_domanda_pink. Every other page type, and a null model,
                // gets notification_success.
                if(model?.typeThankYouPage == TypeThankYouPage.KO_PAGE)
                    this.icon.SetImageResource(Resource.Drawable.punto_domanda_pink);
                else
                    this.icon.SetImageResource(Resource.Drawable.notification_success);
                
                //footerRecoverUsername
                footerRecoveryUsername.Visibility = string.IsNullOrEmpty(model?.topUnderlineFooter) ? ViewStates.Gone : ViewStates.Visible;
                // Each footer is hidden when its text is null or empty, and is underlined so it
                // reads as a link.
                footerRecoveryUsername.Text = model?.topUnderlineFooter;
                footerRecoveryUsername.PaintFlags = PaintFlags.UnderlineText;
                
                footer.Visibility = string.IsNullOrEmpty(model?.UnderlineFooter) ? ViewStates.Gone : ViewStates.Visible;
                footer.Text = model?.UnderlineFooter;
                footer.PaintFlags = PaintFlags.UnderlineText;
                footer2.Visibility = string.IsNullOrEmpty(model?.SubUnderlineFooter) ? ViewStates.Gone : ViewStates.Visible;
                footer2.Text = model?.SubUnderlineFooter;                
                footer2.PaintFlags = PaintFlags.UnderlineText;
                
                
                // Hidden footers get listeners too. A Gone view receives no taps, so only the
                // visible ones can trigger routing.
                footer.SetOnClickListener(this);
                firstButton.SetOnClickListener(this);
                footer2.SetOnClickListener(this);
                footerRecoveryUsername.SetOnClickListener(this);

                // Without second button text, the button's visibility is left as the layout has it
                // and no listener is set.
                if (!string.IsNullOrEmpty(model.SecondButton))
                {
                    secondButton.Visibility = ViewStates.Visible;
                    secondButton.Text = model.SecondButton;
                    secondButton.SetOnClickListener(this);
                }

                // Subtitle links reach OnLinkClick only for this event and LOGIN_CREDENZIALI_ERRATE. Other
                // events install no link handler.
                if (model?.CloseTypeEvent == CloseEventType.CHAT)
                {
                    subTitle.SetLinkTextColor(Tools.GetColor(ColorApp.MAGENTA));
                    var tvHandler = new TextViewLinkHandler();
                    tvHandler.SetLinkListener(this);
                    subTitle.MovementMethod = tvHandler;
                    // A zero alpha makes the highlight drawn behind a tapped link invisible.
                    subTitle.SetHighlightColor(Tools.GetColor("#00FFFFFF"));   
                }
                
                if (model?.CloseTypeEvent == CloseEventType.LOGIN_CREDENZIALI_ERRATE)
                {
                    var tvHandler = new TextViewLinkHandler();
                    tvHandler.SetLinkListener(this);
                    subTitle.MovementMethod = tvHandler;
                    // Adds 40 pixels below the subtitle, keeping the existing left, top and right
                    // padding.
                    subTitle.SetPadding(subTitle.PaddingLeft, subTitle.PaddingTop, subTitle.PaddingRight, subTitle.PaddingBottom + 40);
                }
                
            }
            
        }

        /// <summary>
        /// This async void method is fired from OnFirstButtonClick after Close and is not awaited.
        /// The catch logs any failure of the review request so it does not escape the method.
        /// </summary>
        public async void InAppReview()
        {
            try
            {
                await CrossStoreReview.Current.RequestReview(false);
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        public void OnClick(View v)
        {
            // For example, tapping the footer on a LOGIN_CREDENZIALI_ERRATE page sets
            // IsUnderlineClicked and returns LoginActivity with that extra true.
            switch (v.Id)
            {
                case Resource.Id.firstButton:
                    // Only a real tap on the first button sets this flag.
                    // CHAT uses it to tell a button tap from a back press or
                    // footer tap.
                    isFirstButtonClicked = true;
                    OnFirstButtonClick();
                    break;
                case Resource.Id.footer:
                    // Footers reuse the first-button routing. Their flags are forwarded only in
                    // the LOGIN_CREDENZIALI_ERRATE case.
                    model.IsUnderlineClicked = true;
                    OnFirstButtonClick();
                    break;
                case Resource.Id.footer2:
                    model.IsSubUnderlineClicked = true;
                    OnFirstButtonClick();
                    break;
                case Resource.Id.secondButton:
                    OnSecondButtonClick();
                    break;
                case Resource.Id.footerRecoveryUsername:
                    OnThirdButtonClick();
                    break;
            }
        }


        /// <summary>
        /// For events that set a result, the intent names a target activity and is handed back with
        /// Result.Ok before closing. SNODO, LOGIN_BUSINESS_ERROR, FIBRA, ASSISTENZA and
        /// MOSTRADATI_PAGAMENTO navigate without closing. An event with no case does nothing, so
        /// the page stays open even on back press.
        /// </summary>
        public void OnFirstButtonClick()
        {
            switch (model.CloseTypeEvent)
            {
                case CloseEventType.HOME:
                    var intentHome = new Intent(this, typeof(Home.HomeActivity));
                    // The target class only travels as result data. This activity starts nothing
                    // itself here.
                    SetResult(Result.Ok, intentHome);
                    Close();
                    break;
                case CloseEventType.SNODO:
                    NavigationManager.GoToSnodo();
                    break;
                case CloseEventType.DISPOSITIVA:
                    var intentDispositive = new Intent(this, typeof(SalesForceActivity));
                    SetResult(Result.Ok, intentDispositive);
                    Close();
                    // A review is requested only when both the model flag and the app
                    // configuration flag are true, and only after the page has closed.
                    if(model.showInAppReview && SessionManager.Instance.AppConfig.app.inappreview.autoletturaAndroid)
                        InAppReview();
                    break;
                case CloseEventType.SIAWEBVIEW:
                    var intentPro = new Intent(this, typeof(SiaActivity));
                    SetResult(Result.Ok, intentPro);
                    Close();
                    // Here only the model flag is checked; no configuration flag is involved.
                    if (model.showInAppReviewPagamenti)
                        InAppReview();
                    break;
                case CloseEventType.RIPRENDI_PRODOTTO:
                    var intentRiprendi = new Intent(this, typeof(SalesForceActivity));
                    SetResult(Result.Ok, intentRiprendi);
                    Close();
                    break;
                case CloseEventType.LOGIN_CREDENZIALI_ERRATE:
                    var intentUname = new Intent(this, typeof(LoginActivity));
                    // Both flags come from the model. A first-button tap forwards whatever the
                    // JSON carried, while a footer tap has just set its own flag to true.
                    intentUname.PutExtra(KEY_THANK_YOU_UNDERLINE_CLICKED, model.IsUnderlineClicked);
                    intentUname.PutExtra(KEY_THANK_YOU_SUB_UNDERLINE_CLICKED, model.IsSubUnderlineClicked);
                    SetResult(Result.Ok, intentUname);
                    Close();
                    break;
                case CloseEventType.LOGIN_BUSINESS_ERROR:
                    // The page stays open after opening the link and logging the analytics event;
                    // the second button is what closes it.
                    OpenExternalLink(model?.externalWebUrl);
                    ConstantAnalytics.AccedidaWeb();
                    break;
                case CloseEventType.RECUPERA_PASSWORD:
                case CloseEventType.LOGIN:
                    var intentLogin = new Intent(this, typeof(LoginActivity));
                    SetResult(Result.Ok, intentLogin);
                    Close();
                    break;
                case CloseEventType.CLOSE_KO_USERNAME_PASSWORD_FIRST_ACCESS:
                    var intentLoginKo = new Intent(this, typeof(Home.HomeActivity));
                    SetResult(Result.Ok, intentLoginKo);
                    Close();
                    break;
                case CloseEventType.FIBRA:
                case CloseEventType.ASSISTENZA:
                case CloseEventType.MOSTRADATI_PAGAMENTO:
                    // Shows Home on the tab that HomePresenter reports as current, without closing
                    // this page here.
                    ShowHomeActivity(NewLoyalty.Home.Presenter.HomePresenter.Instance.GetCurrentTab(),false);
                    break;
                case CloseEventType.BACK_TO_LOYALTY_CARD:
                    Close();
                    break;
                case CloseEventType.MODIFICA_PAGAMENTO:
                    Close();
                    break;
                case CloseEventType.AUTOLETTURA_CONTO_TERZI:
                case CloseEventType.PIANO_SUBSCRIPTION:
                case CloseEventType.PIANO_SCEGLI_TU:
                case CloseEventType.CLOSE:
                    Close();
                    break;
                case CloseEventType.CHAT:
                    // A back press or footer tap closes without setting a result, so the caller
                    // gets Android's default canceled result instead of the button text.
                    if(isFirstButtonClicked){
                        var resultIntent = new Intent();
                        resultIntent.PutExtra(CTA_VALUE_KEY, model?.FirstButton);
                        SetResult(Result.Ok, resultIntent);
                    }
                    Close();
                    break;
                case CloseEventType.ELIMINA_PROFILO:
                    // The profile is deleted: the profile page logs out when it is on screen again.
                    Home.Fragments.ProfiloUnicoFragment.LOG_OUT = true;
                    Close();
                    break;
                case CloseEventType.LOG_OUT_ALERT:
                    var logOutIntent = new Intent();
                    logOutIntent.PutExtra(KEY_LOGOUT, ACTION_LOGOUT);
                    // The logout result and the static flag are set only for KO_PAGE pages. Other
                    // pages just close.
                    if (model.typeThankYouPage == TypeThankYouPage.KO_PAGE)
                    {
                        // The intent is built for every page, but it is returned only here. On
                        // other page types the page closes without a logout result.
                        SetResult(Result.Ok, logOutIntent);
                        Home.Fragments.ProfiloUnicoFragment.LOG_OUT = true;
                        
                    }
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Only LOGIN_BUSINESS_ERROR and CHAT react to the second button, and both just close. On
        /// any other event the tap does nothing.
        /// </summary>
        public void OnSecondButtonClick()
        {
            switch (model.CloseTypeEvent)
            {
                case CloseEventType.LOGIN_BUSINESS_ERROR:
                    Close();
                    break;
                case CloseEventType.CHAT:
                    Close();
                    break;
            }
        }
        /// <summary>
        /// Called for footerRecoveryUsername. It navigates only on LOGIN_CREDENZIALI_ERRATE and
        /// leaves this page open.
        /// </summary>
        public void OnThirdButtonClick()
        {
            switch (model.CloseTypeEvent)
            {
                case CloseEventType.LOGIN_CREDENZIALI_ERRATE:
                    NavigationManager.GoToRecoveryUsername(this);
                    break;
            }
        }
        public void Close()
        {
            // Finish comes first, and OverridePendingTransition right after it replaces the
            // default exit animation with the fades.
            Finish();
            if (model.CloseTypeEvent == CloseEventType.CHAT)
            {
                // Clears the session flag so a later chat KO page can be shown again.
                SessionManager.Instance.IsShowedKoPage = false;
            }
            OverridePendingTransition(Resource.Animation.FadeIn, Resource.Animation.FadeOut);
        }

        public override void OnBackPressed() {
            // The base back behavior is never called, so back follows the first-button routing.
            // For example, a CHAT page closes without result, and an event with no case keeps the
            // page on screen.
            OnFirstButtonClick();
        }


        public void ConfirmPage()
        {
            // The texts are fixed here rather than taken from the ThankYouModel. The analytics
            // event is logged after the choice page has been started.
            var confermaModel = new ConfermaModel();
            confermaModel.Title = "Recupera username o password";
            confermaModel.SubTitle = "Quale credenziale vuoi recuperare?";
            confermaModel.FirstButton = "Recupera Password";
            confermaModel.SecondButton = "Recupera Username";
            confermaModel.HiddenCloseButton = false;
            ShowConfirmPage(confermaModel); 
            ConstantAnalytics.RecuperoCredenziali();
        }

        public void ShowConfirmPage(ConfermaModel model)
        {
            ConfermaModel = model;
            var intent = new Intent(this, typeof(Commons.Activity.Conferma.ConfermaActivity));
            intent.PutExtra("KEY_RECUPERA_PASSWORD", "1");
            // The choice page receives its model as JSON, mirroring how this page receives its
            // own.
            intent.PutExtra("KEY_CONFERMA_MODEL", JsonConvert.SerializeObject(model));
            intent.PutExtra("KEY_RECUPERA_USERNAME", "1");
            // CONFERMA_REQUEST is the code that OnActivityResult checks to recognize this answer.
            this.StartActivityForResult(intent, CONFERMA_REQUEST);
            this.OverridePendingTransition(Resource.Animation.SlideUp, Resource.Animation.FadeIn);
           
        }

        /// <summary>
        /// The credential choice of ConfirmPage: the first button recovers the password, the second
        /// the username; closing the choice stays here.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Results of other requests, and results without data, are ignored.
            if (requestCode != CONFERMA_REQUEST || data == null)
                return;
            // The first-button key is checked first, so if both keys are present the password path
            // wins.
            if (data.GetStringExtra(Conferma.ConfermaActivity.KEY_FIRST_BUTTON) != null)
                NavigationManager.GoToRecoveryPassword();
            else if (data.GetStringExtra(Conferma.ConfermaActivity.KEY_SECOND_BUTTON) != null)
                NavigationManager.GoToRecoveryUsername(this);
        }

        public void OnLinkClick(string url)
        {
            // The comparison ignores case through ToUpper. "Recupera" or "RECUPERA" opens the
            // choice page and leaves this page open.
            if (url != null && url.ToUpper().Equals("recupera".ToUpper())) {
                ConfirmPage();
            } else {
                // Any other link, null included, is handed back under CTA_VALUE_KEY and the page
                // closes. For a CHAT page this clears the KO page session flag in Close.
                var resultIntent = new Intent();
                resultIntent.PutExtra(CTA_VALUE_KEY, url);
                SetResult(Result.Ok, resultIntent);
                Close();
            }
        }
    }
}
