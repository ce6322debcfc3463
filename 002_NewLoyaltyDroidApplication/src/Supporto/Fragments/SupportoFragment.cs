/*
 * Drives the support screen: it shows the support items the presenter supplies, routes taps and
 * navigation requests from the presenter to fragments, activities or web views, and answers the
 * presenter's location requests. OnCreate builds the presenter and registers this fragment as its
 * location provider; OnViewCreated binds the list and calls presenter.OnViewReady, after which the
 * presenter calls back ShowList, ShowFaqList and the GoTo methods. Most navigation branches on
 * whether SessionManager holds a token and whether the login's userType is userProspectPuro or
 * UserProspectPuroNonCensito: those cases replace main_container_lo in a back-stack transaction,
 * while other logged-in users get the fragment pushed into the SUPPORTO tab. Static flags and a
 * shared preference carry navigation requests in from other screens and are read in OnResume.
 */
using Android.Content;
using AndroidX.RecyclerView.Widget;
using System.Collections.Generic;
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Locations;
using NewLoyalty.Droid.Application.Supporto.Adapters;
using NewLoyalty.Supporto;
using AndroidX.Fragment.App;
using NewLoyalty.Interface;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Models.Alert;
using Android.Graphics;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Utils;
using NewLoyalty.WebViewFE;
using Newtonsoft.Json;
using Android.App;
using NewLoyalty.Droid.Application.Commons.Activity;
using NewLoyalty.Managers;
using System.Timers;
using System;

namespace NewLoyalty.Droid.Application.Supporto.Fragments
{
    public class SupportoFragment : BaseFragment, ISupporto, SupportoListAdapter.ISupportoListListener, ILocationListener, ILocationProvider, View.IOnClickListener
    {
        /// <summary>
        /// Request code for ThankYouActivity; OnActivityResult matches it before reading the chosen
        /// CTA.
        /// </summary>
        public const int THANK_YOU_PAGE_REQUEST = 904;
        /// <summary>
        /// Request code under which OnActivityResult reads KEY_SECOND_BUTTON from an alert result.
        /// </summary>
        public const int ALERT_PAGE_REQUEST = 1000;
        /// <summary>
        /// Compared case-insensitively with the CTA returned by ThankYouActivity.
        /// </summary>
        string RICHIEDI_SUPPORTO_CTA = "Richiedi supporto";
        private static string CTA_VALUE_KEY = "CTA_VALUE_KEY";
        /// <summary>
        /// Static flags set from other screens and shared by all instances: FAQ_FROM_LINK is
        /// consumed once in OnResume, FAQ_FROM_VANTAGGI selects the back-stack FAQ path in GoToFAQ,
        /// and BACK_FROM_VANTAGGI makes OnResume go back.
        /// </summary>
        public static bool FAQ_FROM_LINK = false;
        public static bool FAQ_FROM_VANTAGGI = false;
        public static bool BACK_FROM_VANTAGGI = false;

        public const string GO_TO_SCRIVICI = "GO_TO_SCRIVICI";
        public const string GO_TO = "GO_TO";

        /// <summary>
        /// Name of both the shared-preferences file and the key read in OnResume; the value
        /// BUTTON_BACK makes the screen go back, and CheckInternalNavigation writes
        /// CREDENZIALI_ERRATE into it.
        /// </summary>
        public const string IDENTIFIER_CRED_ERRATE = "identifierCredErrate";
        public const string CREDENZIALI_ERRATE = "CREDENZIALI_ERRATE";
        public const string BUTTON_BACK = "BUTTON_BACK";

        /// <summary>
        /// Limits the DOMANDE_FREQUENTI redirect to one run per fragment instance.
        /// </summary>
        bool tapDomandeFrequenti;

        const string KEY_SECOND_BUTTON = "KEY_SECOND_BUTTON";
        protected const string KEY_CONTEXT = "KEY_CONTEXT";

