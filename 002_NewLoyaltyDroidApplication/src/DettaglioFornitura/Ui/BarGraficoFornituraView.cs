/*
 * Draws a six-slot bar chart of invoice amounts with a zero line and a circle at each value. When
 * touch is allowed, it also shows a bubble with the selected amount and period. SetData stores the
 * amounts and calls ResetGraph, which sets the value range, selects the last bar and computes the
 * offset that right-aligns the data in the six slots; OnSizeChanged also calls ResetGraph. Each
 * OnDraw rebuilds Points, Rectangles and TouchRectangles, which stay index-aligned with the bar
 * slots, then draws bars, circles and the selection. The first draw starts BarAnimation, whose
 * updates invalidate the view so bars grow from the zero line frame by frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using NewLoyalty.Bollette.Helper;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Droid;
using NewLoyalty.FornitureDetail;
using NewLoyalty.Helper;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class BarGraficoFornituraView : View
    {
        private bool IsDataMock = false;

        private bool IsGas = false;

        #region static fields with the same value of the xml

        /// <summary>
        /// Sizes are in density-independent units; Init multiplies each by the display density to
        /// get pixels.
        /// </summary>
        private static readonly int CIRCLE_SIZE = 10;
        private static readonly int LINE_STROKE_SIZE = 3;
        private static readonly int CIRCLE_STROKE_SIZE = 11;
        /// <summary>
        /// Number of bar slots; CalculatePoints splits the inner width into this many bars and five
        /// gaps.
        /// </summary>
        private static readonly int POINTS_IN_GRAPH = 6;
        private static readonly int BORDER_VIEW_X_SIZE = 25;
        private static readonly int BORDER_VIEW_Y_SIZE_LARGE = 50;
        private static readonly int BORDER_VIEW_Y_SIZE_LITTLE = 25;
        private static readonly int BORDER_LINE_SIZE = 10;
        private static readonly int BAR_SIZE = 22;
        private static readonly int TEXT_SIZE = 10;
        private static readonly int BOX_SIZE_X = 90;
        private static readonly int BOX_SIZE_Y = 40;

        #endregion

        #region instance fields
        private Paint mPaint;
        private Path mPath;

        private float mCircleSize;
        private float mLineStrokeSize;
        private float mCircleStrokeSize;
        private float mBorderXView;
        private float mBorderYViewLarge;
        private float mBorderYViewLittle;
        private float mBarSize;
        private float mBorderLine;
        private float mTextSize;
        private float mSpaceBetweenSize;
        private float mBoxSizeX;
        private float mBoxSizeY;
        private float Scale;

        /// <summary>
        /// Value range of the chart. ResetGraph keeps mMinY at or below 0 and mMaxY at or above 0,
        /// so the zero line always lies inside the plot.
        /// </summary>
        private float mMinY;
        private float mMaxY;
        private bool IsMockData;
        private bool IsHomePage;

        private BarGraficoFornituraAnimation BarAnimation;

        private List<float> Invoices { get; set; }
        private List<Bolletta> Bollette { get; set; }
        /// <summary>
        /// Per-slot geometry rebuilt on every draw. Empty slots hold null so that list index equals
        /// bar index, which lets an index found in TouchRectangles be used for Points and
        /// Rectangles.
        /// </summary>
        private List<PointF> Points;
        private List<RectF> Rectangles;
        private List<RectF> TouchRectangles;

        private bool onCalculateAllPointsRequested = true;

        /// <summary>
        /// Bar index of the selected slot, -1 when none; ResetGraph sets it to the last slot.
        /// </summary>
        private int SelectedPoint = -1;
        /// <summary>
        /// Bar index minus OffsetIndex gives the invoice index; see ResetGraph.
        /// </summary>
        private int OffsetIndex;
        private int HeightSize;
        private int WidthSize;
        /// <summary>
        /// Cached period label of the selected bill, cleared whenever the selection changes so that
        /// DrawSelection reads it again.
        /// </summary>
        private string LastSelectionPeriodo { get; set; }

        public bool IsAnimationRequired => true;

        #endregion

        #region constructors

        public BarGraficoFornituraView(Context context) :
            base(context)
        {
            Init(context);
        }

        public BarGraficoFornituraView(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            Init(context);
        }

        public BarGraficoFornituraView(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
            Init(context);
        }
        #endregion

        #region properties
        /// <summary>
        /// Vertical margin above and below the plot, with the smaller one used on the home page.
        /// </summary>
        private float mBorderYView
        {
            get
            {
                if(IsHomePage)
                {
                    return mBorderYViewLittle;
                }
                else
                {
                    return mBorderYViewLarge;
                }
            }
        }
        /// <summary>
        /// Selection, highlighting and touch handling are off for mock data and on the home page.
        /// </summary>
        private bool IsTouchable => !IsMockData && !IsHomePage;
        #endregion

        #region Initialization methods

        /// <summary>
        /// Converts the dp constants to pixels, creates the per-slot lists and the animation, and
        /// hooks animation updates to a redraw.
        /// </summary>
        public void Init(Context context)
        {
            this.Scale = context.Resources.DisplayMetrics.Density;
            mCircleSize = Scale * CIRCLE_SIZE;
            mLineStrokeSize = Scale * LINE_STROKE_SIZE;
            mCircleStrokeSize = Scale * CIRCLE_STROKE_SIZE;
            mBorderXView = Scale * BORDER_VIEW_X_SIZE;
            mBorderYViewLarge = Scale * BORDER_VIEW_Y_SIZE_LARGE;
            mBorderYViewLittle = Scale * BORDER_VIEW_Y_SIZE_LITTLE;
            mBarSize = Scale * BAR_SIZE;
            mBorderLine = Scale * BORDER_LINE_SIZE;
            mTextSize = Scale * TEXT_SIZE;
            mBoxSizeX = Scale * BOX_SIZE_X;
            mBoxSizeY = Scale * BOX_SIZE_Y;
            mPath = new Path();
            Invoices = new List<float>();
            Points = new List<PointF>();
            Rectangles = new List<RectF>();
            TouchRectangles = new List<RectF>();
            BarAnimation = new BarGraficoFornituraAnimation();
            BarAnimation.OnAnimationUpdate += Animation_OnAnimationUpdate;
            OffsetIndex = 0;
        }

        #endregion

        #region onDraw methods
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // Nothing is drawn before data is set or when the list is empty.
            if (Invoices == null || Invoices.Count == 0)
            {
                return;
            }
            mPaint = new Paint();
            mPaint.SetTypeface(Typeface.Create(Typeface.DefaultBold, TypefaceStyle.Bold));
            mPaint.AntiAlias = true;

            // Inner plot area after removing the margins on both sides.
            float height = HeightSize - 2 * mBorderYView;
            float width = WidthSize - 2 * mBorderXView;


            #region Calculate dX
            float dX = POINTS_IN_GRAPH;
            #endregion

            #region Calculate dY
            // A fallback range of 2 avoids dividing by zero when min and max coincide; dY is
            // pixels per currency unit. Example: height 200 px with range -50..150 gives dY 1.
            float deltaY = mMaxY - mMinY > 0 ? mMaxY - mMinY : 2;
            float dY = height / deltaY;
            #endregion

            #region Calculate bottomLine
            // Pixel row of value 0; bars start here and grow up for positive amounts and down for
            // negative ones.
            float bottomLine = GetY(height, dY, 0);
            #endregion

            #region Draw Lines
            mPaint.Color = Color.ParseColor("#008C5A");
            mPaint.SetStyle(Paint.Style.Stroke);
            mPaint.StrokeWidth = mLineStrokeSize;

            DrawZeroLine(height, dY, width, canvas);
            #endregion

            #region calculate points
            onCalculateAllPointsRequested = false;
            // Geometry is recomputed on every frame because each animation step invalidates the
            // view; the zero row is passed as both bottomLine and zeroY.
            CalculatePoints(width, dX, height, dY, bottomLine, GetY(height, dY, 0));
            #endregion
            DrawRectangles(canvas);
            DrawCircles(canvas, bottomLine);
            // The bubble is only drawn once the bars have finished growing.
            if (!BarAnimation.IsAnimationGoing && !IsHomePage)
            {
                DrawSelection(canvas);
            }

            // Starts the animation once. After it finishes, IsAnimationNotYetStarted stays false,
            // so later redraws show full bars until a Stop rebuilds the animator.
            if (!BarAnimation.IsAnimationGoing && BarAnimation.IsAnimationNotYetStarted && IsAnimationRequired)
            {
                BarAnimation.Start();
            }
        }


        /// <summary>
        /// Returns an integer box centred on x around text whose baseline is at y. It spans half
        /// the text width plus 5 px on each side, and vertically from font top to font bottom.
        /// </summary>
        private Rect GetTextBackgroundSize(float x, float y, string text, Paint paint)
        {
            Paint.FontMetrics fm = paint.GetFontMetrics();
            float widthText = (paint.MeasureText(text) / 2) + 5;
            return new Rect((int)(x - widthText), (int)(y + fm.Top), (int)(x + widthText), (int)(y + fm.Bottom));
        }
        #endregion

        #region Method to Draw Bars
        /// <summary>
        /// Draws each non-empty slot's bar with the chart_bar_down drawable, tinted by
        /// GetColorByIndex. The selected colour applies only to the selected slot, once the
        /// animation has stopped and touch is allowed.
        /// </summary>
        private void DrawRectangles(Canvas canvas)
        {
            for (int i = 0; i < Rectangles.Count(); i++)
            {
                RectF rect = Rectangles[i];
                if (rect == null)
                {
                    continue;
                }

                int invoiceIndex = GetInvoiceIndexFromBarIndex(i);
                float value = Invoices[invoiceIndex];
                if (value > 0)
                {
                    Drawable drawableUp = this.Context.GetDrawable(Resource.Drawable.chart_bar_down);
                    RotateDrawable rotateDrawableUp = new RotateDrawable();
                    rotateDrawableUp.Drawable = drawableUp;
                    rotateDrawableUp.FromDegrees = 0;
                    rotateDrawableUp.ToDegrees = 0;

                    float top = 0;
                    if (!IsAnimationRequired)
                    {
                        top = rect.Top;
                    }
                    else
                    {
                        // For a positive bar, the top edge moves from rect.Bottom (the zero line)
                        // up to rect.Top as the step goes from 0 to 100.
                        top = BarAnimation.GetValueBasedOnAnimation(rect.Bottom, rect.Top, value);
                    }

                    drawableUp.SetBounds((int)rect.Left, (int)top, (int)rect.Right, (int)rect.Bottom);
                    drawableUp.SetTint((int)GetColorByIndex(SelectedPoint == i && !BarAnimation.IsAnimationGoing && IsTouchable));
                    drawableUp.Draw(canvas);
                }
                else
                {
                    // A zero or negative bar is drawn through a RotateDrawable turned 180 degrees.
                    // Its bottom edge runs from rect.Top (the zero line) down to rect.Bottom,
                    // because non-positive values interpolate from maxValue. For a zero amount,
                    // both edges are on the zero row, so the bar has no height.
                    Drawable drawableDown = this.Context.GetDrawable(Resource.Drawable.chart_bar_down);
                    RotateDrawable rotateDrawableDown = new RotateDrawable();
                    rotateDrawableDown.Drawable = drawableDown;
                    rotateDrawableDown.FromDegrees = 180;
                    rotateDrawableDown.ToDegrees = 180;
                    rotateDrawableDown.SetLevel(1);

                    float bottom = 0;
                    if (!IsAnimationRequired)
                    {
                        bottom = rect.Bottom;
                    }
                    else
                    {
                        bottom = BarAnimation.GetValueBasedOnAnimation(rect.Bottom, rect.Top, value);
                    }

                    rotateDrawableDown.SetBounds((int)rect.Left, (int)rect.Top, (int)rect.Right, (int)bottom);
                    rotateDrawableDown.SetTint((int)GetColorByIndex(SelectedPoint == i && !BarAnimation.IsAnimationGoing && IsTouchable));
                    rotateDrawableDown.Draw(canvas);
                }
            }
        }
        #endregion

        #region Method to Draw Circles
        /// <summary>
        /// Draws a ring at each slot's point, moving from the zero line to the point as the
        /// animation runs, for both signs of amount.
        /// </summary>
        private void DrawCircles(Canvas canvas, float bottomLine)
        {
            for (int i = 0; i < Points.Count(); i++)
            {
                PointF point = Points[i];

                if (point != null)
                {
                    // Style, width and colour are set again for every circle because
                    // DrawCircleNotFilled leaves the paint as a white fill.
                    mPaint.SetStyle(Paint.Style.Stroke);
                    mPaint.StrokeWidth = mCircleStrokeSize;


                    mPaint.Color = GetColorByIndex(SelectedPoint == i && !BarAnimation.IsAnimationGoing && IsTouchable);
                    int invoiceIndex = GetInvoiceIndexFromBarIndex(i);
                    if (invoiceIndex < 0)
                    {
                        return;
                    }
                    float value = Invoices[invoiceIndex];

                    if (value >= mMinY)
                    {
                        float top = 0;

                        if (!IsAnimationRequired)
                        {
                            top = point.Y;
                        }
                        else if (value > 0)
                        {
                            top = BarAnimation.GetValueBasedOnAnimation(bottomLine, point.Y, value);
                        }
                        else
                        {
                            top = BarAnimation.GetValueBasedOnAnimation(point.Y, bottomLine, value);
                        }

                        DrawCircleNotFilled(canvas, point.X, top, mCircleSize, value);                        
                    }
                }
            }
        }

        /// <summary>
        /// Draws the same radius twice: first a stroke in the current colour, half of whose width
        /// lies outside the radius and stays visible, then a white fill that covers the inside.
        /// </summary>
        private void DrawCircleNotFilled(Canvas canvas, float x, float y, float circleSize, float invoice)
        {
            canvas.DrawCircle((int)x, (int)y, circleSize / 2, mPaint);
            mPaint.SetStyle(Paint.Style.Fill);
            mPaint.Color = Color.White;
            canvas.DrawCircle((int)x, (int)y, circleSize / 2, mPaint);
        }
        #endregion

        #region Method to Draw Selection
        /// <summary>
        /// Draws the selected slot's bubble with its amount and, when bills are set, the bill
        /// period. Nothing is drawn while the amount is below mMinY.
        /// </summary>
        private void DrawSelection(Canvas canvas)
        {
            if (SelectedPoint > -1 && IsTouchable)
            {
                PointF point = Points[SelectedPoint];
                int invoiceIndex = GetInvoiceIndexFromBarIndex(SelectedPoint);
                if (invoiceIndex < 0)
                {
                    return;
                }
                float invoice = Invoices[invoiceIndex];
                if (invoice < this.mMinY)
                {
                    return;
                }
                //Draw box
                mPaint.Color = Color.Black;
                mPaint.TextSize = mTextSize;
                string toDraw = invoice.ToString("0.00€");

                Rect mTextBounds = new Rect();
                mPaint.GetTextBounds(toDraw, 0, toDraw.Length, mTextBounds);

                mPaint.Color = GetColorByIndex(true);
                mPaint.SetStyle(Paint.Style.Fill);
                mPaint.StrokeWidth = mLineStrokeSize;
                // For positive or zero amounts, the bubble's bottom sits half a circle above the
                // point. For negative amounts, its top sits half a circle below the point and the
                // drawable is turned 180 degrees.
                float botton = invoice < 0 ? point.Y + mBoxSizeY + mCircleSize / 2 : point.Y - mCircleSize / 2;
                RectF rect = new RectF(point.X - mBoxSizeX / 2, botton - mBoxSizeY, point.X + mBoxSizeX / 2, botton);
                Drawable drawableUp = this.Context.GetDrawable(Resource.Drawable.chart_bubble_up);
                RotateDrawable rotateDrawableUp = new RotateDrawable();
                rotateDrawableUp.Drawable = drawableUp;
                rotateDrawableUp.FromDegrees = 0;
                rotateDrawableUp.ToDegrees = 0;
                if (invoice < 0)
                {
                    rotateDrawableUp.FromDegrees = 180;
                    rotateDrawableUp.ToDegrees = 180;
                }
                rotateDrawableUp.SetLevel(1);
                rotateDrawableUp.SetBounds((int)rect.Left, (int)rect.Top, (int)rect.Right, (int)rect.Bottom);
                rotateDrawableUp.SetTint((int)GetColorByIndex(true));
                rotateDrawableUp.Draw(canvas);

                //Draw text
                mPaint.Color = Color.ParseColor(ColorApp.WHITE);
                // The amount is centred horizontally. Its baseline is at the box centre plus half
                // the text height for non-negative amounts, and 5 px above the box bottom for
                // negative ones.
                if (invoice>=0)
                {
                    canvas.DrawText(toDraw, rect.CenterX() - mTextBounds.Width() / 2, rect.CenterY() + mTextBounds.Height() / 2, mPaint);
                }
                else
                {
                    canvas.DrawText(toDraw, rect.CenterX() - mTextBounds.Width() / 2, rect.CenterY() + mBoxSizeY / 2 - 5, mPaint);
                }

                // Bollette is indexed with the same invoice index as Invoices, so the two lists
                // are read as parallel. The period is read once per selection into
                // LastSelectionPeriodo and reused on later frames, drawn above the centre for
                // non-negative amounts and near the centre, above the amount, for negative ones.
                if (this.Bollette != null && this.Bollette.Count > 0)
                {
                    var bolletta = this.Bollette[invoiceIndex];
                    if (LastSelectionPeriodo == null)
                    {
                        LastSelectionPeriodo = bolletta.descrizioneGetPeriodo;
                        Rect periodoSelezionato = new Rect();
                        mPaint.GetTextBounds(LastSelectionPeriodo, 0, LastSelectionPeriodo.Length, periodoSelezionato);
                        if (invoice >= 0)
                        {
                            canvas.DrawText(LastSelectionPeriodo, rect.CenterX() - periodoSelezionato.Width() / 2, rect.CenterY() - periodoSelezionato.Height() / 2 - 5, mPaint);
                        }
                        else
                        {
                            canvas.DrawText(LastSelectionPeriodo, rect.CenterX() - periodoSelezionato.Width() / 2, rect.CenterY() + periodoSelezionato.Height() / 2 - 5, mPaint);
                        }                        
                        return;
                    }
                    
                    Rect periodoPrecedenteSelez = new Rect();
                    mPaint.GetTextBounds(LastSelectionPeriodo, 0, LastSelectionPeriodo.Length, periodoPrecedenteSelez);
                    if (invoice >= 0)
                    {
                        canvas.DrawText(LastSelectionPeriodo, rect.CenterX() - periodoPrecedenteSelez.Width() / 2, rect.CenterY() - periodoPrecedenteSelez.Height() / 2 - 5, mPaint);
                    }
                    else
                    {
                        canvas.DrawText(LastSelectionPeriodo, rect.CenterX() - periodoPrecedenteSelez.Width() / 2, rect.CenterY() + periodoPrecedenteSelez.Height() / 2 - 5, mPaint);
                    }                      
                    return;
                }                
            }
        }

        /// <summary>
        /// Draws the horizontal zero line across the inner width, from the left margin to the right
        /// margin.
        /// </summary>
        private void DrawZeroLine(float height, float dY, float width, Canvas canvas)
        {
            float zeroY = GetY(height, dY, 0);
            mPaint.Color = Color.ParseColor(ColorApp.ZERO_LINE_GRAFICO);
            mPaint.SetStyle(Paint.Style.Stroke);
            mPaint.StrokeWidth = mLineStrokeSize;
            canvas.DrawLine(mBorderXView, zeroY, width + mBorderXView, zeroY, mPaint);
        }


        #endregion

        #region Points methods
        /// <summary>
        /// Rebuilds geometry for all six slots in slot order. Slots with a negative invoice index
        /// get nulls; the others get a centre point, a bar rectangle and a touch rectangle.
        /// </summary>
        private void CalculatePoints(float width, float dX, float height, float dY, float bottomLine, float zeroY)
        {
            Rectangles.Clear();
            TouchRectangles.Clear();
            Points.Clear();

            // Five gaps share what remains after the two inner borders and six bars. Example:
            // width 300, border 10, bar 22 gives (300 - 152) / 5 = 29.6 px per gap.
            mSpaceBetweenSize = (width - (mBorderLine * 2 + POINTS_IN_GRAPH * mBarSize)) / 5;

            for (int i = 0; i < POINTS_IN_GRAPH; i++)
            {
                int invoiceIndex = GetInvoiceIndexFromBarIndex(i);
                if (invoiceIndex >= 0)
                {
                    float value = Invoices[invoiceIndex];
                    if (value >= mMinY)
                    {
                        // Slot i starts after the left margin, the inner border, i bars and i
                        // gaps; x is the bar's centre.
                        float left = mBorderXView + mBorderLine + mBarSize * i + mSpaceBetweenSize * i;
                        float right = mBorderXView + mBorderLine + mBarSize * (i + 1) + mSpaceBetweenSize * i;
                        float x = mBorderXView + mBorderLine + mBarSize * i + mBarSize / 2 + mSpaceBetweenSize * i;
                        float y = GetY(height, dY, value);
                        Points.Add(new PointF(x, y));
                        RectF rect = null;

                        // A positive bar reaches one circle size past its point and a negative one
                        // one circle size below it. A zero bar has Top and Bottom both on the zero
                        // row.
                        if (value == 0)
                        {
                            rect = new RectF()
                            {
                                Bottom = bottomLine,
                                Top = y,
                                Left = left,
                                Right = right,
                            };
                        }
                        else if (value > 0)
                        {
                            rect = new RectF()
                            {
                                Bottom = bottomLine,
                                Top = y - mCircleSize,
                                Left = left,
                                Right = right,
                            };
                        }
                        else
                        {
                            rect = new RectF()
                            {
                                Bottom = y + mCircleSize,
                                Top = bottomLine,
                                Left = left,
                                Right = right,
                            };
                        }

                        Rectangles.Add(rect);
                        // Touch areas cover the whole column on the bar's side of the zero line:
                        // from the top of the view down to it for positive amounts, and from it to
                        // the measured height for negative ones. Points within half a circle of
                        // the zero line instead get a band one circle size above and below it.
                        if (Math.Abs(zeroY - y) < mCircleSize / 2)
                        {
                            TouchRectangles.Add(new RectF()
                            {
                                Right = rect.Right,
                                Left = rect.Left,
                                Top = bottomLine - mCircleSize,
                                Bottom = bottomLine + mCircleSize,
                            });
                        }
                        else if (value < 0)
                        {
                            TouchRectangles.Add(new RectF()
                            {
                                Bottom = MeasuredHeight,
                                Top = bottomLine,
                                Right = rect.Right,
                                Left = rect.Left,
                            });
                        }
                        else
                        {
                            TouchRectangles.Add(new RectF()
                            {
                                Bottom = bottomLine,
                                Top = 0,
                                Right = rect.Right,
                                Left = rect.Left,
                            });
                        }
                    }
                    else
                    {
                        // Amounts below mMinY still add off-screen placeholders at negative
                        // coordinates, so the lists stay aligned with slot indexes.
                        Points.Add(new PointF()
                        {
                            X = -width,
                            Y = -height,
                        });
                        Rectangles.Add(new RectF()
                        {
                            Top = -height,
                            Bottom = -height,
                            Right = -width,
                            Left = -width,
                        });
                        TouchRectangles.Add(this.Rectangles.Last());
                    }
                }
                else
                {
                    Points.Add(null);
                    Rectangles.Add(null);
                    TouchRectangles.Add(null);
                }
            }
        }
        #endregion

        #region Values Methods
        /// <summary>
        /// Maps an amount to a pixel row, with mMinY at the plot bottom and mMaxY at the top
        /// margin. Example: height 200, margin 25, range -50..150 and dY 1 put value 0 at 200 - 50
        /// + 25 = 175.
        /// </summary>
        private float GetY(float height, float dy, float value)
        {
            return height - (value * dy + Math.Abs(mMinY) * dy) + mBorderYView;

        }

        /// <summary>
        /// Converts a bar index into the index of the invoice list by removing the offset.
        /// When there are fewer invoices than bars, the invoices are shifted to the right of the graphic.
        /// </summary>
        /// <param name="i">Index of the bar</param>
        private int GetInvoiceIndexFromBarIndex(int i)
        {
            return i - OffsetIndex;
        }

        /// <summary>
        /// Converts an invoice index into the index of the bar by applying the offset.
        /// </summary>
        /// <param name="i">Index of the invoice</param>
        private int GetBarIndexFromInvoiceIndex(int i)
        {
            return i + OffsetIndex;
        }

        /// <summary>
        /// Uses green shades for gas and blue otherwise; mock data always uses the default shade
        /// whatever the selection.
        /// </summary>
        private Android.Graphics.Color GetColorByIndex(bool isSelected)
        {
            if (IsGas)
            {
                if (IsMockData)
                {
                    return Android.Graphics.Color.ParseColor(ColorApp.GREEN_BACKGROUND_GRAFICO_DEFAULT);
                }
                else if (isSelected)
                {
                    return Android.Graphics.Color.ParseColor(ColorApp.GREEN_BACKGROUND_GRAFICO_SELECT);
                }
                else
                {
                    return Android.Graphics.Color.ParseColor(ColorApp.GREEN_BACKGROUND_GRAFICO_UNCHECKED);
                }
            }
            else
            {
                if (IsMockData)
                {
                    return Android.Graphics.Color.ParseColor(ColorApp.BLUE_BACKGROUND_GRAFICO_DEFAULT);
                }
                else if (isSelected)
                {
                    return Android.Graphics.Color.ParseColor(ColorApp.BLUE_BACKGROUND_GRAFICO_SELECT);
                }
                else
                {
                    return Android.Graphics.Color.ParseColor(ColorApp.BLUE_BACKGROUND_GRAFICO_UNCHECKED);
                }
            }
        }
        #endregion
        #region Animation methods
        /// <summary>
        /// Called on each animation step so that OnDraw runs again with the new step.
        /// </summary>
        private void Animation_OnAnimationUpdate()
        {
            Invalidate();
        }
        #endregion

        #region Touch Events
        /// <summary>
        /// On a press, selects the slot whose touch rectangle contains the point. A press outside
        /// every rectangle, or on the current slot, keeps the selection but still redraws. A new
        /// selection clears the cached period, and the event is always passed on to the base view.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            try
            {
                if (e.Action == MotionEventActions.Down && IsTouchable)
                {
                    float touchCoordinatesX = e.GetX();
                    float touchCoordinatesY = e.GetY();

                    int selectedPoint = TouchRectangles.FindIndex(el => el != null && el.Left < touchCoordinatesX && el.Right > touchCoordinatesX &&
                                                                        el.Top < touchCoordinatesY && el.Bottom > touchCoordinatesY);
                    if (selectedPoint >= 0 && selectedPoint != SelectedPoint)
                    {
                        SelectedPoint = selectedPoint;
                        LastSelectionPeriodo = null;
                    }

                    Invalidate();
                }
            }
            catch (ObjectDisposedException)
            {
                Invalidate();
            }
            return base.OnTouchEvent(e);
        }
        #endregion

        #region Checks Methods
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        /// <summary>
        /// Stores the new size for OnDraw and resets the range, selection and offset.
        /// </summary>
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            this.HeightSize = h;
            this.WidthSize = w;
            ResetGraph();
        }
        #endregion

        /// <summary>
        /// Replaces the amounts without changing the bills, gas or page flags.
        /// </summary>
        public void SetData(List<float> invoices)
        {            
            Invoices = invoices;
            this.ResetGraph();
            Invalidate();
        }

        /// <summary>
        /// Recomputes the range with 0 included, selects the last slot and sets OffsetIndex to six
        /// minus the number of amounts. Example: 4 amounts give offset 2, so slots 0-1 are empty
        /// and slots 2-5 show amounts 0-3; 8 amounts give -2, so the slots show amounts 2-7.
        /// </summary>
        public void ResetGraph()
        {
            if (Invoices != null && Invoices.Count > 0)
            {
                mMaxY = Math.Max(Invoices.Max(), 0);
                mMinY = Math.Min(Invoices.Min(), 0);

                // All-zero data gets the range -0.1..0.1, which places the zero line in the middle
                // of the plot.
                if (Invoices.All(x => x == 0))
                {
                    mMaxY = 0.1f;
                    mMinY = -0.1f;
                }
            }
            // Stop rebuilds the animator with IsAnimationNotYetStarted set, so OnDraw starts it
            // again. A finished animation is left as is and is not replayed.
            if (BarAnimation.IsAnimationGoing)
            {
               BarAnimation.Stop();
            }

            onCalculateAllPointsRequested = true;
            SelectedPoint = POINTS_IN_GRAPH - 1;
            LastSelectionPeriodo = null;
            OffsetIndex = POINTS_IN_GRAPH - Invoices.Count;
        }
        /// <summary>
        /// Converts the bills into amounts with BolletteHelper and keeps the bills for the period
        /// labels; isHome and isGraphDefault turn off touch and highlighting.
        /// </summary>
        public void SetData(List<Bolletta> bollette, bool isHome, bool isGas, bool isGraphDefault)
        {
            var invoice = BolletteHelper.BollettePerIlGraficoFloat(bollette);
            Invoices = invoice.ToList();
            IsHomePage = isHome;
            Bollette = bollette;
            IsGas = isGas;
            IsMockData = isGraphDefault;            
            ResetGraph();        
            Invalidate();
        }

        /// <summary>
        /// Works like the bills overload but takes bills and flags from sectionGrafico; IsHomePage
        /// keeps its previous value.
        /// </summary>
        public void SetData(SectionGrafico sectionGrafico, bool isGas)
        {
            var invoice = BolletteHelper.BollettePerIlGraficoFloat(sectionGrafico.listaBolletta);
            Invoices = invoice.ToList();
            IsMockData = !sectionGrafico.IsEnableGestureGraph;
            Bollette = sectionGrafico.listaBolletta;
            IsMockData = sectionGrafico.isGraphDefault;
            IsGas = isGas;
            ResetGraph();
            Invalidate();
        }
    }
}
