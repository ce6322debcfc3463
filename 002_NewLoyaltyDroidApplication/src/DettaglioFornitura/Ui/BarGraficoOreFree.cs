/*
 * Draws one day's hourly bars on a Canvas. SetDataFree stores the values, the mode, the two
 * colours and the free band, then invalidates the view so that Android calls OnDraw. OnDraw scales
 * every bar against the largest value and picks each bar's colour through IsFreeSlot, using the
 * bar's position as its hour.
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
    /// Hourly consumption bars of one day; the hours from inizioSlotFree up to fineSlotFree are
    /// drawn in the free-hours colour, the others in the normal one. In load mode no bars show.
    /// </summary>
    public class BarGraficoOreFree : View
    {
        private readonly Paint paint = new Paint();
        private List<float> values = new List<float>();
        private bool isModeLoad;
        private string coloreOre, coloreOreFree;
        private int inizioSlotFree, fineSlotFree;

        public BarGraficoOreFree(Context context) : base(context)
        {
        }

        public BarGraficoOreFree(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetDataFree(List<float> values, bool isModeLoad, string msg, string coloreOre, string coloreOreFree, int inizioSlotFree, int fineSlotFree, int indicePartenza)
        {
            // A null list becomes empty, so OnDraw's Count check returns early instead of reaching
            // values.Max(), which throws on an empty sequence.
            this.values = values ?? new List<float>();
            this.isModeLoad = isModeLoad;
            this.coloreOre = coloreOre;
            this.coloreOreFree = coloreOreFree;
            this.inizioSlotFree = inizioSlotFree;
            this.fineSlotFree = fineSlotFree;
            // Invalidate schedules a redraw; without it the new data would appear only after some
            // unrelated redraw.
            Invalidate();
        }

        private bool IsFreeSlot(int hour)
        {
            // The range is half-open: with inizioSlotFree 8 and fineSlotFree 20, hours 8 to 19 are
            // free and hour 20 is not; when fineSlotFree is not above inizioSlotFree, no hour is
            // free.
            return hour >= inizioSlotFree && hour < fineSlotFree;
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            if (isModeLoad || values.Count == 0)
            {
                return;
            }
            // The 0.1 floor keeps the division in DrawRect defined: if every value is 0, max is
            // 0.1 and each bar's top is Height, so it has zero height.
            float max = Math.Max(values.Max(), 0.1f);
            // Every value gets an equal slice of the width, for example 480 px over 24 values
            // gives 20 px per bar.
            float width = (float)Width / values.Count;
            for (int i = 0; i < values.Count; i++)
            {
                paint.Color = Tools.GetColor(IsFreeSlot(i) ? coloreOreFree : coloreOre);
                // The top is Height * (1 - value / max): with value 3, max 6 and Height 200, the
                // bar runs from 100 down to 200. The right edge stops 2 px short to leave a gap
                // between bars.
                canvas.DrawRect(new RectF(i * width, Height * (1 - values[i] / max), (i + 1) * width - 2, Height), paint);
            }
        }
    }
}
