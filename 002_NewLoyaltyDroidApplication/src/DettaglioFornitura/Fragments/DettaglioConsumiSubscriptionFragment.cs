/*
 * Shows one month of a subscription's daily consumption and keeps it in step with the month
 * picked. The Arguments bundle carries the first month's data as JSON, and OnBindReady draws it
 * once the presenter is bound. Every later month is fetched by the presenter, whether it comes
 * from the selector's arrows or from the list page's result. That data comes back through
 * GoToConsumptionDetail or GoToConsumptionDetailWithErrorOrUpdate. Both paths end in
 * ShowConsumption, which rebuilds the plan box, the totals and the chart. The days and lastDay
 * fields it sets are what ShowDay later reads to write each day's tooltip.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Commons.Activity;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.FornitureDetail.Presenter;
using NewLoyalty.Models.Alert;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Subscription.Model;
using NewLoyalty.Subscription.Rest;
using Newtonsoft.Json;
using static NewLoyalty.Forniture.Model.CardResponse;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// A subscription's consumption day by day in one month of the card's calendar, against the plan
    /// of that month; the arrows or the month list (CalendarListActivity) load another month. Code "0"
    /// means data, "-3" data being updated, anything else no data.
    /// </summary>
    public class DettaglioConsumiSubscriptionFragment : BaseFragment, IDettaglioConsumiSubscriptionView, MonthSelectorSubscriptionConsumptionView.IOnCalendar
    {
        /// <summary>
        /// Keys of the Arguments bundle; CreateInstance and OnViewCreated/OnBindReady must use the
        /// same strings.
        /// </summary>
        private const string KEY_CONSUMPTIONS = "KEY_CONSUMPTIONS";
        private const string KEY_RECAP = "KEY_RECAP";
        private const string KEY_CARD = "KEY_CARD";
        private const string KEY_START_DATE = "KEY_START_DATE";
        private const string KEY_END_DATE = "KEY_END_DATE";
        private const string KEY_CODE = "KEY_CODE";
        /// <summary>
        /// The month list is sent to CalendarListActivity under this key, and the month picked is
        /// read back under the next key in OnActivityResult.
        /// </summary>
        private const string KEY_MONTHS_LIST = "KEY_MONTHS_LIST";
        private const string KEY_MONTH_SELECTED = "KEY_MONTH_SELECTED";
        /// <summary>
        /// Tells the month list's answer apart in OnActivityResult from any other result this
        /// fragment gets.
        /// </summary>
        private const int REQUEST_CALENDAR = 1000;

        private DettaglioConsumiSubscriptionPresenter presenter;
        private Card card;
        private List<CalendarModel> calendar;
        /// <summary>
        /// Starts empty so a ShowDay call before any data finds zero days and writes an empty
        /// tooltip.
        /// </summary>
        private List<InvoiceConsumption> days = new List<InvoiceConsumption>();
        /// <summary>
        /// The last measured day is the anchor of the month shown; ShowDay rebuilds every day's
        /// date from it, and it stays DateTime.MinValue when there are no days.
        /// </summary>
        private DateTime lastDay;
        private TextView titleTv, descriptionTv, pianoTitleTv, pianoTv, consumptionTv, totalTv, thresholdTv, giornoTv;
        private View pianoContainer;
        private MonthSelectorSubscriptionConsumptionView monthSelector;
        private GraficoConsumiSubscription grafico;

        /// <summary>
        /// Everything is stored as strings (JSON for the objects) in Arguments, which Android keeps
        /// when the fragment is recreated; the values are read back only once the view exists.
        /// </summary>
        public static DettaglioConsumiSubscriptionFragment CreateInstance(List<SubscriptionDailyConsumption> consumptions, Recap recap, Card card, string startDate, string endDate, string code)
        {
            var args = new Bundle();
            args.PutString(KEY_CONSUMPTIONS, JsonConvert.SerializeObject(consumptions));
            args.PutString(KEY_RECAP, JsonConvert.SerializeObject(recap));
            args.PutString(KEY_CARD, JsonConvert.SerializeObject(card));
            args.PutString(KEY_START_DATE, startDate);
            args.PutString(KEY_END_DATE, endDate);
            args.PutString(KEY_CODE, code);
            return new DettaglioConsumiSubscriptionFragment { Arguments = args };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dettaglio_consumi_subscription, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The calendar of months comes from the card, so the selector and the list page offer
            // only the card's months.
            card = JsonConvert.DeserializeObject<Card>(Arguments.GetString(KEY_CARD));
            calendar = card.GetCalendario();
            titleTv = view.FindViewById<TextView>(Resource.Id.consumi_title_tv);
            descriptionTv = view.FindViewById<TextView>(Resource.Id.consumi_description_tv);
            monthSelector = view.FindViewById<MonthSelectorSubscriptionConsumptionView>(Resource.Id.consumi_month_selector);
            pianoContainer = view.FindViewById(Resource.Id.consumi_piano_container);
            pianoTitleTv = view.FindViewById<TextView>(Resource.Id.consumi_piano_title_tv);
            pianoTv = view.FindViewById<TextView>(Resource.Id.consumi_piano_tv);
            consumptionTv = view.FindViewById<TextView>(Resource.Id.consumi_consumption_tv);
            totalTv = view.FindViewById<TextView>(Resource.Id.consumi_total_tv);
            thresholdTv = view.FindViewById<TextView>(Resource.Id.consumi_threshold_tv);
            grafico = view.FindViewById<GraficoConsumiSubscription>(Resource.Id.consumi_grafico);
            giornoTv = view.FindViewById<TextView>(Resource.Id.consumi_giorno_tv);
            // Back pops this fragment from the activity's stack.
            view.FindViewById<ImageView>(Resource.Id.consumi_back_iv).Click += (sender, e) => ((BaseActivity)Activity).BackStackFragment();
            view.FindViewById<ImageView>(Resource.Id.consumi_info_iv).Click += (sender, e) => presenter.TapInfo();

            // The views are found before the presenter is made and bound, so any view callback it
            // makes finds them set.
            presenter = new DettaglioConsumiSubscriptionPresenter(this);
            presenter.Bind();
        }

        public override void OnResume()
        {
            base.OnResume();
            presenter.OnResume();
        }

        public void SetTitle(string title)
        {
            titleTv.Text = title;
        }

        public void SetDescription(string description)
        {
            // The description is HTML and is rendered as styled text.
            descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(description);
        }

        /// <summary>
        /// The month of the dates asked (else the most recent one) and the data handed in.
        /// </summary>
        public void OnBindReady()
        {
            // The listener and the month list are set before the presenter picks the starting
            // month, which may move the selector through SetCalendarModel.
            monthSelector.SetOnCalendarListener(this);
            monthSelector.SetCalendarList(calendar);
            // Missing dates reach the presenter as empty strings, not null.
            presenter.CheckMonthForStartingCalendar(calendar, Arguments.GetString(KEY_START_DATE) ?? string.Empty, Arguments.GetString(KEY_END_DATE) ?? string.Empty);
            // The first month is drawn from the data handed in, with no new call.
            ShowConsumption(JsonConvert.DeserializeObject<List<SubscriptionDailyConsumption>>(Arguments.GetString(KEY_CONSUMPTIONS)),
                JsonConvert.DeserializeObject<Recap>(Arguments.GetString(KEY_RECAP)), Arguments.GetString(KEY_CODE));
        }

        /// <summary>
        /// Every box is driven by the code: "0" means data, "-3" means an update is in progress,
        /// and other codes draw the no-data state. A null list or recap is replaced by an empty
        /// one, so an error redraw still clears the previous month.
        /// </summary>
        private void ShowConsumption(List<SubscriptionDailyConsumption> consumptions, Recap recap, string code)
        {
            consumptions = consumptions ?? new List<SubscriptionDailyConsumption>();
            recap = recap ?? new Recap();
            // A code the presenter finds valid but with no days is turned into "-1", which the
            // presenter then treats as a no-data code.
            code = presenter.CheckValidData(code) && consumptions.Count == 0 ? "-1" : code;
            // The plan box is shown or hidden by the code alone.
            pianoContainer.Visibility = presenter.CheckViewPianoVisibility(code) ? ViewStates.Visible : ViewStates.Gone;
            pianoTitleTv.Text = presenter.GetPlanTitle();
            pianoTv.Text = presenter.GetActivePlan(code, recap);
            // The presenter returns colour values, which Tools.GetColor turns into Android
            // colours; text and background both depend on the code and the recap.
            pianoTv.SetTextColor(Tools.GetColor(presenter.GetTextColorPlan(code, recap)));
            pianoTv.SetBackgroundColor(Tools.GetColor(presenter.GetBackgroundColorPlan(code, recap)));
            consumptionTv.Text = presenter.GetConsumption(code, recap);
            // The same colour value also goes to the chart below, so the bars match the
            // consumption text.
            consumptionTv.SetTextColor(Tools.GetColor(presenter.GetExadecimalConsumptionView(code, recap)));
            totalTv.Text = presenter.GetTotalConsumption(code, recap);
            thresholdTv.Text = presenter.GetThresholdText(code, recap);
            // Days are built only for valid data; any other code leaves the chart empty.
            days = presenter.CheckValidData(code) ? presenter.GetInvoiceCosumptions(consumptions) : new List<InvoiceConsumption>();
            // The last day measured is the one shown at first.
            lastDay = days.Count == 0 ? DateTime.MinValue : DataFormatter.TryParse(presenter.GetLastItem(code, consumptions).startDateConsumption, "dd.MM.yyyy");
            // The chart gets the month's length (0 when empty), the preselected index and ShowDay
            // as its callback. For example, a last measured day of 14 selects index 13.
            grafico.SetData(days, presenter.GetExadecimalConsumptionView(code, recap), days.Count == 0 ? 0 : presenter.GeMonthDays(), days.Count == 0 ? -1 : lastDay.Day - 1, ShowDay);
            // The tooltip opens on the same index the chart preselects, or is cleared with -1.
            ShowDay(days.Count == 0 ? -1 : lastDay.Day - 1);
        }

        /// <summary>
        /// The tooltip of a day of the chart (index day - 1; -1 none).
        /// </summary>
        private void ShowDay(int index)
        {
            // The date is rebuilt in lastDay's month as day index + 1. With lastDay on the 14th
            // and index 4, AddDays(4 + 1 - 14) = AddDays(-9) gives the 5th. Out-of-range indexes
            // give an empty text.
            giornoTv.Text = index < 0 || index >= days.Count ? string.Empty : lastDay.AddDays(index + 1 - lastDay.Day).ToString("dd.MM.yyyy") + ": " + days[index].consumptionTooltipString + " kWh";
        }

        public void ShowAlert(ConfermaModel confermaModel)
        {
            // The alert is started without a request code, so no answer comes back to this
            // fragment.
            var intent = new Intent(Activity, typeof(ConfermaActivity));
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(confermaModel));
            StartActivity(intent);
        }

        /// <summary>
        /// If the fragment is no longer attached, Activity is null and nothing happens.
        /// </summary>
        public void Loader(bool isShow)
        {
            (Activity as BaseActivity)?.Loader(isShow);
        }

        /// <summary>
        /// A month loaded with data is drawn with code "0".
        /// </summary>
        public void GoToConsumptionDetail(List<SubscriptionDailyConsumption> subscriptionDailyConsumptions, Recap recap)
        {
            ShowConsumption(subscriptionDailyConsumptions, recap, "0");
        }

        /// <summary>
        /// Moves only the selector's header; the data is loaded separately.
        /// </summary>
        public void SetCalendarModel(CalendarModel calendarModel)
        {
            monthSelector.SetCurrentMonth(calendarModel);
        }

        /// <summary>
        /// With null data, ShowConsumption swaps in empty lists, so the chart and tooltip are
        /// cleared and the code picks the message.
        /// </summary>
        public void GoToConsumptionDetailWithErrorOrUpdate(string code)
        {
            ShowConsumption(null, null, code);
        }

        public void OnCalendarClicked()
        {
            var intent = new Intent(Activity, typeof(CalendarListActivity));
            // The whole calendar goes to the list page, which answers through OnActivityResult
            // with REQUEST_CALENDAR.
            intent.PutExtra(KEY_MONTHS_LIST, JsonConvert.SerializeObject(calendar));
            StartActivityForResult(intent, REQUEST_CALENDAR);
        }

        public void OnMonthChanged(CalendarModel monthSelected)
        {
            // An analytics event is sent before the fetch for a month reached with the arrows.
            presenter.AnalitycsMese("consumi effettuati:frecce");
            // The month's start and end dates are used for the request; the redraw comes back
            // later through the view callbacks.
            presenter.CallGetDailyConsumption(card, monthSelected.startDate, monthSelected.endDate);
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only this request with an OK result and a month extra is handled. A null data gives
            // null from data?.HasExtra, which is not equal to true, so it is skipped.
            if (requestCode == REQUEST_CALENDAR && (Result)resultCode == Result.Ok && data?.HasExtra(KEY_MONTH_SELECTED) == true)
            {
                var month = JsonConvert.DeserializeObject<CalendarModel>(data.GetStringExtra(KEY_MONTH_SELECTED));
                // The selector is moved before the fetch, so its header already shows the month
                // being loaded.
                monthSelector.SetCurrentMonth(month);
                presenter.CallGetDailyConsumption(card, month.startDate, month.endDate);
            }
        }
    }
}
