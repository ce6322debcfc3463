/*
 * Compound header for a day view: it inflates its own layout, keeps references to the day label,
 * subtitle, arrow buttons and info button, and routes taps to a GetInfoFromPresenter that
 * PopulateView creates. The public setters change the shown day text, the subtitle and the arrow
 * states. ShowCalendar opens CalendarActivity from whatever activity is current. PopulateView has
 * to run before any tap is handled, since OnClick calls into the presenter it creates.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.OreFree.MVP;
using NewLoyalty.OreFree.Utilities;
using Plugin.CurrentActivity;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class HeaderDaySelectOreFree : LinearLayout, View.IOnClickListener,IHeader
    {
        private TextView headerTv;
        private ImageButton next, previous;
        private ImageButton info;
        private TextView formatted_day, fascia_free, todayTextView;
        private RelativeLayout relInfo;
        public const int CONFERMA_REQUEST = 900;

        public HeaderDaySelectOreFree(Context context) : base(context)
        {
            Initialize(context);
        }

        public HeaderDaySelectOreFree(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // Inflating with attachToRoot true makes the layout's views children of this
            // LinearLayout. That is why InitUiRefs can find them through this view's FindViewById,
            // and why it must run after this line.
            LayoutInflater.From(Context).Inflate(Resource.Layout.header_day_select_ore_free, this, true);
            InitUiRefs();
            ConfigUiRefs();
        }

        private void InitUiRefs()
        {
            headerTv = FindViewById<TextView>(Resource.Id.my_supply_t);
            next = FindViewById<ImageButton>(Resource.Id.button_grafico_r);
            previous = FindViewById<ImageButton>(Resource.Id.button_grafico_l);
            formatted_day = FindViewById<TextView>(Resource.Id.formatted_day);
            fascia_free = FindViewById<TextView>(Resource.Id.fascia_free);
            // This uses the same id as formatted_day, so both fields hold one TextView, and the
            // title SetHeader writes ends up in that view.
            todayTextView = FindViewById<TextView>(Resource.Id.formatted_day);
            info = FindViewById<ImageButton>(Resource.Id.header_info);
            relInfo = FindViewById<RelativeLayout>(Resource.Id.rel_info);
        }

        private void ConfigUiRefs()
        {
            next.SetOnClickListener(this);
            previous.SetOnClickListener(this);
            todayTextView.SetOnClickListener(this);
            info.SetOnClickListener(this);
            fascia_free.SetOnClickListener(this);
            formatted_day.SetOnClickListener(this);
        }

        
        private GetInfoFromPresenter presenter;

        public void PopulateView(Card card, string title, bool isVisibleInfo)
        {
            // A presenter is fetched on every call, bound to this view and the given card.
            presenter = GetInfoFromPresenter.Instance(this, card);

            // When DataFormatter already holds a selected calendar day the presenter is resumed;
            // otherwise OnViewReady is called instead.
            if (DataFormatter.CalendardaySelected != null)
            {
                presenter.OnResume();
            }
            else
            {
                presenter.OnViewReady();
            }

            info.Visibility = isVisibleInfo ? ViewStates.Visible : ViewStates.Gone;
            headerTv.Text = title;
        }
        
        /// <summary>
        /// presenter is assigned only in PopulateView, so that call has to come first. Taps on ids
        /// not listed below are ignored.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.button_grafico_r:
                    presenter.TapCalendar(TypeDay.NextDay);
                    break;

                case Resource.Id.button_grafico_l:
                    presenter.TapCalendar(TypeDay.PreviewDay);
                    break;

                case Resource.Id.header_info:
                    presenter.TapInfo(TypeInfo.INFO_CALENDARIO);
                    break;

                // Tapping either the subtitle or the day text sends the same CalendarDay request.
                case Resource.Id.fascia_free:
                case Resource.Id.formatted_day:
                    presenter.TapCalendar(TypeDay.CalendarDay);
                    break;
            }
        }

        public void SetHeader(string title, string subTitle)
        {
            todayTextView.Text = title;
            fascia_free.Text = subTitle;
        }

        /// <summary>
        /// Disabled arrows are not hidden: they stay visible with the disabled drawable, and both
        /// buttons are made visible on every call.
        /// </summary>
        public void SetButtonDayGrafico(bool leftEnableButton, bool rightEnableButton)
        {
            previous.Enabled = leftEnableButton;
            next.Enabled = rightEnableButton;
            previous.SetBackgroundResource(leftEnableButton ? Resource.Drawable.bt_left_grafico : Resource.Drawable.bt_left_grafico_disabled);
            next.SetBackgroundResource(rightEnableButton ? Resource.Drawable.bt_right_grafico : Resource.Drawable.bt_right_grafico_disabled);
            previous.Visibility = ViewStates.Visible;
            next.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// The intent is built from, and started on, the activity that CrossCurrentActivity reports
        /// as current, which must be a BaseActivity for the casts to hold. left_in and right_out
        /// animate the switch.
        /// </summary>
        public void ShowCalendar()
        {
            var intent =
                new Intent((BaseActivity)CrossCurrentActivity.Current.Activity,
                    typeof(Activity.CalendarActivity));

            ((BaseActivity)CrossCurrentActivity.Current.Activity).StartActivity(intent);
            ((BaseActivity)CrossCurrentActivity.Current.Activity).OverridePendingTransition(Resource.Animation.left_in, Resource.Animation.right_out);
        }
    }
}
