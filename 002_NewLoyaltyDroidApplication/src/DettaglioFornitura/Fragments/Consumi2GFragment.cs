/*
 * Shows 2G consumption for one supply card: a daily bar chart for a month, an hourly chart for one
 * selected day, legend dots, status labels, a month selector and an optional promotional card. The
 * card arrives as JSON in the fragment arguments. OnViewCreated deserializes it, builds
 * DettaglioConsumi2GPresenter with this fragment as its view, looks up every widget and then calls
 * Bind. Clicks, chart bar taps, arrow taps and calendar events are forwarded to the presenter. The
 * public Set, Load, Show and Enable methods only change widgets, and the calendar's choice comes
 * back through OnActivityResult.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Java.Lang;
using CrossCurrentActivity = Plugin.CurrentActivity.CrossCurrentActivity;
using NewLoyalty.Consumi2G;
using NewLoyalty.Consumi2G.Model;
using NewLoyalty.Droid.Application.Commons.Activity;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.Droid.Application.Supporto.Fragments;
using NewLoyalty.Droid.Application.Utility;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Home.Enums;
using NewLoyalty.Managers;
using NewLoyalty.Models;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Utils;
using Newtonsoft.Json;
using Plugin.StoreReview;
using static NewLoyalty.Droid.Application.DettaglioFornitura.Ui.MonthSelector2GConsumption;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// The single instance acts as presenter view, click listener, chart listener and calendar
    /// listener, so SetListener can register this same object on every interactive widget.
    /// </summary>
    public class Consumi2GFragment : BaseFragment, IDettaglioConsumi2GView, View.IOnClickListener, IOnGraph2GListener, IOn2GConsumptionCalendar
    {
        private static string KEY_RESPONSE = "KEY_RESPONSE";

        private const string KEY_CONTEXT = "KEY_CONTEXT";

        /// <summary>
        /// Argument key under which CreateInstance stores the serialized card and from which
        /// OnViewCreated reads it back.
        /// </summary>
        private static string KEY_CARD = "KEY_CARD";

        /// <summary>
        /// Intent extra names shared with the calendar activity: the month list goes out under
        /// KEY_MONTHS_LIST, and the chosen month and its index come back under the other two keys.
        /// </summary>
        private static string KEY_MONTHS_LIST = "KEY_MONTHS_LIST";

        private static string KEY_MONTH_SELECTED = "KEY_MONTH_SELECTED";

        private static string KEY_INDEX_MONTH_SELECTED = "KEY_INDEX_MONTH_SELECTED";

        /// <summary>
        /// Request code passed to StartActivityForResult in OpenCalendar; OnActivityResult ignores
        /// results that carry any other code.
        /// </summary>
        private static int CODE = 1000;

        private BaseResponse responseAggregateConsumption;

        private DettaglioConsumi2GPresenter consumi2GPresenter;

        private Card card;

        private AppCompatImageView backIv;

        private AppCompatTextView titleTv, descriptionTv;

        private AppCompatTextView consumoTotaleLabel;

        private AppCompatTextView consumiAttuali, infoImage;

        private AppCompatTextView updateDataLabel;

        private AppCompatTextView consumptionNotAvailableLabel;

        private AppCompatTextView graphNotAvailableTv;

        private AppCompatTextView cardCta, cardTitle, sezioneNuoveOpportunitaHeader;

        private Android.Views.View emptyDotContainer, fullDotContainer, consumiContainer, dotsContainer, icGraphNotAvailble, fullDot, emptyDot, consumiAttualiContainer, sezioneNuoveOpportunita, rootView;

        private Grafico2G Grafico2GDays;

        private Grafico2GConsumiOrari Grafico2GHours;

        private MonthSelector2GConsumption monthSelector2GConsumption;

        private AndroidX.CardView.Widget.CardView cardNuoveppportunita;

        /// <summary>
        /// Last monthly list passed to SetMonthlyConsumption.
        /// </summary>
        private List<Consumi2GMensile> consumi2GMensili;

        /// <summary>
        /// Invoice-filtered list from the presenter, recomputed only when the data is valid; when
        /// the data is invalid the chart gets placeholder data instead.
        /// </summary>
        private List<Consumi2GMensile> consumi2GMensiles;

        /// <summary>
        /// The card is stored as a JSON string rather than an object, so it travels in a Bundle and
        /// is rebuilt by OnViewCreated when the view is created.
        /// </summary>
        public static Consumi2GFragment CreateInstance(Card card)
        {
            var fragment = new Consumi2GFragment();
            var args = new Bundle();
            args.PutString(KEY_CARD, Newtonsoft.Json.JsonConvert.SerializeObject(card));
            fragment.Arguments = args;
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_consumi_2g, container, false);
        }

        public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Without arguments, card stays unassigned and the presenter is built with that value.
            if (Arguments != null)
            {
                card = Newtonsoft.Json.JsonConvert.DeserializeObject<Card>(Arguments.GetString(KEY_CARD));
            }
            consumi2GPresenter = new DettaglioConsumi2GPresenter(this, card);

            titleTv = view.FindViewById<AppCompatTextView>(Resource.Id.title_tv);
            descriptionTv = view.FindViewById<AppCompatTextView>(Resource.Id.description_tv);
            backIv = view.FindViewById<AppCompatImageView>(Resource.Id.back_iv);

            consumoTotaleLabel = view.FindViewById<AppCompatTextView>(Resource.Id.total_consumption_tv);

            infoImage = view.FindViewById<AppCompatTextView>(Resource.Id.info_image);

            consumiAttuali = view.FindViewById<AppCompatTextView>(Resource.Id.current_consumption_tv);

            updateDataLabel = view.FindViewById<AppCompatTextView>(Resource.Id.update_data_label);

            Grafico2GDays = view.FindViewById<Grafico2G>(Resource.Id.graph2gDays);

            Grafico2GHours = view.FindViewById<Grafico2GConsumiOrari>(Resource.Id.graph2GHours);

            fullDot = view.FindViewById(Resource.Id.fullDot);

            emptyDot = view.FindViewById(Resource.Id.emptyDot);

            icGraphNotAvailble = view.FindViewById(Resource.Id.icGraphNotAvailble);

            consumiContainer = view.FindViewById(Resource.Id.consumiContainer);

            dotsContainer = view.FindViewById(Resource.Id.dotsContainer);

            consumiAttualiContainer = view.FindViewById(Resource.Id.consumi_attuali_container);

            fullDotContainer = view.FindViewById(Resource.Id.fullDotContainer);

            sezioneNuoveOpportunita = view.FindViewById(Resource.Id.sezioneNuoveOpportunita);

            emptyDotContainer = view.FindViewById(Resource.Id.emptyDotContainer);

            rootView = view.FindViewById(Resource.Id.rootView);

            monthSelector2GConsumption = view.FindViewById<MonthSelector2GConsumption>(Resource.Id.monthSelector2GConsumption);

            consumptionNotAvailableLabel = view.FindViewById<AppCompatTextView>(Resource.Id.consumptionNotAvailableLabel);

            graphNotAvailableTv = view.FindViewById<AppCompatTextView>(Resource.Id.graphNotAvailableTv);

            cardCta = view.FindViewById<AppCompatTextView>(Resource.Id.cardCta);

            cardTitle = view.FindViewById<AppCompatTextView>(Resource.Id.cardTitle);

            sezioneNuoveOpportunitaHeader = view.FindViewById<AppCompatTextView>(Resource.Id.sezioneNuoveOpportunitaHeader);

            cardNuoveppportunita = view.FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cardNuoveppportunita);

            // The continuation is empty. Listener wiring happens in OnBindReady, not after this
            // call.
            consumi2GPresenter.Bind().ContinueWith(arg =>
            {
            });
        }

        public void OnBackClick()
        {
            consumi2GPresenter?.OnBackPressed();
            ClosePage();
        }

        /// <summary>
        /// Recolours the three drawable kinds it knows, using Tools.GetColor on the colour string.
        /// A null background or any other drawable type is left unchanged.
        /// </summary>
        private void ChangeBackgorundColor(Drawable background, string color)
        {
            if (background == null)
                return;

            if (background is ShapeDrawable)
            {
                ((ShapeDrawable)background).Paint.Color = Tools.GetColor(color);
            }
            else if (background is GradientDrawable)
            {
                ((GradientDrawable)background).SetColor((int)Tools.GetColor(color));
            }
            else if (background is ColorDrawable)
                ((ColorDrawable)background).Color = Tools.GetColor(color);
        }

        /// <summary>
        /// Dispatches on the clicked view's id. The three ids here are the only views registered
        /// with this listener in SetListener, and any other id is ignored.
        /// </summary>
        public void OnClick(Android.Views.View v)
        {
            switch (v.Id)
            {
                case Resource.Id.back_iv:
                    ClosePage();
                    break;
                case Resource.Id.info_image:
                    consumi2GPresenter.TapInfo();
                    break;
                case Resource.Id.cardNuoveppportunita:
                    consumi2GPresenter?.TapCard();
                    break;
            }
        }

        /// <summary>
        /// Does nothing once the fragment is detached (Activity null). Otherwise it notifies the
        /// presenter first, then pops the back stack through BaseActivity.
        /// </summary>
        public void ClosePage()
        {
            if (Activity != null)
            {
                consumi2GPresenter.OnBackPressed();
                ((BaseActivity)Activity).BackStackFragment();
            }
        }

        /// <summary>
        /// Listeners are attached only here, so taps on back, info, calendar or card reach the
        /// presenter only after binding has reported readiness.
        /// </summary>
        public void OnBindReady()
        {
            SetListener();
        }

        private void SetListener()
        {
            backIv.SetOnClickListener(this);
            infoImage.SetOnClickListener(this);
            monthSelector2GConsumption.SetOnCalendarListener(this);
            cardNuoveppportunita.SetOnClickListener(this);
        }

        /// <summary>
        /// Both PutExtra calls use the same key, so the second replaces the first and
        /// ConfermaActivity receives the serialized model. It opens from the current top activity
        /// with the slide-up animation.
        /// </summary>
        public void ShowAlert(ConfermaModel confermaModel)
        {
            var intent = new Intent(CrossCurrentActivity.Current.Activity, typeof(ConfermaActivity));
            intent.PutExtra("KEY_CONFERMA_MODEL", "1");

            intent.PutExtra("KEY_CONFERMA_MODEL", Newtonsoft.Json.JsonConvert.SerializeObject(confermaModel));
            CrossCurrentActivity.Current.Activity.StartActivity(intent);
            ((BaseActivity)CrossCurrentActivity.Current.Activity).OverridePendingTransition(Resource.Animation.slide_up1, Resource.Animation.slide_up2);
        }

        /// <summary>
        /// Keeps the list, then renders the month using the day index remembered in SessionManager,
        /// so a previously selected bar stays selected.
        /// </summary>
        public void SetMonthlyConsumption(List<Consumi2GMensile> consumi2GMensili)
        {
            this.consumi2GMensili = consumi2GMensili;
            LoadDataMonthConsumptions(consumi2GMensili, SessionManager.Instance.IndexDayConsumi2GSelected);
        }

        public void Loader(bool isShow)
        {
            ((BaseActivity)Activity).Loader(isShow);
        }

        /// <summary>
        /// Switches the screen to month mode: hides the hourly chart and the not-available icon and
        /// text, and shows the daily chart, info button and update label.
        /// </summary>
        private void LoadDataMonthConsumptions(List<Consumi2GMensile> consumi2GMensili, int daySelected)
        {
            Grafico2GHours.Visibility = ViewStates.Gone;
            icGraphNotAvailble.Visibility = ViewStates.Gone;
            graphNotAvailableTv.Visibility = ViewStates.Gone;
            infoImage.Visibility = ViewStates.Visible;
            updateDataLabel.Visibility = ViewStates.Visible;
            Grafico2GDays.Visibility = ViewStates.Visible;
            consumoTotaleLabel.Text = SessionManager.Instance.AppConfig.app.consumi2G.consumoMeseRiepilogo;


            updateDataLabel.Text = consumi2GPresenter.GetUpdateDate();

            // Mutate() gives this view its own drawable copy, so recolouring does not change other
            // views that share the same background resource.
            ChangeBackgorundColor(fullDot.Background.Mutate(), consumi2GPresenter.GetBarExadecimal());

            // The cast needs the empty dot's background to be a GradientDrawable. The second
            // SetColor overrides the first fill, so the dot ends with a bar-coloured stroke one
            // density unit wide and a fixed translucent fill.
            GradientDrawable emptyDotBack = (GradientDrawable)emptyDot.Background.Mutate();
            emptyDotBack.SetColor((int)Tools.GetColor(consumi2GPresenter.GetBarExadecimal()));
            emptyDotBack.SetStroke(1 * (int)Resources.DisplayMetrics.Density, Tools.GetColor(consumi2GPresenter.GetBarExadecimal()));
            emptyDotBack.SetColor((int)Tools.GetColor("#1A55BE5A"));

            bool anyConsumiReal = consumi2GPresenter.IsAnyReal(consumi2GMensili);
            bool anyConsumiEstimated = consumi2GPresenter.IsAnyEstimated(consumi2GMensili);
            bool validData = consumi2GPresenter.CheckValidData();

            // Dots and consumption block depend on NotAvailableConsumption, while the label and
            // current-consumption block depend on CheckValidData. The two checks are separate and
            // can differ.
            dotsContainer.Visibility = consumi2GPresenter.NotAvailableConsumption() ? ViewStates.Gone : ViewStates.Visible;

            consumiContainer.Visibility = consumi2GPresenter.NotAvailableConsumption() ? ViewStates.Gone : ViewStates.Visible;

            consumptionNotAvailableLabel.Visibility = validData ? ViewStates.Gone : ViewStates.Visible;

            consumiAttualiContainer.Visibility = validData ? ViewStates.Visible : ViewStates.Gone;

            // Example: validData false shows the not-available label, hides the
            // current-consumption container and draws the update date at 12 in bold; true gives 15
            // and normal weight.
            updateDataLabel.TextSize = validData ? 15 : 12;

            updateDataLabel.SetTypeface(null, validData ? TypefaceStyle.Normal : TypefaceStyle.Bold);
            icGraphNotAvailble.Visibility = ViewStates.Gone;

            if (validData)
            {
                consumi2GMensiles = consumi2GPresenter.GetInvoiceCosumptions(consumi2GMensili);
                // A legend dot is dimmed to 0.3 alpha when the month has no entry of its kind,
                // e.g. only estimated days leaves the real-data dot faded.
                fullDotContainer.Alpha = !anyConsumiReal ? 0.3f : 1;
                emptyDotContainer.Alpha = !anyConsumiEstimated ? 0.3f : 1;
                consumiAttuali.Text = consumi2GPresenter.GetConsumption();
            }
            else
            {
                fullDotContainer.Alpha = 0.3f;
                emptyDotContainer.Alpha = 0.3f;
                // If the presenter reports neither error nor update state, the label keeps
                // whatever text it had before.
                if (consumi2GPresenter.InErrorData())
                {
                    consumptionNotAvailableLabel.TextFormatted = Tools.GetSpannedFromHtml(consumi2GPresenter.GetNotAvailableConsultation());
                }
                else if (consumi2GPresenter.InUpdateData())
                {
                    consumptionNotAvailableLabel.TextFormatted = Tools.GetSpannedFromHtml(consumi2GPresenter.GetInUpdateDataLabel());
                }
            }

            // With invalid data the chart still draws, using the presenter's placeholder list
            // together with the error and update flags passed next.
            var dataList = validData ? consumi2GMensiles : consumi2GPresenter.GetFakeInvoiceCosumptions();

            Grafico2GDays.SetData(dataList, consumi2GPresenter.GetBarExadecimal(), consumi2GPresenter.GeMonthDays(), consumi2GPresenter.InErrorData(), consumi2GPresenter.InUpdateData(), this, daySelected);
        }

        /// <summary>
        /// Switches to hour mode. The info button becomes Invisible rather than Gone, so it keeps
        /// its layout space while the daily chart and update label are removed.
        /// </summary>
        private void LoadDataHourConsumptions(List<Consumi2GOrari> hourConsumption, string dayConsumption)
        {
            Grafico2GHours.Visibility = ViewStates.Visible;
            Grafico2GDays.Visibility = ViewStates.Gone;
            updateDataLabel.Visibility = ViewStates.Gone;
            infoImage.Visibility = ViewStates.Invisible;

            // Legend alpha here comes from the presenter's hourly checks, not from the list passed
            // in.
            bool anyConsumiReal = consumi2GPresenter.IsAnyHourReal();
            bool anyConsumiEstimated = consumi2GPresenter.IsAnyHourEstimated();

            fullDotContainer.Alpha = !anyConsumiReal ? 0.3f : 1;
            emptyDotContainer.Alpha = !anyConsumiEstimated ? 0.3f : 1;

            ChangeBackgorundColor(fullDot.Background.Mutate(), consumi2GPresenter.GetHourBarExadecimal());

            GradientDrawable emptyDotBack = (GradientDrawable)emptyDot.Background.Mutate();
            emptyDotBack.SetColor((int)Tools.GetColor(consumi2GPresenter.GetHourBarExadecimal()));
            emptyDotBack.SetStroke(1 * (int)Resources.DisplayMetrics.Density, Tools.GetColor(consumi2GPresenter.GetBarExadecimal()));
            emptyDotBack.SetColor((int)Tools.GetColor("#1A008757"));

            // The hourly chart gets a fixed colour and 24 bars, one per hour. The header text
            // switches to the daily summary label from the app configuration.
            Grafico2GHours.SetData(hourConsumption, "#008757", 24, this);
            consumoTotaleLabel.Text = SessionManager.Instance.AppConfig.app.consumi2G.consumoGiornoRiepilogo;
            consumiAttuali.Text = dayConsumption;
        }

        public void OnCalendarClicked()
        {
            consumi2GPresenter.OnCalendarClicked();
        }

        /// <summary>
        /// The presenter's calendar is serialized into the intent. Starting it from the fragment
        /// with CODE routes the result back to this fragment's OnActivityResult.
        /// </summary>
        public void OpenCalendar()
        {
            var intent = new Intent(CrossCurrentActivity.Current.Activity, typeof(CalendarList2GActivity));
            intent.PutExtra(KEY_MONTHS_LIST, Newtonsoft.Json.JsonConvert.SerializeObject(consumi2GPresenter.GetCalendario()));
            StartActivityForResult(intent, CODE);
            ((BaseActivity)CrossCurrentActivity.Current.Activity).OverridePendingTransition(Resource.Animation.slide_up1, Resource.Animation.slide_up2);
        }

        /// <summary>
        /// A month is applied only when both the month and its index are present. A missing index
        /// extra falls back to 0.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == CODE)
            {
                if (data != null)
                {
                    if (data.HasExtra(KEY_MONTH_SELECTED))
                    {
                        if (data.HasExtra(KEY_INDEX_MONTH_SELECTED))
                        {
                            var month = Newtonsoft.Json.JsonConvert.DeserializeObject<Subscription.Model.CalendarModel>(data.GetStringExtra(KEY_MONTH_SELECTED));
                            var index = data.GetIntExtra(KEY_INDEX_MONTH_SELECTED, 0);
                            // The presenter call is posted to the current thread's looper with a
                            // 200 ms delay, so it runs after this result callback has returned.
                            Handler handler = new Handler();
                            Action action = () =>
                            {
                                consumi2GPresenter.MonthTappedFromCalendar(month, index);
                            };
                            handler.PostDelayed(action, 200);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Day and hour bar taps go to the presenter unchanged; the presenter decides what the
        /// screen shows next.
        /// </summary>
        public void OnDayBarTapped(int index)
        {
            consumi2GPresenter.ManageBarClick(index);
        }

        public void OnHourBarTapped(int index)
        {
            consumi2GPresenter.ManageHourBarClick(index);
        }

        public void ShowCTACalendar(string label)
        {
            monthSelector2GConsumption.SetCtaHourLabel(label);
        }

        public void SetTitle(string title)
        {
            titleTv.Text = title;
        }

        public void SetDescription(string description)
        {
            descriptionTv.Text = description;
        }

        public void LoadHourGraph(List<Consumi2GOrari> lists, string dayConsumption)
        {
            LoadDataHourConsumptions(lists, dayConsumption);
        }

        public void LoadMonthGraph(List<Consumi2GMensile> consumiMensili)
        {
            LoadDataMonthConsumptions(consumiMensili, SessionManager.Instance.IndexDayConsumi2GSelected);
        }

        /// <summary>
        /// Replaces both charts, the legend and the consumption block with the not-available icon
        /// and HTML text. A later LoadDataMonthConsumptions hides the icon and text again.
        /// </summary>
        public void LoadGraphNotAvailable()
        {
            icGraphNotAvailble.Visibility = ViewStates.Visible;
            graphNotAvailableTv.Visibility = ViewStates.Visible;
            graphNotAvailableTv.TextFormatted = Tools.GetSpannedFromHtml(consumi2GPresenter.GetNotAvailableConsumption());
            consumiContainer.Visibility = ViewStates.Gone;
            Grafico2GDays.Visibility = ViewStates.Gone;
            Grafico2GHours.Visibility = ViewStates.Gone;
            consumptionNotAvailableLabel.Visibility = ViewStates.Gone;
            consumptionNotAvailableLabel.Visibility = ViewStates.Gone;
            dotsContainer.Visibility = ViewStates.Gone;
        }

        public void EnableArrowLeft(bool enable)
        {
            monthSelector2GConsumption.SetLeftArrowVisbility(enable);
        }

        public void EnableArrowRight(bool enable)
        {
            monthSelector2GConsumption.SetRightArrowVisbility(enable);
        }

        /// <summary>
        /// The calendar CTA and the down arrow are shown as mutually exclusive: one is visible only
        /// when the other is hidden.
        /// </summary>
        public void SetVisibilityCTACalendar(bool isVisible)
        {
            monthSelector2GConsumption.SetVisibilityCTACalendar(isVisible);
            monthSelector2GConsumption.SetDownArrowVisibility(!isVisible);
        }

        public void SetMonthLabel(string day, bool isSmall)
        {
            monthSelector2GConsumption.SetMonthLabel(day, isSmall);
        }

        public void ArrowTappedLeft()
        {
            consumi2GPresenter.ArrowTappedLeft();
        }

        public void ArrowTappedRight()
        {
            consumi2GPresenter.ArrowTappedRight();
        }

        public void SetCalendarModel(string currentMonth)
        {
            monthSelector2GConsumption.SetCurrentMonthLabel(currentMonth);
        }

        public void SetVisibilityHourLabel(string text, bool isVisibile)
        {
            monthSelector2GConsumption.SetVisibilityHourLabel(text, isVisibile);
        }

        /// <summary>
        /// The chart's selection index and the presenter's bar index differ by one. For example,
        /// index 4 selects chart position 5 while the presenter handles bar 4.
        /// </summary>
        public void ManageDayArrow(int index)
        {
            Grafico2GDays.ChangeSelectedIndex(index + 1);
            consumi2GPresenter.ManageBarClick(index);
        }

        public void OnDayCloseToolTip()
        {
            consumi2GPresenter.ManageTooltipClick();
        }

        public void OnHourCloseToolTip()
        {
            consumi2GPresenter.ManageTooltipHourClick();
        }

        /// <summary>
        /// Same one-off pairing as ManageDayArrow, applied to the hourly chart and the presenter's
        /// hour handler.
        /// </summary>
        public void ManageHourArrow(int index)
        {
            Grafico2GHours.ChangeSelectedIndex(index + 1);
            consumi2GPresenter.ManageHourBarClick(index);
        }

        public void CTACalendarClicked()
        {
            consumi2GPresenter?.CTACalendarTapped();
        }

        /// <summary>
        /// The selector takes a disabled flag, so the value is inverted: EnableMonthButton(true)
        /// calls DisabledCalendar(false).
        /// </summary>
        public void EnableMonthButton(bool isEnable)
        {
            monthSelector2GConsumption.DisabledCalendar(!isEnable);
        }

        public void ShowMonthCalendarButton(bool isVisible)
        {
            monthSelector2GConsumption.SetDownArrowVisibility(isVisible);
        }

        /// <summary>
        /// The overlay opens after a 250 ms delay. The check runs inside the action because the
        /// fragment can be detached during the wait, and then nothing is started.
        /// </summary>
        public void GoToOverlayDisservice()
        {
            Handler handler = new Handler();
            Action action = () =>
            {
                if (Activity == null || !IsAdded)
                    return;
                var intent = new Intent(Activity, typeof(Overlay2GConsumptionActivity));
                StartActivity(intent);
                ((BaseActivity)Activity).OverridePendingTransition(Resource.Animation.slide_up1, Resource.Animation.slide_up2);
            };
            handler.PostDelayed(action, 250);
        }

        public void SetCardVisibility(bool isVisible)
        {
            sezioneNuoveOpportunita.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// The header, description and CTA strings are parsed as HTML before display.
        /// </summary>
        public void SetCardComponent(string description, string cta, string gradientStart, string gradientEnd, string cardTitleS)
        {
            sezioneNuoveOpportunitaHeader.TextFormatted = Tools.GetSpannedFromHtml(cardTitleS);
            cardTitle.TextFormatted = Tools.GetSpannedFromHtml(description);
            cardCta.TextFormatted = Tools.GetSpannedFromHtml(cta);
        }

        /// <summary>
        /// Pushes a new support fragment into the SUPPORTO tab through the hosting BaseActivity.
        /// </summary>
        public void GoToSupporto()
        {
            ((BaseActivity)Activity).PushFragmentInTab(Supporto2GFragment.CreateInstance(), Tabs.SUPPORTO);
        }

        /// <summary>
        /// A review is requested only when the remote configuration flag for 2G consumption on
        /// Android is set. A failure is logged and not rethrown, so the returned task still
        /// completes normally.
        /// </summary>
        public async Task ShowInAppReview()
        {
            if (SessionManager.Instance.AppConfig.app.inappreview.consumi2GAndroid)
            {
                try
                {
                    await CrossStoreReview.Current.RequestReview(false);
                }
                catch (System.Exception ex)
                {
                    Logger.Log(ex);
                }
            }

        }

        /// <summary>
        /// Toggles the root container's Clickable flag.
        /// </summary>
        public void EnableView(bool enable)
        {
            rootView.Clickable = enable;
        }
    }
}
