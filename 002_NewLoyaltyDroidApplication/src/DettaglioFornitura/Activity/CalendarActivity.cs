/*
 * Hosts a calendar screen that PresenterCalendarioOreFree drives through SetHeaderDay, SetMesi,
 * SetFooterEnable, ReloadTable and ClosePage; the activity only forwards taps back to it. A tapped
 * day is remembered in selected and reported with TapCalendario. Conferma passes that last day to
 * TapConferma, while the close icon and the system back button both go to TapBack.
 */
using System.Collections.Generic;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.OreFree.Interactor;
using NewLoyalty.OreFree.MVP;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Activity
{
    /// <summary>
    /// The day picker of the Ore Free consumption graph, for PresenterCalendarioOreFree: the months with
    /// readings, one grid of days each; Conferma leaves the day in DataFormatter.CalendardaySelected,
    /// which the graph loads when the supply's detail is shown again.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CalendarActivity : BaseActivity, ICalendarioOreFree, View.IOnClickListener
    {
        private PresenterCalendarioOreFree presenter;
        private MonthAdapterOreFree adapter;
        private Giorno selected;
        private TextView titleTv;
        private LinearLayout daysLl;
        private RecyclerView monthsRv;
        private Button confirmBtn;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_calendar_ore_free);
            titleTv = FindViewById<TextView>(Resource.Id.title_tv);
            daysLl = FindViewById<LinearLayout>(Resource.Id.daysLl);
            monthsRv = FindViewById<RecyclerView>(Resource.Id.monthsRv);
            confirmBtn = FindViewById<Button>(Resource.Id.confirmBtn);
            FindViewById<ImageView>(Resource.Id.close).SetOnClickListener(this);
            confirmBtn.SetOnClickListener(this);
            presenter = new PresenterCalendarioOreFree(this);
            presenter.OnViewReady();
        }

        public void SetHeaderDay(List<string> days)
        {
            // Cleared first so repeated calls replace the weekday labels instead of appending to
            // them.
            daysLl.RemoveAllViews();
            foreach (var day in days)
            {
                daysLl.AddView(new TextView(this) { Text = day });
            }
        }

        public void SetMesi(List<Mese> mesi, string headerSection, string footerButton)
        {
            titleTv.Text = headerSection;
            confirmBtn.Text = footerButton;
            // A new adapter is built on each call. Its callback records the day before telling the
            // presenter, so Conferma reports the most recent tap.
            adapter = new MonthAdapterOreFree(mesi, giorno =>
            {
                selected = giorno;
                presenter.TapCalendario(giorno);
            });
            monthsRv.SetLayoutManager(new LinearLayoutManager(this));
            monthsRv.SetAdapter(adapter);
        }

        public void SetFooterEnable(bool isEnable)
        {
            confirmBtn.Enabled = isEnable;
        }

        public void ReloadTable()
        {
            // Does nothing until SetMesi has built the adapter.
            adapter?.NotifyDataSetChanged();
        }

        public void OnClick(View v)
        {
            // Only the confirm button and the close icon use this listener, so any other id is the
            // close icon; selected is null if no day has been tapped.
            if (v.Id == Resource.Id.confirmBtn)
                presenter.TapConferma(selected);
            else
                presenter.TapBack();
        }

        public override void OnBackPressed()
        {
            // The base method is not called, so the activity closes only when the presenter calls
            // ClosePage.
            presenter.TapBack();
        }

        public void ClosePage()
        {
            Finish();
            // The exit animation is set right after Finish so that the screen slides out.
            OverridePendingTransition(Resource.Animation.left_in, Resource.Animation.right_out);
        }
    }
}
