/*
 * A compound LinearLayout that inflates its own layout once, keeps references to every label and
 * value, and is refilled from a section's data by PopulateView. The containing fragment sets
 * Listener and then calls PopulateView, possibly several times. The pay button reads the model
 * field at tap time, so it reports whatever row the latest PopulateView call left there.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Droid.Application.Utility;

namespace NewLoyalty.Droid.Application.DettaglioBollettaRata.Ui
{
    /// <summary>
    /// The general data of a bill or an instalment (total, remaining amount, due date, number,
    /// issue date, state, TV licence fee) and its pay button, whose taps go to Listener.
    /// </summary>
    public class InfoGenericheBollettaView : LinearLayout
    {
        /// <summary>
        /// Set by the owning fragment; while it is null, pay taps are dropped.
        /// </summary>
        public IInfoGenericheListener Listener { get; set; }

        TextView titoloTv, totaleLabelTv, totaleTv, residuoLabelTv, residuoTv, scadenzaLabelTv, scadenzaTv, numeroLabelTv, numeroTv,
            emissioneLabelTv, emissioneTv, statoLabelTv, statoTv, canoneLabelTv, canoneTv;
        View residuoLl, emissioneLl, canoneLl;
        Button pagaBtn;

        /// <summary>
        /// Row last shown by PopulateView; null before the first call or after a call with no
        /// usable row.
        /// </summary>
        SectionInfoGenericheBolletta model;

        /// <summary>
        /// Both constructors run the same setup, so a view built in code and one built from XML
        /// attributes get the same children.
        /// </summary>
        public InfoGenericheBollettaView(Context context) : base(context)
        {
            Initialize(context);
        }

        public InfoGenericheBollettaView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // Passing attachToRoot as true makes the inflated widgets children of this layout, so
            // the FindViewById calls below search inside it.
            LayoutInflater.From(context).Inflate(Resource.Layout.view_info_generiche_bolletta, this, true);
            titoloTv = FindViewById<TextView>(Resource.Id.info_generiche_titolo_tv);
            totaleLabelTv = FindViewById<TextView>(Resource.Id.info_generiche_totale_label_tv);
            totaleTv = FindViewById<TextView>(Resource.Id.info_generiche_totale_tv);
            residuoLl = FindViewById<View>(Resource.Id.info_generiche_residuo_ll);
            residuoLabelTv = FindViewById<TextView>(Resource.Id.info_generiche_residuo_label_tv);
            residuoTv = FindViewById<TextView>(Resource.Id.info_generiche_residuo_tv);
            scadenzaLabelTv = FindViewById<TextView>(Resource.Id.info_generiche_scadenza_label_tv);
            scadenzaTv = FindViewById<TextView>(Resource.Id.info_generiche_scadenza_tv);
            numeroLabelTv = FindViewById<TextView>(Resource.Id.info_generiche_numero_label_tv);
            numeroTv = FindViewById<TextView>(Resource.Id.info_generiche_numero_tv);
            emissioneLl = FindViewById<View>(Resource.Id.info_generiche_emissione_ll);
            emissioneLabelTv = FindViewById<TextView>(Resource.Id.info_generiche_emissione_label_tv);
            emissioneTv = FindViewById<TextView>(Resource.Id.info_generiche_emissione_tv);
            statoLabelTv = FindViewById<TextView>(Resource.Id.info_generiche_stato_label_tv);
            statoTv = FindViewById<TextView>(Resource.Id.info_generiche_stato_tv);
            canoneLl = FindViewById<View>(Resource.Id.info_generiche_canone_ll);
            canoneLabelTv = FindViewById<TextView>(Resource.Id.info_generiche_canone_label_tv);
            canoneTv = FindViewById<TextView>(Resource.Id.info_generiche_canone_tv);
            pagaBtn = FindViewById<Button>(Resource.Id.info_generiche_paga_btn);
            // The lambda reads model when the button is tapped, not now, so it picks up the row
            // set by later PopulateView calls.
            pagaBtn.Click += (sender, e) => Listener?.OnPagaClick(model);
        }

        /// <summary>
        /// Shows the first row of the section, which is the general data.
        /// </summary>
        public void PopulateView(DettaglioBollettaModel section)
        {
            // Example: an empty list, a null section or a first row of another type sets model to
            // null and returns. The widgets keep what they showed, but the pay button then reports
            // null.
            model = section?.list?.Count > 0 ? section.list[0] as SectionInfoGenericheBolletta : null;
            if (model == null)
            {
                return;
            }
            // The title needs both the flag and some text, so a visible flag with an empty titolo
            // still hides it.
            titoloTv.Visibility = model.isTitleVisible && !string.IsNullOrEmpty(model.titolo) ? ViewStates.Visible : ViewStates.Gone;
            titoloTv.Text = model.titolo;
            totaleLabelTv.Text = model.totaleLabel;
            totaleTv.Text = model.totale;
            residuoLl.Visibility = model.IsVisibleResiduo ? ViewStates.Visible : ViewStates.Gone;
            residuoLabelTv.Text = model.residuoLabel;
            residuoTv.Text = model.residuo;
            scadenzaLabelTv.Text = model.dataScadenzaLabel;
            scadenzaTv.Text = model.dataScadenza;
            numeroLabelTv.Text = model.numeroBollettaLabel;
            numeroTv.Text = model.numeroBolletta;
            emissioneLl.Visibility = model.isDataEmissioneVisible ? ViewStates.Visible : ViewStates.Gone;
            emissioneLabelTv.Text = model.dataEmissioneLabel;
            emissioneTv.Text = model.dataEmissione;
            statoLabelTv.Text = model.statoLabel;
            statoTv.Text = model.stato;
            // Only a non-empty coloreStato changes the colour; otherwise the state keeps the
            // colour it already had.
            if (!string.IsNullOrEmpty(model.coloreStato))
            {
                statoTv.SetTextColor(Tools.GetColor(model.coloreStato));
            }
            canoneLl.Visibility = model.isCanoneTvVisible ? ViewStates.Visible : ViewStates.Gone;
            canoneLabelTv.Text = model.importoCanoneTvLabel;
            canoneTv.Text = model.importoCanoneTv;
            // Button visibility and text both come from the row, so the row decides whether paying
            // is offered.
            pagaBtn.Visibility = model.isButtonVisible ? ViewStates.Visible : ViewStates.Gone;
            pagaBtn.Text = model.buttonLabel;
        }

        public interface IInfoGenericheListener
        {
            void OnPagaClick(SectionInfoGenericheBolletta model);
        }
    }
}