        TextView titleTv;
        TextView subTitleTv;
        RecyclerView supportoRv;
        SupportoListAdapter adapter;
        /// <summary>
        /// Null until the first ShowList; after that the same instance is cleared and refilled so
        /// the adapter keeps reading it.
        /// </summary>
        List<SupportoItem> list;
        ImageView backButton;
        /// <summary>
        /// FAQ list handed over by ShowFaqList and passed to every FaqFragment built in GoToFAQ;
        /// null until the presenter delivers it.
        /// </summary>
        List<FAQ> _faqs;

        SupportoPresenter presenter;
        LocationManager _locationManager;
        LocationResult locationResult;
        /// <summary>
        /// Set once a location or a timeout has been reported, so the timeout does not report a
        /// second result.
        /// </summary>
        Boolean _isRetriviedLocation;
        System.Timers.Timer _timerLocation;

        SupportoFragmentService supportoFragmentService;

        /// <summary>
        /// deep_link is always stored, even when null; GO_TO only when non-empty, so
        /// CheckInternalNavigation reads null for an absent target.
        /// </summary>
        public static SupportoFragment CreateInstance(string deepLink, string goTo = null)
        {
            var fragment = new SupportoFragment();
            var bundle = new Bundle();
            bundle.PutString("deep_link", deepLink);

            if (!string.IsNullOrEmpty(goTo))
            {
                bundle.PutString(SupportoFragment.GO_TO, goTo);
            }

            fragment.Arguments = bundle;
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // CreateInstance does not write KEY_CONTEXT, so Bundle.GetInt returns 0 there; without
            // Arguments the ?? also yields 0, which is cast to ContextSupport.
            presenter = new SupportoPresenter(this, (ContextSupport)(Arguments?.GetInt(KEY_CONTEXT) ?? 0));
            supportoFragmentService = new SupportoFragmentService();

            //Chiamo il metodo GetLocation dell'interfaccia ILocationProvider
            //per comunicare alla webview che la natia app è in grado di ricavare la posizione del telefono.
            presenter.locationProvider = this;
        }

