/*
 * A Spinner that calls spinneClick.PerformClickSpinner before the normal click handling and does
 * nothing when its dialog listener reports a choice. Its other overrides call the base behaviour,
 * GetWindowVisibleDisplayFrame after presetting the rectangle's top and bottom.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class CustomSpinner : Spinner, IDialogInterfaceOnClickListener
    {
        public ISpinneClick spinneClick { get; set; }

        public CustomSpinner(Context context) : base(context) { }

        public CustomSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
       

        public override void OnClick(Android.Content.IDialogInterface dialog, int which)
        {
            
        }

        public override bool PerformClick()
        {
            // spinneClick must be assigned before the first click, because it is called without a
            // null check and before the base click runs.
            spinneClick.PerformClickSpinner();
            return base.PerformClick();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        public override void GetWindowVisibleDisplayFrame(Rect outRect)
        {
            outRect.Set(outRect.Left, 50, outRect.Right, 50);
            base.GetWindowVisibleDisplayFrame(outRect);
        }

        public override void GetDrawingRect(Rect outRect)
        {
            base.GetDrawingRect(outRect);
        }
    }
}
