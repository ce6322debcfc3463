/*
 * Shows one two-column row: a section's title on the left and its description on the right. Every
 * constructor runs the same inflation and then looks up both text views, so PopulateView can only
 * be used once construction has finished.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class DettaglioFornituraItemView : LinearLayout
    {
        private Android.Widget.TextView leftTv;
        private Android.Widget.TextView rightTv;


        public DettaglioFornituraItemView(Context context) : base(context)
        {
            Initialize(context);
        }

        public DettaglioFornituraItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public DettaglioFornituraItemView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            // Passing this with attachToRoot true adds the inflated children directly to this
            // LinearLayout, which is why FindViewById in InitUiRefs can find them.
            LayoutInflater.From(Context).Inflate(Resource.Layout.dettaglio_fornitura_item_layout, this, true);
            InitUiRefs();
        }

        void InitUiRefs()
        {
            leftTv = FindViewById<Android.Widget.TextView>(Resource.Id.leftTv);
            rightTv = FindViewById<Android.Widget.TextView>(Resource.Id.rightTv);
        }

        public void PopulateView(NewLoyalty.FornitureDetail.SectionDettaglioFornitura model)
        {
            // A null model blanks both texts instead of throwing.
            leftTv.Text = model?.title;
            rightTv.Text = model?.desc;
        }
    }
}
