/*
 * Inflates a layout into a compound view that shows an installment-plan header and the title of
 * its plan section, and reports taps on the plan row to a listener. Construction inflates the
 * layout, looks up the child views, then registers the view as the row's click handler; this order
 * is needed because SetListener uses the reference found in InitUiRefs. PopulateView caches the
 * first list item as a SectionDettaglioRateizzazione, and OnClick passes that cached value to
 * Listener.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Bollette.Model;

namespace NewLoyalty.Droid.Application.DettaglioBollettaRata.Ui
{
    public class DettaglioRateizzazioneView : LinearLayout, View.IOnClickListener
    {
        public IDettaglioRateizzazioneListener Listener { get; set; }

        TextView headerTv;
        RelativeLayout pianoDiRateizzazioneRl;
        TextView titleTv;

        SectionDettaglioRateizzazione pianoDiRateizzazioneModel;

        public DettaglioRateizzazioneView(Context context) : base(context)
        {
            Initialize(context);
        }

        public DettaglioRateizzazioneView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // Passing true attaches the inflated children to this LinearLayout, so the later
            // FindViewById calls search them.
            LayoutInflater.From(context).Inflate(Resource.Layout.view_dettaglio_rateizzazione, this, true);

            InitUiRefs();
            SetListener();
        }

        void InitUiRefs()
        {
            headerTv = FindViewById<TextView>(Resource.Id.header_tv);

            pianoDiRateizzazioneRl = FindViewById<RelativeLayout>(Resource.Id.piano_di_rateizione_rl);

            titleTv = FindViewById<TextView>(Resource.Id.title_tv);
        }

        private void SetListener()
        {
            pianoDiRateizzazioneRl.SetOnClickListener(this);
        }

        public void PopulateView(DettaglioBollettaModel model)
        {
            headerTv.Text = model?.title;

            // A null model, or a null or empty list, leaves the title text and the cached section
            // as the previous call set them. A first item of another type makes the explicit cast
            // throw InvalidCastException.
            if (model != null && model.list != null && model.list.Count > 0)
            {
                pianoDiRateizzazioneModel = (SectionDettaglioRateizzazione)model?.list[0];
                titleTv.Text = pianoDiRateizzazioneModel?.titolo;
            }
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.piano_di_rateizione_rl:
                    // The cached section is null if PopulateView never found a list item.
                    Listener?.OnPianoDiRateizzazioneClick(pianoDiRateizzazioneModel);
                    break;
            }
        }

        public interface IDettaglioRateizzazioneListener
        {
            void OnPianoDiRateizzazioneClick(SectionDettaglioRateizzazione model);
        }
    }
}
