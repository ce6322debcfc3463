/*
 * Shows the detail page of a single installment and starts its payment. InitView must run first:
 * it stores the installment and builds one general-info section. It keeps that model in a
 * dictionary keyed by section type and hands the list of section types to the view, which then
 * reads each model through GetDataBySection. A tap on the general-info section builds a payment
 * model and passes it to the view for the e-mail check, and UpdateBollettaForSiaPaymentSuccessful
 * calls EliminaStatoConti for the plan and flags the top bills for refresh.
 */
using System.Collections.Generic;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Models.Sia;
using NewLoyalty.Helper;
using NewLoyalty.Utils.Core;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Models.Alert;
using NewLoyalty.ServiziStatoConti;
using NewLoyalty.Utils;
using NewLoyalty.Home.Presenter;

namespace NewLoyalty.Bollette.Rata
{
    public class PresenterDettaglioRata
    {
        IDettaglioRata iview;
        /// <summary>
        /// Order of sections given to the view. It is never cleared, so each InitView call appends
        /// another INFO_GENERICHE entry while the dictionary keeps one model per type.
        /// </summary>
        private List<TipoSezioneBolletta> listSezioni = new List<TipoSezioneBolletta> ();
        ElencoRate rata;
        Dictionary<TipoSezioneBolletta, DettaglioBollettaModel> sezioni;

        /// <summary>
        /// When true, GetDataBySection rewrites the general-info section as "In Pagamento" in
        /// yellow, with the pay button hidden.
        /// </summary>
        public bool MockRataInPagamento { set; get; }

        public PresenterDettaglioRata (IDettaglioRata iview)
        {
            this.iview = iview;
        }

        public string GetTitleSection ()
        {
            // With no installment the result is just "Rata ", since null concatenates as empty.
            return "Rata " + this.rata?.numeroRataIdentificativoUnivoco;
        }

        public void OnViewReady ()
        {
        }

        public void InitView(ElencoRate rata)
        {
            this.rata = rata;
            SetInfoGeneriche ();
            iview.GetSezioni (listSezioni);
        }

        void SetInfoGeneriche ()
        {
            string titoloElement = string.Empty;
            DettaglioBollettaModel modelInfoGenerihe = new DettaglioBollettaModel (titoloElement, TipoSezioneBolletta.INFO_GENERICHE, false);
            SectionInfoGenericheBolletta boll = new SectionInfoGenericheBolletta ();
            boll.isTitleVisible = false;
            boll.titolo = null;
            boll.totaleLabel = "Totale";
            // The euro sign is appended to the amount; with no installment only "€" is shown.
            boll.totale = this.rata?.importoSingolaRata + "€";
            boll.dataScadenzaLabel = FormatterHelper.GetLabelScadutaScade(this.rata?.dataScadenza);
            boll.dataScadenza = this.rata?.dataScadenza;
            boll.numeroBollettaLabel = "N. Rata";
            boll.numeroBolletta = this.GetPosizioneRata();
            boll.isDataEmissioneVisible = false;
            boll.dataEmissioneLabel = "Emessa il";
            boll.dataEmissione = null;
            boll.statoLabel = "Stato";
            boll.stato = rata?.dettaglioStatoPagamento?.statoPagamentoText;
            boll.coloreStato = rata?.dettaglioStatoPagamento?.statoPagamentoTextColor;
            boll.isButtonVisible = false;
			boll.buttonLabel = string.Empty;
            // These later assignments replace the defaults set just above. The pay button shows
            // only when IsRataDaPagare reports the installment as due.
            boll.isButtonVisible = rata != null && rata.IsRataDaPagare ();
            boll.buttonLabel = "Paga Ora";
            modelInfoGenerihe.list.Add (boll);
            this.AddSection (TipoSezioneBolletta.INFO_GENERICHE, modelInfoGenerihe);
            this.listSezioni.Add (TipoSezioneBolletta.INFO_GENERICHE);
        }
				