        public override void OnResume()
        {
            base.OnResume();

            ((Core.Ui.BaseActivity)this.Activity).CheckVoipIsRunning(false);

            // The flag is cleared before navigating, so a later resume does not open the FAQ
            // again.
            if (FAQ_FROM_LINK)
            {
                FAQ_FROM_LINK = false;
                GoToFAQ();
            }
            var valore = Activity.BaseContext.GetSharedPreferences(IDENTIFIER_CRED_ERRATE, 0).GetString(IDENTIFIER_CRED_ERRATE, null);

            // The stored BUTTON_BACK value or the BACK_FROM_VANTAGGI flag makes this screen go
            // straight back when resumed; only the flag is reset here, while the preference keeps
            // its value.
            if (valore == BUTTON_BACK || BACK_FROM_VANTAGGI)
            {
                this.Activity.OnBackPressed();
                BACK_FROM_VANTAGGI = false;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_supporto_layout, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            titleTv = view.FindViewById<TextView>(Resource.Id.titleTv);
            subTitleTv = view.FindViewById<TextView>(Resource.Id.descrTv);
            supportoRv = view.FindViewById<RecyclerView>(Resource.Id.supportoRv);
            backButton = view.FindViewById<ImageView>(Resource.Id.backButton);
            // Back button: shown with a click handler when there is no token or when userType is
            // one of the two prospect values, hidden for other logged-in users, and left at its
            // layout default when userType is empty.
            try
            {
                if (!string.IsNullOrEmpty(SessionManager.Instance.Token))
                {
                    if (!String.IsNullOrEmpty(SessionManager.Instance.loginResponse.userType))
                    {
                        if (SessionManager.Instance.loginResponse.userType.ToUpper() == "userProspectPuro".ToUpper() || SessionManager.Instance.loginResponse.userType.ToUpper() == "UserProspectPuroNonCensito".ToUpper())
                        {
                            backButton.Visibility = ViewStates.Visible;
                            backButton.SetOnClickListener(this);
                        }
                        else
                        {
                            backButton.Visibility = ViewStates.Gone;
                        }
                    }
                }
                else
                {
                    backButton.Visibility = ViewStates.Visible;
                    backButton.SetOnClickListener(this);
                }
            }
            catch (Exception ex)
            {

            }

            // list is still null here, so ShowList replaces this adapter once data arrives.
            adapter = new SupportoListAdapter(list, this);
            LinearLayoutManager layoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            supportoRv.SetLayoutManager(layoutManager);
            supportoRv.SetAdapter(adapter);

            // The presenter is readied before its title and description are read, and internal
            // navigation runs last, after the list is bound.
            presenter.OnViewReady();
            titleTv.Text = presenter.GetTitle();
            subTitleTv.Text = presenter.GetDesc();
            CheckInternalNavigation();
        }

        /// <summary>
        /// Routes to the FAQ from the fragment arguments. A non-empty deep_link takes precedence
        /// over GO_TO: its URI host decides, so a link whose host is FAQ in any case opens the FAQ,
        /// and the stored PUTEXTRA_DEEPLINK_DATASTRING setting is cleared whatever the host.
        /// Otherwise GO_TO faq opens the FAQ, and DOMANDE_FREQUENTI opens it once and writes
        /// CREDENZIALI_ERRATE into the preference OnResume reads. Exceptions, such as a deep link
        /// System.Uri cannot parse, are logged and end the routing.
        /// </summary>
        public void CheckInternalNavigation()
        {
            try
            {
                var sharedSettingsManager = ServiceBoot.Instance.GetShareSettings;
                if (this.Arguments != null)
                {
                    var deepLink = this.Arguments.GetString("deep_link");
                    var goTo = this.Arguments.GetString(SupportoFragment.GO_TO);
                    if (!deepLink.Equals(""))
                    {
                        string faqDeepLink = new System.Uri(deepLink).Host;
                        if (faqDeepLink.ToLower() == "faq")
                        {
                            GoToFAQ();
                        }
                        sharedSettingsManager.Set("PUTEXTRA_DEEPLINK_DATASTRING", string.Empty, true);
                    }
                    else if (!string.IsNullOrEmpty(goTo))
                    {
                        switch (goTo)
                        {
                            case "faq":
                                GoToFAQ();
                                break;
                            case "DOMANDE_FREQUENTI":
                                if (!tapDomandeFrequenti)
                                {
                                    GoToFAQ();
                                    tapDomandeFrequenti = true;
                                    // Commit writes synchronously; CREDENZIALI_ERRATE is not
                                    // BUTTON_BACK, so OnResume does not go back because of it.
                                    var editor = Activity.BaseContext.GetSharedPreferences(IDENTIFIER_CRED_ERRATE, 0).Edit();
                                    editor.PutString(IDENTIFIER_CRED_ERRATE, CREDENZIALI_ERRATE);
                                    editor.Commit();
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log("*** Eccezione gestita " + ex);
            }
        }

        #region SupportoContract

        /// <summary>
        /// A null list is ignored. The first call builds this.list and a new adapter over it,
        /// because the adapter from OnViewCreated was created with no list; later calls refill the
        /// same list in place and notify the adapter. In both cases the items pass through
        /// CheckListPreLogin first.
        /// </summary>
        public void ShowList(List<SupportoItem> list)
        {
            if (list == null)
                return;

            if (this.list == null)
            {
                this.list = new List<SupportoItem>();
                this.list.AddRange(CheckListPreLogin(list));

                adapter = new SupportoListAdapter(this.list, this);
                supportoRv.SetAdapter(adapter);
                adapter.NotifyDataSetChanged();
                return;
            }

            this.list.Clear();
            this.list.AddRange(CheckListPreLogin(list));
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Every path builds a FaqFragment carrying _faqs. Without a token, for a prospect
        /// userType, or when FAQ_FROM_VANTAGGI is set, it replaces main_container_lo with slide
        /// animations and a back-stack entry, so back returns here; other logged-in users get it
        /// pushed into the SUPPORTO tab. FaqFragment.FROM_VANTAGGI follows FAQ_FROM_VANTAGGI on the
        /// logged-in back-stack path, is set false on the tab path and is left unchanged without a
        /// token.
        /// </summary>
        public void GoToFAQ()
        {
            BaseFragment fragment;
            if (string.IsNullOrEmpty(SessionManager.Instance.Token))
            {

                fragment = FaqFragment.CreateInstance();
                ((FaqFragment)fragment).list = _faqs;

                FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                // The four animations are enter and exit for this replace, then popEnter and
                // popExit for when the back stack pops.
                transaction.SetCustomAnimations(Resource.Animation.anim_slide_in_from_right, Resource.Animation.anim_slide_out_from_left, Resource.Animation.anim_slide_in_from_left, Resource.Animation.anim_slide_out_from_right);
                transaction.Replace(Resource.Id.main_container_lo, fragment);
                transaction.AddToBackStack(null);
                transaction.Commit();
            }
            else
            {
                if (SessionManager.Instance.loginResponse.userType.ToUpper() == "userProspectPuro".ToUpper() || SessionManager.Instance.loginResponse.userType.ToUpper() == "UserProspectPuroNonCensito".ToUpper() || FAQ_FROM_VANTAGGI)
                {
                    fragment = FaqFragment.CreateInstance();
                    ((FaqFragment)fragment).list = _faqs;

                    FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                    transaction.SetCustomAnimations(Resource.Animation.anim_slide_in_from_right, Resource.Animation.anim_slide_out_from_left, Resource.Animation.anim_slide_in_from_left, Resource.Animation.anim_slide_out_from_right);
                    transaction.Replace(Resource.Id.main_container_lo, fragment);
                    transaction.AddToBackStack(null);
                    transaction.Commit();

                    if (FAQ_FROM_VANTAGGI)
                    {
                        FaqFragment.FROM_VANTAGGI = true;
                    }
                    else
                    {
                        FaqFragment.FROM_VANTAGGI = false;
                    }
                }
                else
                {
                    fragment = FaqFragment.CreateInstance();
                    ((FaqFragment)fragment).list = _faqs;
                    ((BaseActivity)this.Activity).PushFragmentInTab(fragment, NewLoyalty.Home.Enums.Tabs.SUPPORTO);
                    FaqFragment.FROM_VANTAGGI = false;
                }
            }
        }

        public void Loader(bool isShow)
        {
            ((BaseActivity)this.Activity).Loader(isShow);
        }

        /// <summary>
        /// ReorderToFront brings an existing VoipCallActivity instance forward instead of stacking
        /// another; voipNotEnabled is added only when calling is disabled, so the enabled case
        /// carries no extra.
        /// </summary>
        public void GoToChiamaci(bool enabled)
        {
            Intent intent = new Intent(this.Activity, typeof(VoipCallActivity));
            intent.AddFlags(ActivityFlags.ReorderToFront);
            if (!enabled)
                intent.PutExtra("voipNotEnabled", true);
            this.StartActivity(intent);
            ((BaseActivity)this.Activity).OverridePendingTransitionWithSlide();
        }

        /// <summary>
        /// No token or a prospect userType opens the url as an external link, which needs the host
        /// activity to be a SupportoLoginActivity for the cast to succeed; other logged-in users go
        /// through the service's GoToAltriCanali with title, color and config.
        /// </summary>
        public void GoToAltriCanali(string url, string title, string color, ConfigWebView confiWebView)
        {
            if (string.IsNullOrEmpty(SessionManager.Instance.Token))
            {
                supportoFragmentService.OpenExternalLink((SupportoLoginActivity)this.Activity, url);

            }
            else
            {
                if (SessionManager.Instance.loginResponse.userType.ToUpper() == "userProspectPuro".ToUpper() || SessionManager.Instance.loginResponse.userType.ToUpper() == "UserProspectPuroNonCensito".ToUpper())
                {
                    supportoFragmentService.OpenExternalLink((SupportoLoginActivity)this.Activity, url);
                }
                else
                {
                    supportoFragmentService.GoToAltriCanali(this.Activity, url, title, color, confiWebView);
                }
            }
        }

        /// <summary>
        /// Forwards only the item's title; the presenter picks the action from it, and
        /// OnActivityResult reaches the same path by passing Domande frequenti directly.
        /// </summary>
        public void OnItemClick(SupportoItem item)
        {
            presenter?.TapItem(item?.title);
        }

        /// <summary>
        /// Hides any loader shown before GoToRichiediSupporto. With openIntent the url goes to an
        /// ACTION_VIEW intent so the system picks a handler; otherwise it opens in the app's web
        /// view in the magenta color.
        /// </summary>
        public void GoToScrivici(string urlString, string titleSection, bool openIntent)
        {
            this.Loader(false);
            if (openIntent)
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse(urlString);
                //Intent with action can handle retriving information
                Intent i = new Intent(Intent.ActionView, uri);
                this.StartActivity(i);
            }
            else
            {
                ((BaseActivity)this.Activity).OpenWebView(urlString, titleSection, NewLoyalty.Helper.ColorApp.MAGENTA);
            }

        }
        #endregion SupportoContract

        /// <summary>
        /// Reads loginResponse.userType without a token check, so it expects a logged-in session;
        /// prospect values use the prospect variant of the service call.
        /// </summary>
        public void GoToTrovaci(string url, string title, string color, ConfigWebView confiWebView)
        {
            if (SessionManager.Instance.loginResponse.userType.ToUpper() == "userProspectPuro".ToUpper() || SessionManager.Instance.loginResponse.userType.ToUpper() == "UserProspectPuroNonCensito".ToUpper())
            {
                supportoFragmentService.GoToTrovaciProspect(this.Activity, url, title, color, confiWebView);
            }
            else
            {
                supportoFragmentService.GoToTrovaci(this.Activity, url, title, color, confiWebView);
            }
        }

        #region LocationProvider
        /// <summary>
        /// Called by the presenter through ILocationProvider; the stored callback is answered by
        /// OnLocationChanged, by the timeout, or at once with (0, 0, false) when no provider is
        /// enabled.
        /// </summary>
        public void GetLocation(LocationResult locationResult)
        {
            this.locationResult = locationResult;
            TryToGetLocation();
        }

        private void TryToGetLocation()
        {
            try
            {
                // Reset for each request so the timeout judges only this request.
                _isRetriviedLocation = false;
                if (_locationManager == null)
                {
                    _locationManager = (LocationManager)Activity.GetSystemService(Context.LocationService);
                }
                // No accuracy or power requirement lets the system pick any available provider.
                var criteria = new Criteria
                {
                    Accuracy = Accuracy.NoRequirement,
                    PowerRequirement = Power.NoRequirement
                };


                // Only the GPS and network providers are checked; if both are off the caller gets
                // (0, 0, false) without waiting. The timer starts before the request so a silent
                // provider still ends at the timeout, and the single update is delivered on the
                // main looper.
                if (_locationManager.IsProviderEnabled(LocationManager.GpsProvider) || _locationManager.IsProviderEnabled(LocationManager.NetworkProvider))
                {
                    StartTimeoutLocation();
                    _locationManager.RequestSingleUpdate(criteria, this, Activity.MainLooper);
                }
                else
                {
                    locationResult(0, 0, false);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        public void OnLocationChanged(Location location)
        {
            ExecuteGeolocationJSCallback(location);
        }

        /// <summary>
        /// Marks the request answered first, so a later timeout tick reports nothing. A null
        /// location reports (0, 0, false); otherwise latitude and longitude are narrowed from
        /// double to float, e.g. 45.4642035 becomes about 45.4642.
        /// </summary>
        private void ExecuteGeolocationJSCallback(Location location)
        {
            _isRetriviedLocation = true;
            if (location == null)
            {
                locationResult(0, 0, false);
                return;
            }
            locationResult((float)location.Latitude, (float)location.Longitude, true);
        }

        /// <summary>
        /// Provider state changes are not tracked; the single request either answers or times out.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, [Android.Runtime.GeneratedEnum] Availability status, Bundle extras)
        {
        }


        /// <summary>
        /// Interval is in milliseconds, so the timeout fires after 4 seconds; a new Timer is
        /// created for each request.
        /// </summary>
        private void StartTimeoutLocation()
        {
            _timerLocation = new System.Timers.Timer();
            _timerLocation.Interval = 4000;
            _timerLocation.Elapsed += OnTimeoutLocationEvent;
            _timerLocation.Enabled = true;
            Logger.Log("SupportoFragment-START Timeout Location");
        }

        /// <summary>
        /// If no location arrived in time, marks the request answered, cancels the pending update
        /// and reports (0, 0, false). The timer is stopped and closed on its first tick either way,
        /// so it does not keep repeating.
        /// </summary>
        private void OnTimeoutLocationEvent(Object source, ElapsedEventArgs e)
        {
            if (!_isRetriviedLocation)
            {
                _isRetriviedLocation = true;
                _locationManager?.RemoveUpdates(this);
                locationResult(0, 0, false);
            }

            _timerLocation?.Stop();
            _timerLocation?.Close();
            Logger.Log("SupportoFragment-STOP Timeout Location");
        }

        #endregion LocationProvider

        /// <summary>
        /// Uses the activity tracked by CrossCurrentActivity rather than this fragment's Activity;
        /// the ?. skips the call when that activity is null.
        /// </summary>
        public void OpenUrlInterno(string url, string title, string color, ConfigWebView config)
        {
            this.Loader(false);
            ((BaseActivity)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity)?.OpenFEWebView(url, title, color, config);
        }

        /// <summary>
        /// Same routing as GoToFAQ without the FAQ_FROM_VANTAGGI case: no token or a prospect
        /// userType replace main_container_lo with a back-stack entry, while other users get
        /// SnodoChatFragment pushed into the SUPPORTO tab.
        /// </summary>
        public void GoToSnodoChat(string title, string subTitle, NewLoyalty.Supporto.Model.ChatOperationType chatOperationType)
        {
            if (string.IsNullOrEmpty(SessionManager.Instance.Token))
            {
                BaseFragment fragment = SnodoChatFragment.CreateInstance(title, subTitle, chatOperationType);
                FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                transaction.SetCustomAnimations(Resource.Animation.anim_slide_in_from_right, Resource.Animation.anim_slide_out_from_left, Resource.Animation.anim_slide_in_from_left, Resource.Animation.anim_slide_out_from_right);
                transaction.Replace(Resource.Id.main_container_lo, fragment);
                transaction.AddToBackStack(null);
                transaction.Commit();
            }
            else
            {
                if(SessionManager.Instance.loginResponse.userType.ToUpper() == "userProspectPuro".ToUpper() || SessionManager.Instance.loginResponse.userType.ToUpper() == "UserProspectPuroNonCensito".ToUpper())
                {
                    BaseFragment fragment = SnodoChatFragment.CreateInstance(title, subTitle, chatOperationType);
                    FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                    transaction.SetCustomAnimations(Resource.Animation.anim_slide_in_from_right, Resource.Animation.anim_slide_out_from_left, Resource.Animation.anim_slide_in_from_left, Resource.Animation.anim_slide_out_from_right);
                    transaction.Replace(Resource.Id.main_container_lo, fragment);
                    transaction.AddToBackStack(null);
                    transaction.Commit();
                }
                else
                {
                    ((BaseActivity)this.Activity).PushFragmentInTab(SnodoChatFragment.CreateInstance(title, subTitle, chatOperationType), NewLoyalty.Home.Enums.Tabs.SUPPORTO);
                }
            }
        }

        public void GoToExternalUrl(string url)
        {
            ((BaseActivity)this.Activity).OpenExternalLink(url);
        }

        /// <summary>
        /// The model travels as JSON in the intent, and the result returns to OnActivityResult
        /// under THANK_YOU_PAGE_REQUEST; the page slides in from the bottom while the current
        /// screen stays still.
        /// </summary>
        public void ShowKoPage(ThankYouModel model)
        {
            Intent intent = new Intent(this.Activity, typeof(ThankYouActivity));
            intent.PutExtra(ThankYouActivity.KEY_THANK_YOU_MODEL, JsonConvert.SerializeObject(model));
            StartActivityForResult(intent, THANK_YOU_PAGE_REQUEST);
            this.Activity.OverridePendingTransition(Resource.Animation.anim_slide_in_bottom, Resource.Animation.anim_no_move);
        }

        /// <summary>
        /// Results without data are ignored. From the thank-you page with Ok, a CTA equal to
        /// Richiedi supporto in any case shows the loader when logged in and asks the presenter for
        /// a support request, while faq is handled as a tap on Domande frequenti. From the alert,
        /// Ok or Canceled with second button GO_TO_SCRIVICI also asks for a support request.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (data != null)
            {
                if (requestCode == THANK_YOU_PAGE_REQUEST && resultCode == (int)Result.Ok)
                {
                    var cta = data.GetStringExtra(SupportoFragment.CTA_VALUE_KEY);

                    if (cta != null)
                    {
                        if (cta.ToUpper().Equals(RICHIEDI_SUPPORTO_CTA.ToUpper()))
                        {
                            if (!string.IsNullOrEmpty(SessionManager.Instance.Token))
                            {
                                Loader(true);
                            }
                            presenter.GoToRichiediSupporto();
                        }
                        else if (cta != null && cta.ToUpper().Equals("faq".ToUpper()))
                        {
                            presenter?.TapItem("Domande frequenti");
                        }
                    }
                    else
                    {
                        if (cta != null && cta.ToUpper().Equals("faq".ToUpper()))
                        {
                            presenter?.TapItem("Domande frequenti");
                        }
                    }
                }
                else if (requestCode == ALERT_PAGE_REQUEST)
                {
                    if (resultCode == (int)Result.Ok || resultCode == (int)Result.Canceled)
                    {
                        var secondButton = data?.GetStringExtra(KEY_SECOND_BUTTON);
                        if (!string.IsNullOrEmpty(secondButton) && secondButton.ToUpper().Equals(GO_TO_SCRIVICI.ToUpper()))
                        {
                            if (!string.IsNullOrEmpty(SessionManager.Instance.Token))
                            {
                                Loader(true);
                            }
                            presenter.GoToRichiediSupporto();
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Filters only when the user is not logged in: items titled with a fixed excluded title or
        /// with the configured vieniATrovarciHeader are dropped. The passed list is changed in
        /// place and returned, e.g. [A, header, B] becomes [A, B].
        /// </summary>
        public List<SupportoItem> CheckListPreLogin(List<SupportoItem> listItems)
        {
            if (!SessionManager.Instance.IsUserLoggedIn())
            {
                List<SupportoItem> recapilazioneList = new List<SupportoItem>();
                foreach (var item in listItems)
                {

                    if (!item.title.Equals("Spazio Evvanix") &&
                            !item.title.Equals(SessionManager.Instance.AppConfig.app.supporto.vieniATrovarciHeader))
                    {
                        recapilazioneList.Add(item);
                    }
                }

                // The caller's list instance is rewritten, so anyone else holding it also sees the
                // filtered items.
                listItems.Clear();
                listItems.AddRange(recapilazioneList);
            }

            return listItems;
        }

        public void ShowAlert(Models.Alert.ConfermaModel confermaModel)
        {
            // Passes this fragment along with the activity; the ?. guards against a service that
            // is still null before OnCreate.
            supportoFragmentService?.ShowAlert(this, this.Activity, confermaModel);
        }

        /// <summary>
        /// Only the back button is handled, and it acts like the system back.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.backButton:
                    this.Activity.OnBackPressed();
                    break;
            }
        }

        /// <summary>
        /// Only stores the list; GoToFAQ reads it when it builds a FaqFragment.
        /// </summary>
        public void ShowFaqList(List<FAQ> faqs)
        {
            _faqs = faqs;
        }
    }
}
