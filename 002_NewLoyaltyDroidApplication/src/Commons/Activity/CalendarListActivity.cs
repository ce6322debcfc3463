/*
 * Shows a list of months passed in by the caller and returns the one the user taps. OnCreate
 * deserializes the month list from a JSON intent extra, looks up the views, and calls Bind on a
 * CalendarListPresenter that receives this activity as its view. Through the ICalendarList methods
 * it fills the title and description and, in OnViewReady, attaches the list adapter and the close
 * listener. A tapped month is serialized back to JSON as the activity result before the screen
 * closes.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Fragment = AndroidX.Fragment.App.Fragment;
using Java.Lang;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.FornitureDetail.Presenter;
using NewLoyalty.Subscription.Model;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.Commons.Activity
{
	[global::Android.App.Activity(Theme = "@style/AppTheme.Transparent")]
	public class CalendarListActivity : BaseActivity, View.IOnClickListener, CalendarListAdapter.IOnMonthListener,CalendarListPresenter.ICalendarList
	{
		/// <summary>
		/// Intent extra keys: KEY_MONTHS_LIST carries the incoming JSON month list, and
		/// KEY_MONTH_SELECTED carries the chosen month in the result intent.
		/// </summary>
		private static string KEY_MONTH_SELECTED = "KEY_MONTH_SELECTED";
		private static string KEY_MONTHS_LIST = "KEY_MONTHS_LIST";
		private ImageView close;
		private RecyclerView recyclerView;
		private CalendarListAdapter listAdapter;
		private List<CalendarModel> calendarModels;
		private TextView titleTv;
		private TextView descriptionTv;


		private CalendarListPresenter calendarListPresenter;

		protected override bool SecureActivity
		{
			get { return false; }
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			this.SetContentView(Resource.Layout.activity_calendar_checkin);

			// Without this extra, calendarModels stays null, and that null is what OnViewReady
			// hands to the adapter.
			if (Intent.GetStringExtra(KEY_MONTHS_LIST) != null)
			{
				calendarModels = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CalendarModel>>(Intent.GetStringExtra(KEY_MONTHS_LIST));
			}

			calendarListPresenter = new CalendarListPresenter(this);
			close = FindViewById<ImageView>(Resource.Id.close);
			recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);
			
			titleTv = FindViewById<TextView>(Resource.Id.title_tv);
			descriptionTv = FindViewById<TextView>(Resource.Id.descriptionTv);

			// Bind comes after every view lookup, so any view callback the presenter makes from
			// Bind finds the fields assigned.
			calendarListPresenter.Bind();
		}

        protected override void OnResume()
        {
            base.OnResume();
            calendarListPresenter?.OnResume();
        }

        public void OnClick(View v)
		{
			// This listener is registered only on the close icon in OnViewReady; other view ids
			// are ignored.
			if (v.Id == Resource.Id.close)
			{
				OnBackPressed();
			}
		}
		public void OnMonthClicked(CalendarModel month)
		{
            calendarListPresenter?.TapMounth();
            // The presenter is told of the tap first, then the result is set before OnBackPressed,
            // so the caller receives Result.Ok with the month as JSON.
            Intent returnIntent = new Intent();
			returnIntent.PutExtra(KEY_MONTH_SELECTED, Newtonsoft.Json.JsonConvert.SerializeObject(month));
			SetResult(Result.Ok, returnIntent);
			OnBackPressed();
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
			LinearLayoutManager layoutManager = new LinearLayoutManager(this, LinearLayoutManager.Vertical, false);
			recyclerView.SetLayoutManager(layoutManager);
			listAdapter = new CalendarListAdapter(calendarModels, this);
			recyclerView.SetAdapter(listAdapter);
			close.SetOnClickListener(this);
		}

		/// <summary>
		/// The index is ignored; this path behaves exactly like OnMonthClicked.
		/// </summary>
		public void OnMonthClickedWithIndex(CalendarModel month, int index)
		{
			OnMonthClicked(month);
		}
	}
}
