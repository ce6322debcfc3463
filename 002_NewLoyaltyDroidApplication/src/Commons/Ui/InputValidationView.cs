/*
 * Shows one validation message under an input, as either a tip or an error but never both at once.
 * Initialize inflates the layout into this view and caches the two containers and their texts, so
 * every public method assumes construction has finished. ShowTip and ShowError each hide the other
 * container before showing their own, ResetView hides both, and SetColor recolors both texts
 * alike.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace NewLoyalty.Droid.Application.Commons.Ui
{
    public class InputValidationView : FrameLayout
    {
        private LinearLayout tipLl;
        private TextView tipTv;

        private LinearLayout errorLl;
        private TextView errorTv;

        public InputValidationView(Context context) : base(context)
        {
            Initialize();
        }
        public InputValidationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }
        public InputValidationView(Context context, IAttributeSet attrs, int defStyle) :
                base(context, attrs, defStyle)
        {
            Initialize();
        }
        /// <summary>
        /// All three constructors end here. Inflating with attachToRoot true adds the layout as
        /// children of this view, which is why the FindViewById calls below can search this view
        /// directly.
        /// </summary>
        private void Initialize()
        {
            ((LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.view_input_validation, this, true);
            tipLl = FindViewById<LinearLayout>(Resource.Id.view_input_validation_tip_ll);
            tipTv = FindViewById<TextView>(Resource.Id.view_input_validation_tip_tv);

            errorLl = FindViewById<LinearLayout>(Resource.Id.view_input_validation_error_ll);
            errorTv = FindViewById<TextView>(Resource.Id.view_input_validation_error_tv);
        }

        public void ResetView()
        {
            tipLl.Visibility = ViewStates.Gone;
            errorLl.Visibility = ViewStates.Gone;
        }
        public void ShowError(string message)
        {
            tipLl.Visibility = ViewStates.Gone;
            errorLl.Visibility = ViewStates.Visible;
            errorTv.Text = message;
        }

        public void ShowTip(string message)
        {
            errorLl.Visibility = ViewStates.Gone;
            tipLl.Visibility = ViewStates.Visible;
            tipTv.Text = message;
        }

        public void SetColor(Color color)
        {
            errorTv.SetTextColor(color);
            tipTv.SetTextColor(color);
        }
    }
}
