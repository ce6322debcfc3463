/*
 * A compound view that shows a header and one tappable row for a receipt document, and reports
 * taps to an optional listener. PopulateView sets the header. When the model has at least one
 * section, it keeps the first section as a SectionDocumentoBolletta and shows its title. Clicking
 * the row passes that kept section to the listener. The section is still null if PopulateView
 * never found a section.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Bollette.Model;

namespace NewLoyalty.Droid.Application.DettaglioBollettaRata.Ui
{
    public class DettaglioRicevutaView : LinearLayout, View.IOnClickListener
    {
        TextView headerTv;
        RelativeLayout dettaglioRicevutaRl;
        TextView titleTv;

        SectionDocumentoBolletta dettaglioRicevutaModel;

        public IDettaglioRicevutaListener Listener { get; set; }

        public DettaglioRicevutaView(Context context) : base(context)
        {
            Initialize(context);
        }

        public DettaglioRicevutaView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.view_bollettedocumenti_ricevuta_component_c, this, true);

            InitUiRefs();
            SetListener();
        }

        private void InitUiRefs()
        {
            headerTv = FindViewById<TextView>(Resource.Id.headerTv);
            dettaglioRicevutaRl = FindViewById<RelativeLayout>(Resource.Id.dettaglioRicevutaRl);
            titleTv = FindViewById<TextView>(Resource.Id.titleTv);
        }

        private void SetListener()
        {
            dettaglioRicevutaRl.SetOnClickListener(this);
        }

        public void PopulateView(DettaglioBollettaModel model)
        {
            headerTv.Text = model?.title;
            if (model != null && model.list != null && model.list.Count > 0)
            {
                // The cast throws if the first section is not a SectionDocumentoBolletta. A null
                // or empty list skips this step and leaves the earlier section and title
                // untouched.
                dettaglioRicevutaModel = (SectionDocumentoBolletta)model?.list[0];
                titleTv.Text = dettaglioRicevutaModel?.title;
            }
        }

        public void OnClick(View v)
        {
            // Only the row is registered with this listener in SetListener, so the check lets
            // through just taps on that row.
            if (v.Id == Resource.Id.dettaglioRicevutaRl)
            {
                Listener?.OnDettaglioRicevutaClick(dettaglioRicevutaModel);
            }
        }

        public interface IDettaglioRicevutaListener
        {
            void OnDettaglioRicevutaClick(SectionDocumentoBolletta model);
        }
    }
}