		public string GetPosizioneRata()
		{
			// For example, installment 2 of 6 gives "2/6"; with no installment the result is "/".
			return this.rata?.numeroRataIdentificativoUnivoco + "/" + this.rata?.numeroRate;
		}

        void AddSection (TipoSezioneBolletta tipoSezione, DettaglioBollettaModel model)
        {
            if (sezioni == null) {
                sezioni = new Dictionary<TipoSezioneBolletta, DettaglioBollettaModel> ();
            }
            // Replaces any model already stored for the section type, since Dictionary.Add throws
            // on a duplicate key.
            if (sezioni.ContainsKey (tipoSezione)) {
                sezioni.Remove (tipoSezione);
            }
            sezioni.Add (tipoSezione, model);
        }

        public DettaglioBollettaModel GetDataBySection (TipoSezioneBolletta tipoSezione)
        {
            DettaglioBollettaModel res = null;
            if (sezioni != null && sezioni.ContainsKey (tipoSezione)) {
                sezioni.TryGetValue (tipoSezione, out res);
            }

            // The mock edits the stored model in place, so the change also shows on later reads; a
            // null result is left alone.
            if (MockRataInPagamento) {
                SetMockDataForRataInPagamento (res);    
            }

            return res;
        }

        public void ItemClick (SezioneDettaglioBolletta model)
        {
            // ToString is not overridden here, so the click-throttling key is the type name,
            // shared by every instance.
            if (!ClickManager.CanClick (ToString ())) {
                return;
            }
            if (model == null || rata == null || iview == null) {
                ErrorModel error = ErrorModel.ErrorGeneric ();
                ServiceBoot.Instance.GetErrorManager.ShowAlert (error);
                return;
            }

            // Only the general-info section starts a payment. The amount sent is importoResiduo,
            // not the importoSingolaRata shown as the total.
            if (model is SectionInfoGenericheBolletta) {
                ConstantAnalytics.RootFornitureAction (ConstantAnalytics.TypeTrackFornitura.PAGA_ORA_RATA);
                SiaPagamentiModel siaModel = new SiaPagamentiModel () {
                    CodiceFornitura = this.rata.codiceFornitura,
                    Commodity = this.rata.commodity,
                    IdFattura = this.rata.idModuloPagamentoRata,
                    Importo = this.rata.importoResiduo,
                    DataScadenza = this.rata.dataScadenza,
                    TipoDocumento = "R",
                    IsRata = true
                };
                iview.CheckEmailPagamenti(siaModel);
            }
        }

        public ElencoRate UpdateBollettaForSiaPaymentSuccessful (ElencoRate rata)
        {
            if (rata == null) {
                return null;
            }
            InteractorServiziStatoConti interactorServiziStatoConti = new InteractorServiziStatoConti ();
            // Only the installment plan identifier is passed, with the first two arguments null.
            // The same instance is returned unchanged.
            interactorServiziStatoConti.EliminaStatoConti (null, null, rata.numeroPianoRataIdentificativ);
            ServiceBoot.Instance.GetShareSettings.Set ("REFRESH_TOP_BILLS", "REFRESH_TOP_BILLS", true);
            return rata;
        }

        private void SetMockDataForRataInPagamento (DettaglioBollettaModel model)
        {
            if (model != null && model.list.Count > 0) {
                if (model.list [0] is SectionInfoGenericheBolletta) {
                    SectionInfoGenericheBolletta infoGeneriche = (model.list [0] as SectionInfoGenericheBolletta);
                    this.SetMockForRataInPagamento (infoGeneriche);
                }
            }
        }

        private void SetMockForRataInPagamento (SectionInfoGenericheBolletta infoGeneriche)
        {
            infoGeneriche.coloreStato = ColorApp.YELLOW;
            infoGeneriche.stato = "In Pagamento";
            infoGeneriche.isButtonVisible = false;
        }

    }
}
