/*
 * Lets the user step through a list of months with previous and next arrows, and open a calendar
 * by tapping the month label. SetCalendarList supplies the list and shows the entry at the current
 * index. OnClick moves the index, updates the label, reports the new month to the IOnCalendar
 * listener, and lets SetCurrentMonth recompute arrow alpha. 'Next' moves toward index 0 and
 * 'previous' toward the last index; an arrow at its end is dimmed to 0.4 but stays enabled.
 * SetCurrentMonthAlpha dims and disables all controls on error.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Subscription.Model;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class MonthSelectorSubscriptionConsumptionView : LinearLayout, View.IOnClickListener
    {
        TextView monthSub;
        ImageView previous;
        ImageView next;
        View monthContainer;

        List<CalendarModel> calendarModels;
        /// <summary>
        /// Position in calendarModels of the month shown. It starts at 0, and OnClick and
        /// SetCurrentMonth keep it within the list bounds.
        /// </summary>
        int currentMonthIndex = 0;
        IOnCalendar onCalendar;

        public interface IOnCalendar
        {
            void OnCalendarClicked();
            void OnMonthChanged(CalendarModel monthSelected);
        }

        public MonthSelectorSubscriptionConsumptionView(Context context) : base(context)
        {
            Initialize(context);
        }

        public MonthSelectorSubscriptionConsumptionView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.view_month_selector_subscription_consumption, this, true);

            InitUiRefs(context);
        }

        void InitUiRefs(Context context)
        {
            monthSub = FindViewById<TextView>(Resource.Id.monthSub);
            previous = FindViewById<ImageView>(Resource.Id.previous);
            next = FindViewById<ImageView>(Resource.Id.next);
            monthContainer = FindViewById<View>(Resource.Id.monthContainer);

            // This view is the click listener for all three controls, and OnClick tells them apart
            // by view Id.
            previous.SetOnClickListener(this);
            next.SetOnClickListener(this);
            monthContainer.SetOnClickListener(this);
        }

        /// <summary>
        /// The list must hold an entry at currentMonthIndex, which is 0 unless a month was already
        /// selected, or the indexing throws. Next is dimmed as it would be at index 0.
        /// </summary>
        public void SetCalendarList(List<CalendarModel> calendarModels)
        {
            this.calendarModels = calendarModels;
            monthSub.Text = calendarModels[currentMonthIndex].consumptionDetailLabel;
            next.Alpha = 0.4f;
        }

        /// <summary>
        /// onCalendar is called without a null check, so SetOnCalendarListener must be called
        /// before the first tap.
        /// </summary>
        public void OnClick(View v)
        {
            switch(v.Id)
            {
                case Resource.Id.next:
                    // Already at index 0: next stays dimmed and nothing else changes.
                    if(currentMonthIndex == 0) //significa che è il primo la cui il tasto next è disattivato
                    {
                        next.Alpha = 0.4f;
                        return;
                    }else if(currentMonthIndex > 0)
                    {
                        // Example: with three months at index 1, next moves to index 0 and reports
                        // that month. SetCurrentMonth then dims next and restores previous.
                        previous.Alpha = 1;
                        currentMonthIndex--;
                        monthSub.Text = calendarModels[currentMonthIndex].consumptionDetailLabel;
                        onCalendar.OnMonthChanged(calendarModels[currentMonthIndex]);
                        SetCurrentMonth(calendarModels[currentMonthIndex]);
                    }
                    break;
                case Resource.Id.previous:
                    // At the last index, previous is dimmed and nothing changes. Otherwise the
                    // index moves one step toward the end of the list.
                    if (currentMonthIndex == (calendarModels.Count - 1))
                    {
                        previous.Alpha = 0.4f;
                        return;
                    } else if(currentMonthIndex + 1 < calendarModels.Count)
                    {
                        currentMonthIndex++;
                        monthSub.Text = calendarModels[currentMonthIndex].consumptionDetailLabel;
                        next.Alpha = 1;
                        onCalendar.OnMonthChanged(calendarModels[currentMonthIndex]);
                        SetCurrentMonth(calendarModels[currentMonthIndex]);
                    }
                    break;
                case Resource.Id.monthContainer:
                    onCalendar.OnCalendarClicked();
                    break;
            }
        }

        /// <summary>
        /// Finds the month by consumptionDetailLabel. With duplicate labels the last match wins,
        /// and with no match the index stays as it was even though the label shows the given month.
        /// The last index dims previous, index 0 dims next, and a single-entry list dims both.
        /// </summary>
        public void SetCurrentMonth(CalendarModel currentMonth)
        {
            monthSub.Text = currentMonth.consumptionDetailLabel;
            for (int i = 0; i < calendarModels.Count; i++)
            {
                if (calendarModels[i].consumptionDetailLabel.Equals(currentMonth.consumptionDetailLabel))
                {
                    currentMonthIndex = i;
                }
            }
            if (currentMonthIndex == (calendarModels.Count - 1))
            {
                previous.Alpha = 0.4f;
            } else
            {
                previous.Alpha = 1;
            }
            if (currentMonthIndex == 0)
            {
                next.Alpha = 0.4f;
            } else
            {
                next.Alpha = 1;
            }
        }

        /// <summary>
        /// On error all three controls are dimmed and disabled. Otherwise they are re-enabled, and
        /// each arrow is dimmed only at its end as in SetCurrentMonth. calendarModels must already
        /// be set.
        /// </summary>
        public void SetCurrentMonthAlpha(bool inError)
        {
            monthContainer.Alpha = inError ? 0.4f : 1;
            monthContainer.Enabled = !inError ? true : false;
            
            if(inError || (currentMonthIndex == (calendarModels.Count - 1)))
            {
                previous.Alpha = 0.4f;
            }
            else
            {
                previous.Alpha = 1;
            }
            previous.Enabled = !inError ? true : false;
            if(inError || (currentMonthIndex == 0))
            {
                next.Alpha = 0.4f;
            }
            else
            {
                next.Alpha = 1;
            }
            next.Enabled = !inError ? true : false;
        }

        public void SetOnCalendarListener(IOnCalendar onCalendar)
        {
            this.onCalendar = onCalendar;
        }
    }
}
