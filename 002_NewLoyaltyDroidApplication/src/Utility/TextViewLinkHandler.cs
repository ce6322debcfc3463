/*
 * A link movement method for text views. On finger lift it finds the URL span under the touch
 * point and passes its URL to the registered listener, and the base class is not called for that
 * event. Other touch actions go to the base class unchanged.
 */
using System;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using NewLoyalty.Utils;
using Object = Java.Lang.Object;

namespace NewLoyalty.Droid.Application.Utility
{
    public class TextViewLinkHandler : LinkMovementMethod
    {
        private IOnLinkListener onLinkListener;

        public override bool OnTouchEvent(TextView widget, ISpannable buffer, MotionEvent e)
        {
            try
            {
                // Only the Up action is handled here; down and move events keep the base
                // behaviour.
                if (e.Action != MotionEventActions.Up)
                {
                    return base.OnTouchEvent(widget, buffer, e);
                }

                var x = (int)e.GetX();
                var y = (int)e.GetY();

                // Converts from view coordinates to text-layout coordinates by removing padding
                // and adding scroll. For example, a touch at x=120 with 20 padding and 0 scroll
                // becomes x=100.
                x -= widget.TotalPaddingLeft;
                y -= widget.TotalPaddingTop;

                x += widget.ScrollX;
                y += widget.ScrollY;

                var layout = widget.Layout;
                var line = layout.GetLineForVertical(y);
                var off = layout.GetOffsetForHorizontal(line, x);

                if (buffer?.GetSpans(off, off, Java.Lang.Class.FromType(typeof(URLSpan)))?.Length != 0)
                {
                    var link = (Object[]) buffer?.GetSpans(off, off, Java.Lang.Class.FromType(typeof(URLSpan)));
                    if (link != null && link.Length > 0)
                    {
                        var urlSpan = (URLSpan)link[0];
                        onLinkListener?.OnLinkClick(urlSpan.URL);
                    }
                }
            }
            catch (Exception e1)
            {
                Logger.Log(e1);
            }
            // Up events are always reported as handled, whether or not a link was hit and even
            // after a logged exception.
            return true;
        }

        /// <summary>
        /// Until a listener is set, taps on links are consumed without any action.
        /// </summary>
        public void SetLinkListener(IOnLinkListener onLinkListener)
        {
            this.onLinkListener = onLinkListener;
        }
        public interface IOnLinkListener
        {
            void OnLinkClick(string url);
        }
    }
}
