/*
 * Reads the months as JSON from the starting intent and builds CalendarConsumi2GPresenter, which
 * fills the title and description through ICalendar2GConsumption. The list adapter and the close
 * listener are attached only when OnViewReady is called. A tapped month is serialised into the
 * result intent together with its index, and the activity returns Ok and finishes with a slide-up
 * animation. The close icon goes through OnBackPressed, so this class sets no result of its own on
 * that path.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Consumi2G;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.Subscription.Model;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.Commons.Activity
{
    /// <summary>
    /// Month picker of the 2G consumption page: the months come in KEY_MONTHS_LIST; the chosen one goes
    /// back to Consumi2GFragment in KEY_MONTH_SELECTED with its position in KEY_INDEX_MONTH_SELECTED.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme.Transparent", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CalendarList2GActivity : BaseActivity, View.IOnClickListener, CalendarListAdapter.IOnMonthListener, ICalendar2GConsumption
    {
        private const string KEY_MONTHS_LIST = "KEY_MONTHS_LIST";
        private const string KEY_MONTH_SELECTED = "KEY_MONTH_SELECTED";
        private const string KEY_INDEX_MONTH_SELECTED = "KEY_INDEX_MONTH_SELECTED";

        private ImageView close;
        private RecyclerView recyclerView;
        private TextView titleTv, descriptionTv;
        private List<CalendarModel> months;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_calendar_checkin);
            // A missing extra is read as an empty JSON array, so the adapter gets an empty list
            // rather than null.
            months = JsonConvert.DeserializeObject<List<CalendarModel>>(Intent.GetStringExtra(KEY_MONTHS_LIST) ?? "[]");
            close = FindViewById<ImageView>(Resource.Id.close);
            recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);
            titleTv = FindViewById<TextView>(Resource.Id.title_tv);
            descriptionTv = FindViewById<TextView>(Resource.Id.descriptionTv);
            // The views must already be found at this point, because the presenter's callbacks
            // write to these fields.
            new CalendarConsumi2GPresenter(this).Bind();
        }

        public void SetTitle(string title)
        {
            titleTv.Text = title;
        }

        public void SetDescription(string description)
        {
            descriptionTv.Text = description;
        }

        public void OnViewReady()
        {
            recyclerView.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Vertical, false));
            recyclerView.SetAdapter(new CalendarListAdapter(months, this));
            close.SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            OnBackPressed();
        }

        public void OnMonthClicked(CalendarModel month)
        {
            // IndexOf uses CalendarModel's equality to find the position. For the third month of
            // the list the index is 2, and a month that is not found sends -1.
            OnMonthClickedWithIndex(month, months.IndexOf(month));
        }

        public void OnMonthClickedWithIndex(CalendarModel month, int index)
        {
            var result = new Intent();
            // The month goes back as JSON, so the caller gets a deserialised copy and not this
            // same object.
            result.PutExtra(KEY_MONTH_SELECTED, JsonConvert.SerializeObject(month));
            result.PutExtra(KEY_INDEX_MONTH_SELECTED, index);
            // SetResult must come before Finish for the caller to receive the data. The transition
            // set after Finish replaces the default closing animation.
            SetResult(Result.Ok, result);
            Finish();
            OverridePendingTransition(Resource.Animation.slide_up1, Resource.Animation.slide_up2);
        }
    }
}
