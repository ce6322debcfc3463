/*
 * Shows a header above a vertical list of rows. The view inflates its own layout and keeps
 * references to the header text and a container. PopulateView then builds one
 * DettaglioFornituraItemView per list entry, using this view's Context, and adds each at full
 * width and wrap-content height.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class DettaglioFornituraView : LinearLayout
    {
        private Android.Widget.TextView headerTv;
        private Android.Widget.LinearLayout containerLl;


        public DettaglioFornituraView(Context context) : base(context)
        {
            Initialize(context);
        }

        public DettaglioFornituraView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.dettaglio_fornitura_layout, this, true);
            InitUiRefs();
        }

        void InitUiRefs()
        {
            headerTv = FindViewById<Android.Widget.TextView>(Resource.Id.headerTv);
            containerLl = FindViewById<Android.Widget.LinearLayout>(Resource.Id.containerLl);
        }

        public void PopulateView (NewLoyalty.FornitureDetail.DettaglioFornituraModel model)
        {
            // A null model, a null list or an empty list returns early, so the header and any
            // earlier rows stay as they were.
            if (model == null || model.list == null || model.list.Count() == 0)
            {
                return;
            }
            headerTv.Text = model.title;
            // Clearing first makes repeated calls replace the rows rather than append; a second
            // call with 3 entries leaves exactly 3 rows.
            containerLl.RemoveAllViews();
            foreach( var item in model.list)
            {
                var view = new DettaglioFornituraItemView(Context);
                // Each entry is cast explicitly, so an entry that is not a
                // SectionDettaglioFornitura throws InvalidCastException.
                view.PopulateView((FornitureDetail.SectionDettaglioFornitura)item);
                containerLl.AddView(view, new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent));
            }

        }
    }
}
