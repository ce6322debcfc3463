using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using System;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
	public class CircularProgressBar: View
	{
		/// <summary>The max progress.</summary>
		private int maxProgress;
		/// <summary>The cur process.</summary>
		private int curProcess;
		/// <summary>The reached progress width.</summary>
		private float reachedWidth;
		/// <summary>The unreached progress width.</summary>
		private float unreachedWidth;
		/// <summary>The pointer radius.</summary>
		private float pointerRadius;
		/// <summary>The unreached radius.</summary>
		private float unreachedRadius;
		/// <summary>The has corner round.</summary>
		private bool hasCornerRound;
		/// <summary>Cur Angle.</summary>
		private double mCurAngle;
		/// <summary>Cur Cicle X position.</summary>
		private float circleCurX;
		/// <summary>Cur Cicle y position.</summary>
		private float circleCurY;
		/// <summary>Paint for the progress.</summary>
		private Paint progressPaint;
		/// <summary>Paint for the pointer.</summary>
		private Paint pointerPaint;

		public CircularProgressBar(Context context) : base(context)
		{
			Initialize();
		}

		public CircularProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		public CircularProgressBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}
		/// <summary>Initializes this instance.</summary>
		private void Initialize()
		{
			InitPadding();
			InitPaints();
		}
		/// <summary>Inits the paints.</summary>
		private void InitPaints()
		{
			progressPaint = new Paint(PaintFlags.AntiAlias);
			progressPaint.SetStyle(Paint.Style.Stroke);
			// During construction these fields still hold their defaults, so the stroke has width
			// 0 and a butt cap until the setters run.
			progressPaint.StrokeWidth = reachedWidth;

			if (hasCornerRound)
			{
				progressPaint.StrokeCap = Paint.Cap.Round;
			}

			pointerPaint = new Paint(PaintFlags.AntiAlias)
			{
				Color = new Color(Color.Beige)
			};
			pointerPaint.SetStyle(Paint.Style.Fill);
		}
		/// <summary>Initializes the padding attributes.</summary>
		private void InitPadding()
		{
			var left = PaddingLeft;
			var top = PaddingTop;
			var right = PaddingRight;
			var bottom = PaddingBottom;
			var start = PaddingStart;
			var end = PaddingEnd;

			var maxPadding = Math.Max(left,
				Math.Max(top,
					Math.Max(right,
						Math.Max(bottom, Math.Max(start,
							end)))));

			// Every side takes the largest padding so the drawing area stays square and centred.
			SetPadding(maxPadding, maxPadding, maxPadding, maxPadding);
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			var minimumHeight = GetDefaultSize(SuggestedMinimumHeight, heightMeasureSpec);
			var minimumWidth = GetDefaultSize(SuggestedMinimumWidth, widthMeasureSpec);

			// The view becomes a square of the smaller side.
			var circleSideLength = Math.Min(minimumWidth, minimumHeight);
			SetMeasuredDimension(circleSideLength, circleSideLength);
			RefreshPosition();
			RefreshUnreachedWidth();
		}
		/// <summary>Refreshes the position.</summary>
		private void RefreshPosition()
		{
			// The share of maxProgress becomes degrees: 25 of 100 gives 90.
			mCurAngle = (curProcess / (double)maxProgress) * 360;
			// Negating the cosine puts angle 0 at the top, since screen y grows downward, matching
			// the arc's -90 start. Angle 0 gives cos -1 and y = centre - radius; 90 gives cos 0
			// and x = centre + radius.
			var cos = -Math.Cos(Math.PI / 180 * mCurAngle);

			RefreshCircleCurPosition(cos);
		}
		/// <summary>Refreshes the width of the unreached.</summary>
		private void RefreshUnreachedWidth()
		{
			// This is the radius to the middle of the stroke. Width 200, padding 10 each side and
			// unreachedWidth 20 give (200 - 20 - 20) / 2 = 80.
			unreachedRadius = (MeasuredWidth - PaddingLeft - PaddingRight - unreachedWidth) / 2f;
		}
		/// <summary>Refreshes the position of the circle.</summary>
		/// <param name="cos">The cos.</param>
		private void RefreshCircleCurPosition(double cos)
		{
			circleCurX = CalcXLocationInCircle(mCurAngle, cos);
			circleCurY = CalcYLocationInCircle(cos);
		}
		/// <summary>Calculates the x location in circle.</summary>
		/// <param name="angle">The angle.</param>
		/// <param name="cos">The cos.</param>
		/// <returns>The X location.</returns>
		private float CalcXLocationInCircle(double angle, double cos)
		{
			// Sqrt(1 - cos * cos) is the sine without its sign, so the half is chosen here: the
			// right side for the first 180 degrees, the left after. At 270, x = centre - radius.
			if (angle < 180)
			{
				return (float)(MeasuredWidth / 2 + Math.Sqrt(1 - cos * cos) * unreachedRadius);
			}

			return (float)(MeasuredWidth / 2 - Math.Sqrt(1 - cos * cos) * unreachedRadius);
		}
		/// <summary>Calculates the y location in circle.</summary>
		/// <param name="cos">The cos.</param>
		/// <returns>The Y location.</returns>
		private float CalcYLocationInCircle(double cos)
		{
			// MeasuredWidth serves as the vertical centre too, which holds only because OnMeasure
			// keeps the view square.
			return MeasuredWidth / 2 + unreachedRadius * (float)cos;
		}

		protected override void OnDraw(Canvas canvas)
		{
			// The oval is inset by half the unreached width, so the arc's centre line lies on the
			// radius the pointer uses.
			var coordinate = PaddingLeft + unreachedWidth / 2f;
			var coordinateBottom = canvas.Width - PaddingRight - unreachedWidth / 2f;
			var coordinateLeft = PaddingTop + unreachedWidth / 2f;
			var coordinateRight = canvas.Height - PaddingBottom - unreachedWidth / 2f;

			var oval = new RectF(coordinate, coordinateLeft, coordinateBottom, coordinateRight);

			// The arc starts at 12 o'clock, and a positive sweep runs clockwise.
			canvas.DrawArc(oval, -90, (float)mCurAngle, false, progressPaint); // draws arc
			canvas.DrawCircle(circleCurX, circleCurY, pointerRadius, pointerPaint); // draws circle
		}

		/// <summary>
		/// Sets the current process.
		/// </summary>
		/// <param name="curProcess">The cur process.</param>
		public void SetCurProcess(int curProcess)
		{
			// Only the upper bound is clamped. A later SetMaxProcess does not clamp again.
			this.curProcess = curProcess > maxProgress ? maxProgress : curProcess;
			RefreshPosition();
			Invalidate();
		}
		/// <summary>
		/// Sets the maximum process.
		/// </summary>
		/// <param name="maxProgress">The maximum progress.</param>
		public void SetMaxProcess(int maxProgress)
		{
			this.maxProgress = maxProgress;
			RefreshPosition();
			Invalidate();
		}
		/// <summary>Sets the color of the pointer.</summary>
		public void SetPointerColor()
		{
			pointerPaint.Color = new Color(Color.White);
		}

		/// <summary>
		/// Sets the radius of the pointer.
		/// </summary>
		/// <param name="pointerRadius">The pointer radius.</param>
		public void SetPointerRadius(float pointerRadius)
		{
			this.pointerRadius = pointerRadius;
			pointerPaint.StrokeWidth = pointerRadius;
			Invalidate();
		}

		/// <summary>
		/// Sets the reached progress width.
		/// </summary>
		/// <param name="reachedWidth">The reached width.</param>
		public void SetReachedWidth(float reachedWidth)
		{
			this.reachedWidth = reachedWidth;
			progressPaint.StrokeWidth = reachedWidth;
			Invalidate();
		}

		/// <summary>
		/// Sets the unreached progress width.
		/// </summary>
		/// <param name="unreachedWidth">Width of the unreached.</param>
		public void SetUnreachedWidth(float unreachedWidth)
		{
			this.unreachedWidth = unreachedWidth;
			RefreshUnreachedWidth();
			Invalidate();
		}

		/// <summary>
		/// Sets the has reached corner round.
		/// </summary>
		/// <param name="hasCornerRound">if set to <c>true</c> [has corner round].</param>
		public void SetHasReachedCornerRound(bool hasCornerRound)
		{
			this.hasCornerRound = hasCornerRound;
			progressPaint.StrokeCap = hasCornerRound ? Paint.Cap.Round : Paint.Cap.Butt;
			Invalidate();
		}

		/// <summary>
		/// Sets the current progress color.
		/// </summary>
		/// <param name="color">The color.</param>
		public void SetCurrentProgressColor(string color)
		{
			progressPaint.Color = Utility.Tools.GetColor(color);
		}
	}
}
