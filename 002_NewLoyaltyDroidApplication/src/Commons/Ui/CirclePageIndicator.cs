/*
 * Draws one circle per pager page, filling the current page's circle. It listens to the pager so
 * page selections update CurrentPage and trigger a redraw.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace NewLoyalty.Droid.Application.Commons.Ui
{
    /// <summary>
    /// One dot per page of the pager it follows, the current page's dot filled.
    /// </summary>
    public class CirclePageIndicator : View, ViewPager.IOnPageChangeListener
    {
        private ViewPager viewPager;
        private readonly Paint paint = new Paint();

        public int CurrentPage { get; private set; }

        public CirclePageIndicator(Context context) : base(context)
        {
        }

        public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Detaches from any earlier pager so only one pager drives the dots. The argument must not
        /// be null.
        /// </summary>
        public void SetViewPager(ViewPager viewPager)
        {
            this.viewPager?.RemoveOnPageChangeListener(this);
            this.viewPager = viewPager;
            viewPager.AddOnPageChangeListener(this);
            CurrentPage = viewPager.CurrentItem;
            Invalidate();
        }

        /// <summary>
        /// The radius is a quarter of the height, and centres sit 4 radii apart starting at 2
        /// radii. With a height of 20, the radius is 5 and centres fall at x = 10, 30, 50.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            int count = viewPager?.Adapter?.Count ?? 0;
            float radius = Height / 4f;
            for (int i = 0; i < count; i++)
            {
                paint.SetStyle(i == CurrentPage ? Paint.Style.Fill : Paint.Style.Stroke);
                canvas.DrawCircle(radius * 2 + i * radius * 4, Height / 2f, radius, paint);
            }
        }

        /// <summary>
        /// Only page selection matters here, so scroll callbacks do nothing.
        /// </summary>
        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public void OnPageSelected(int position)
        {
            CurrentPage = position;
            Invalidate();
        }
    }
}
