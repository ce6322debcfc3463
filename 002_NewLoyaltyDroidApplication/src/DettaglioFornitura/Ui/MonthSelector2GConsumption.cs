using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Utility;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    /// <summary>
    /// Month or day selector of the 2G consumption page: arrows to the previous and next period, the
    /// period label with the down arrow that opens the calendar, the hour label and the CTA that
    /// switches between daily and hourly use. Taps go to the calendar listener.
    /// </summary>
    public class MonthSelector2GConsumption : LinearLayout, View.IOnClickListener
    {
        TextView monthTv, currentMonthTv, hourTv, ctaCalendarTv;
        ImageView leftArrowIv, rightArrowIv, downArrowIv;
        View monthContainer;
        IOn2GConsumptionCalendar listener;

        public interface IOn2GConsumptionCalendar
        {
            void OnCalendarClicked();
            void ArrowTappedLeft();
            void ArrowTappedRight();
            void CTACalendarClicked();
        }

        public MonthSelector2GConsumption(Context context) : base(context)
        {
            Initialize();
        }

        public MonthSelector2GConsumption(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        void Initialize()
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.view_month_selector_2g, this, true);

            monthContainer = FindViewById<View>(Resource.Id.monthContainer);
            monthTv = FindViewById<TextView>(Resource.Id.monthTv);
            currentMonthTv = FindViewById<TextView>(Resource.Id.currentMonthTv);
            hourTv = FindViewById<TextView>(Resource.Id.hourTv);
            ctaCalendarTv = FindViewById<TextView>(Resource.Id.ctaCalendarTv);
            leftArrowIv = FindViewById<ImageView>(Resource.Id.leftArrowIv);
            rightArrowIv = FindViewById<ImageView>(Resource.Id.rightArrowIv);
            downArrowIv = FindViewById<ImageView>(Resource.Id.downArrowIv);

            monthContainer.SetOnClickListener(this);
            leftArrowIv.SetOnClickListener(this);
            rightArrowIv.SetOnClickListener(this);
            ctaCalendarTv.SetOnClickListener(this);
        }

        public void SetOnCalendarListener(IOn2GConsumptionCalendar listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// isSmall shows the label in the smaller text used while an hour is selected.
        /// </summary>
        public void SetMonthLabel(string label, bool isSmall)
        {
            monthTv.Text = label;
            monthTv.TextSize = isSmall ? 14 : 18;
        }

        public void SetCurrentMonthLabel(string label)
        {
            currentMonthTv.Text = label;
        }

        public void SetCtaHourLabel(string label)
        {
            ctaCalendarTv.TextFormatted = Tools.GetSpannedFromHtml(label);
        }

        public void SetVisibilityCTACalendar(bool isVisible)
        {
            ctaCalendarTv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        public void SetVisibilityHourLabel(string text, bool isVisible)
        {
            hourTv.Text = text;
            hourTv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        public void SetDownArrowVisibility(bool isVisible)
        {
            downArrowIv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// A hidden arrow keeps its space, so the label does not move.
        /// </summary>
        public void SetLeftArrowVisbility(bool isVisible)
        {
            leftArrowIv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Invisible;
        }

        public void SetRightArrowVisbility(bool isVisible)
        {
            rightArrowIv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Invisible;
        }

        /// <summary>
        /// A disabled calendar is dimmed and its label no longer opens it.
        /// </summary>
        public void DisabledCalendar(bool isDisabled)
        {
            monthContainer.Enabled = !isDisabled;
            monthContainer.Alpha = isDisabled ? 0.4f : 1;
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.monthContainer && monthContainer.Enabled)
            {
                listener?.OnCalendarClicked();
            }
            else if (v.Id == Resource.Id.leftArrowIv)
            {
                listener?.ArrowTappedLeft();
            }
            else if (v.Id == Resource.Id.rightArrowIv)
            {
                listener?.ArrowTappedRight();
            }
            else if (v.Id == Resource.Id.ctaCalendarTv)
            {
                listener?.CTACalendarClicked();
            }
        }
    }
}
