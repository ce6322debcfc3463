/*
 * Draws bars from values and reals and turns a tap into a bar index. SetBars stores the data and
 * invalidates the view. OnDraw spreads the bar slots across the width and dims every bar except
 * the selected one. OnTouchEvent maps the touch's x to the same slot, updates selectedIndex
 * through ChangeSelectedIndex, then calls OnBarTapped or OnCloseToolTip for the subclass. The slot
 * count can exceed the data, leaving empty slots at the right.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using NewLoyalty.Droid.Application.Utility;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    /// <summary>
    /// Bar chart shared by the 2G day and hour charts. Real readings are filled bars, estimated
    /// ones outlined. The selected index is one higher than the bar it selects, 0 meaning none; a
    /// tap selects a bar, and a tap on the selected bar closes its tooltip.
    /// </summary>
    public abstract class Grafico2GBase : View
    {
        private readonly Paint paint = new Paint();
        private List<float> values = new List<float>();
        /// <summary>
        /// This list must be at least as long as values, because OnDraw reads reals[i] for each
        /// value.
        /// </summary>
        private List<bool> reals = new List<bool>();
        private int bars;
        private bool touchable;
        private string barColor;
        private int selectedIndex;

        protected Grafico2GBase(Context context) : base(context)
        {
        }

        protected Grafico2GBase(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected void SetBars(List<float> values, List<bool> reals, string barColor, int bars, bool touchable, int selectedIndex)
        {
            this.values = values;
            this.reals = reals;
            this.barColor = barColor;
            // Max gives every value a slot even when the caller's count is smaller; monthDays 30
            // with 12 values gives 30 slots, and the last 18 stay empty.
            this.bars = Math.Max(bars, values.Count);
            this.touchable = touchable;
            this.selectedIndex = selectedIndex;
            Invalidate();
        }

        /// <summary>
        /// Callers can move or clear the selection without new data; this raises no tap callback.
        /// </summary>
        public void ChangeSelectedIndex(int index)
        {
            selectedIndex = index;
            Invalidate();
        }

        protected abstract void OnBarTapped(int bar);

        protected abstract void OnCloseToolTip();

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            if (bars == 0)
            {
                return;
            }
            // With no values, max falls back to 1 and the loop draws nothing. The 0.1 floor keeps
            // the division defined when every value is 0.
            float max = values.Count > 0 ? Math.Max(values.Max(), 0.1f) : 1;
            float width = (float)Width / bars;
            paint.Color = Tools.GetColor(barColor);
            for (int i = 0; i < values.Count; i++)
            {
                // A selectedIndex of 3 keeps bar 2 fully opaque and draws the others at alpha 80
                // of 255; 0 keeps every bar opaque.
                paint.Alpha = selectedIndex == 0 || selectedIndex == i + 1 ? 255 : 80;
                // Real readings are filled, and estimated ones are only outlined.
                paint.SetStyle(reals[i] ? Paint.Style.Fill : Paint.Style.Stroke);
                canvas.DrawRect(new RectF(i * width, Height * (1 - values[i] / max), (i + 1) * width - 2, Height), paint);
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down && touchable && bars > 0 && Width > 0)
            {
                // The slot width matches OnDraw's, so with Width 300 and 30 bars each slot is 10
                // px, and x = 47 gives bar 4.
                int bar = (int)(e.GetX() / ((float)Width / bars));
                // Taps on empty trailing slots are not handled here.
                if (bar >= 0 && bar < values.Count)
                {
                    if (selectedIndex == bar + 1)
                    {
                        // The selection changes before the callback, so the redraw is already
                        // scheduled when the listener reacts.
                        ChangeSelectedIndex(0);
                        OnCloseToolTip();
                    }
                    else
                    {
                        ChangeSelectedIndex(bar + 1);
                        OnBarTapped(bar);
                    }
                    return true;
                }
            }
            // Other actions, and any touch while not touchable, get View's default handling.
            return base.OnTouchEvent(e);
        }
    }
}
