/*
 * Simple text cell that inflates its layout into itself and keeps only the desc text view, which
 * PopulateView fills.
 */
using Android.Content;
using Android.Graphics;
using Android.Provider;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class InfoAttivazioneOreFree : LinearLayout
    {

        private TextView desc;

        public InfoAttivazioneOreFree(Context context) : base(context)
        {
            Initialize(context);
        }

        public InfoAttivazioneOreFree(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            LayoutInflater.From(base.Context).Inflate(Resource.Layout.cell_title_description, this, true);
            InitUiRefs();
        }

        private void InitUiRefs()
        {
            desc = FindViewById<TextView>(Resource.Id.desc);
     
        }

        /// <summary>
        /// The string goes through Tools.GetSpannedFromHtml and is set as formatted text, so
        /// callers pass HTML markup rather than plain text.
        /// </summary>
        public void PopulateView(string description)
        {
            desc.TextFormatted = Tools.GetSpannedFromHtml(description);
        }
    }
}
