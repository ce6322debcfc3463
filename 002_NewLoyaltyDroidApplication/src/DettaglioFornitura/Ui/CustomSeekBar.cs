/*
 * Draws a balance gauge over a SeekBar: a rounded track, a fill that grows from the centre to the
 * right for a positive balance or to the left for a negative one, and a vertical line at the
 * centre. SetComponentsView must run before the first draw, because OnDraw reads the saldo,
 * integerPart and cap that it stores. OnDraw then sets the progress so the thumb sits at the end
 * of the fill. Base drawing runs last, so the thumb appears over the custom shapes.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;
using NewLoyalty.Subscription.Rest;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class CustomSeekBar : SeekBar
    {
        private Context context;

        static readonly string DAY_AND_BAR_COLOR = "#7F7F7F";
        const int half_progress = 50;
        static readonly int CORNER_RADIUS_RECT = 20;
        static readonly int CORNER_RADIUS_RECT_INTERNAL = 0;
        RectF rect;
        Paint paint;
        int seekbar_height;
        BalanceFormatted saldo;
        Summary summary;
        int integerPart;
        int cap;
        Paint progressPaint;

        public CustomSeekBar(Context context) : base(context) { }

        /// <summary>
        /// Only this constructor prepares context, rect and both paints, which OnDraw and
        /// SetComponentsView use. Inflation from a layout file goes through this (Context,
        /// IAttributeSet) constructor.
        /// </summary>
        public CustomSeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.context = context;
            rect = new RectF();
            paint = new Paint();
            seekbar_height = 20;

            progressPaint = new Paint();
            progressPaint.SetStyle(Paint.Style.FillAndStroke);
            progressPaint.Color = Color.ParseColor(DAY_AND_BAR_COLOR);
            progressPaint.StrokeWidth = 3f;
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        public override void SetProgress(int progress, bool animate)
        {
            base.SetProgress(progress, animate);
        }

        protected override void OnDraw(Canvas canvas)
        {
            rect.Set(0, MeasuredHeight / 2 - seekbar_height / 2, MeasuredWidth, MeasuredHeight / 2 + seekbar_height / 2);
            paint.Color = context.Resources.GetColor(Resource.Color.csb_base_color);
            canvas.DrawRoundRect(rect, CORNER_RADIUS_RECT, CORNER_RADIUS_RECT, paint);

            if (saldo.isPositive && integerPart != 0 && cap != 0)
            {
                // Example: width 400, integerPart 50, cap 100 gives a fill from 198 to 200 +
                // 50*200/100 = 300. A cap of 0 is drawn as a zero balance, since this is
                // integer division.
                rect.Set(MeasuredWidth / 2 - 2, MeasuredHeight / 2 - seekbar_height / 2, ((MeasuredWidth / 2f) + (float)((integerPart * (MeasuredWidth / 2)) / (cap))), MeasuredHeight / 2f + seekbar_height / 2);
                paint.Color = Color.ParseColor(saldo.textColor);
                canvas.DrawRoundRect(rect, CORNER_RADIUS_RECT_INTERNAL, CORNER_RADIUS_RECT_INTERNAL, paint);
                // Converts the fill's right edge into progress: with width 400 and right 300,
                // 300*100/400 = 75, plus 1 gives 76.
                SetProgress(((int)rect.Right * 100 / MeasuredWidth) + 1, false);
            }
            else if (!saldo.isPositive && integerPart != 0 && cap != 0)
            {
                // Mirrors the positive case to the left. Width 400, integerPart 50 and cap 100
                // give a left edge of 200 - 50*200/100 = 100, with the right edge 2 pixels past
                // the centre.
                rect.Set(MeasuredWidth / 2f - (float)((integerPart * (MeasuredWidth / 2)) / (cap)), MeasuredHeight / 2f - seekbar_height / 2, MeasuredWidth / 2 + 2, MeasuredHeight / 2f + seekbar_height / 2);
                paint.Color = Color.ParseColor(saldo.textColor);
                canvas.DrawRoundRect(rect, CORNER_RADIUS_RECT_INTERNAL, CORNER_RADIUS_RECT_INTERNAL, paint);
                // A left edge of 100 on width 400 gives 100*50/200 = 25, minus 1, so progress 24.
                SetProgress(((int)rect.Left * half_progress / (MeasuredWidth / 2)) - 1, false);
            }
            else
            {
                // A zero balance, an unparsable value or a cap of 0 puts the thumb at the centre
                // and draws a zero-width rectangle there.
                SetProgress(half_progress, false);
                rect.Set(MeasuredWidth / 2f, MeasuredHeight / 2 - seekbar_height / 2, MeasuredWidth / 2f, MeasuredHeight / 2f + seekbar_height / 2);
                paint.Color = Color.ParseColor(saldo.textColor);
                canvas.DrawRoundRect(rect, CORNER_RADIUS_RECT, CORNER_RADIUS_RECT, paint);
            }

            // Centre marker, drawn from the top of the last rectangle set down to the bottom of
            // the view.
            canvas.DrawLine(MeasuredWidth / 2f, rect.Top, MeasuredWidth / 2f, (float)(MeasuredHeight), progressPaint);

            base.OnDraw(canvas);
        }

        public void SetComponentsView(Summary summary, BalanceFormatted saldo)
        {
            this.saldo = saldo;
            this.summary = summary;

            int tempIntegerPart = 0;
            // Drops the first character and writes the shorter string back into the caller's saldo
            // object, e.g. "+50" becomes "50". integerPart must have at least one character, since
            // Substring(1, -1) throws on an empty string.
            saldo.integerPart = saldo.integerPart.Substring(1, saldo.integerPart.Length - 1);
            // Any text int.TryParse rejects leaves 0, which takes the zero-balance paths here and
            // in OnDraw.
            int.TryParse(saldo.integerPart, out tempIntegerPart);

            var tempCap = 0;
            // A missing or unparsable cap also gives 0, which OnDraw draws with no fill.
            int.TryParse(summary.cap, out tempCap);
            cap = tempCap;

            integerPart = tempIntegerPart;
            ThumbOffset = 0;
            // The thumb uses the same sign test as OnDraw but does not check cap. A cap of 0 with
            // a non-zero balance therefore shows a coloured thumb at the centre.
            if (saldo.isPositive && integerPart != 0)
            {
                SetThumb(context.Resources.GetDrawable(Resource.Drawable.ic_seek_bar_positive));
            }
            else if (!saldo.isPositive && integerPart != 0)
            {
                SetThumb(context.Resources.GetDrawable(Resource.Drawable.ic_seek_bar_negative));
            }
            else
            {
                SetThumb(null);
            }
        }
    }
}
