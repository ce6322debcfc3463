/*
 * Builds and drives a bill-detail screen: the presenter turns one Bolletta into display sections
 * and hands them to an IDettaglioBolletta view. The sections live in two places: a dictionary from
 * section type to model, and listSezioni, which fixes the order in which the view shows them.
 * InitView is the entry point and must run first. For an installment plan, the sections come only
 * from an asynchronous PianoDiRientro call. Otherwise the general-info section is built at once,
 * and the DettaglioFattura callback later adds the documentation, receipt and multi-bill sections.
 * The view reads each model through GetDataBySection and sends taps to ItemClick, which opens
 * downloads, navigation or payment.
 */
using System;
using NewLoyalty.Bollette.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NewLoyalty.Models;
using NewLoyalty.Bollette.Interactor;
using NewLoyalty.Bollette.Interface;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Models.Sia;
using NewLoyalty.ServiziStatoConti;
using NewLoyalty.Bollette.Helper;
using NewLoyalty.Utils.Core;
using NewLoyalty.ServiziStatoConti.Rest;
using NewLoyalty.Models.Alert;
using NewLoyalty.Logging.Piattaforma;
using NewLoyalty.Enumerators;

namespace NewLoyalty.Bollette.Presenter
{
    public class DettaglioBollettaPresenter
    {
        public const int RELOAD_ALL_SECTION = -1;
        public const int RELOAD_ROW_AUTOREAD = 0;

        #region DATAS

        /// <summary>
        /// The only output channel: every section list, title, loader state, alert and navigation
        /// goes through this view.
        /// </summary>
        private readonly IDettaglioBolletta iview;

        private readonly DettaglioBollettaInteractor interactorDettaglioBolletta;

        /// <summary>
        /// Stays null until AddSection runs for the first time, so GetDataBySection must handle a
        /// null dictionary.
        /// </summary>
        private Dictionary<TipoSezioneBolletta, DettaglioBollettaModel> sezioni;

        /// <summary>
        /// Set by InitView; nearly every method reads it, and several assume it is non-null.
        /// </summary>
        private Bolletta bolletta;

        /// <summary>
        /// Picks the plan path in InitView, the fixed title in GetTitleSection and the extra
        /// analytics event when a rate is tapped.
        /// </summary>
        private bool isPianoDiRateizzazione = false;

        /// <summary>
        /// Display order only; the content of each entry is looked up in sezioni by type.
        /// </summary>
        List<TipoSezioneBolletta> listSezioni = new List<TipoSezioneBolletta>();

        /// <summary>
        /// Kept as fields because SetDocumentazione creates the section before the DettaglioFattura
        /// callback fills it. SetDettaglioRicevuta also checks whether sezioneDocumentazione was
        /// ever created.
        /// </summary>
        private DettaglioBollettaModel sezioneDocumentazione;
        private DettaglioBollettaModel sezioneRicevuta;

        /// <summary>
        /// A single shared instance: SetInfoGeneriche puts it into the INFO_GENERICHE section, and
        /// the DettaglioFattura callback later changes its titolo in place.
        /// </summary>
        SectionInfoGenericheBolletta infoGenericheBolletta = new SectionInfoGenericheBolletta();

        private DettaglioBollettaModel sezioneMultiBill;

        /// <summary>
        /// Handles the remote calls for invoice detail, repayment plan and clearing cached account
        /// state.
        /// </summary>
        InteractorServiziStatoConti interactorServiziStatoConti;

        /// <summary>
        /// Read from the session once, when the presenter is constructed.
        /// </summary>
        private Models.AppConfig _AppConfig = Managers.SessionManager.Instance.AppConfig;
        #endregion

        /// <summary>
        /// Creates both interactors up front. No data is loaded until InitView is called.
        /// </summary>
        public DettaglioBollettaPresenter(IDettaglioBolletta iview)
        {
            this.iview = iview;
            interactorDettaglioBolletta = new DettaglioBollettaInteractor();
            interactorServiziStatoConti = new InteractorServiziStatoConti();
        }

        #region ON DEMAND EVENT

        /// <summary>
        /// Only logs; it builds no sections.
        /// </summary>
        public void OnViewReady()
        {
            Utils.Logger.Log("OnViewReady");
        }
        #endregion


        /// <summary>
        /// Stores the bill and the plan flag, then builds sections along one of two paths. A plan
        /// returns early, so the view gets its sections only from the PianoDiRientro callback. A
        /// bill goes through SetInfoGeneriche, an optional rateizzazione entry and
        /// GetDettaglioFattura, then a first GetSezioni.
        /// </summary>
        public void InitView(Bolletta bolletta, bool isPianoDiRateizzazione = false)
        {
            try
            {
                this.isPianoDiRateizzazione = isPianoDiRateizzazione;
                this.bolletta = bolletta;

                if (isPianoDiRateizzazione)
                {
                    // The call is asynchronous, so nothing is shown yet when this returns.
                    SetRiepilogoBolletteRateizzate();
                    NewLoyalty.Helper.ConstantAnalytics.RootFornitureTrackState(NewLoyalty.Helper.ConstantAnalytics.TypeTrackFornitura.PIANO_DI_RIENTRO, "", false);
                    return;
                }

                // Runs before the null check below because it has its own guard. With a null bill,
                // GetSezioni receives an empty list.
                SetInfoGeneriche();


                if (bolletta != null)
                {
                    // Adds the rateizzazione entry before the invoice call, so it comes before any
                    // section that the callback appends.
                    if (bolletta.IsFatturaRateizzata())
                    {
                        SetDettaglioRateizzazione();
                    }
                    GetDettaglioFattura(bolletta.IsRata());
                }

                // First render with the sections built so far. The non-rata callback appends more
                // sections and calls GetSezioni again.
                iview.GetSezioni(listSezioni);
            }
            catch (Exception ex)
            {
                // Any exception is reported to the server as one string of semicolon-separated
                // key=value pairs: stack trace, message, class and method.
                var classe = nameof(DettaglioBollettaPresenter);
                var metodo = "InitView()";
                GWLogInteractor.LogToServer("log=" + ex.StackTrace + ";message=" + ex.Message + ";classe=" + classe + ";metodo=" + metodo + ";", GWLogTypes.GENERIC_ERROR);
            }
        }


        /// <summary>
        /// Returns the model stored for the type, or null when no section of that type exists or no
        /// section has been added yet.
        /// </summary>
        public DettaglioBollettaModel GetDataBySection(TipoSezioneBolletta tipoSezione)
        {
            DettaglioBollettaModel model = null;

            if (sezioni != null && sezioni.ContainsKey(tipoSezione))
            {
                sezioni.TryGetValue(tipoSezione, out model);
            }

            return model;
        }


        /// <summary>
        /// Fills the shared infoGenericheBolletta and registers it as the first INFO_GENERICHE
        /// section. It returns without adding anything when there is no bill, so the section and
        /// its list entry then do not exist.
        /// </summary>
        private void SetInfoGeneriche()
        {
            var sectionInfoGenericheBolletta = new DettaglioBollettaModel(string.Empty, TipoSezioneBolletta.INFO_GENERICHE);
            bool isRata = false;
            if (bolletta == null)
            {
                return;
            }

            isRata = bolletta.IsRata();
            // Installments hide the title; the invoice callback may later set titolo.
            infoGenericheBolletta.isTitleVisible = !isRata;
            infoGenericheBolletta.titolo = string.Empty;

            infoGenericheBolletta.totaleLabel = "Totale";
            infoGenericheBolletta.totale = bolletta?.importoFattura + " €";

            infoGenericheBolletta.IsVisibleResiduo = false;
            // The residual row appears only for non-receipts whose residual is present, differs
            // from the total and is not zero. With a total of 120 and a residual of 50 the row is
            // shown; a residual of 120 or 0 hides it.
            if (bolletta != null && !bolletta.IsRicevuta() && bolletta?.importoResiduo != null && bolletta.importoResiduo != bolletta.importoFattura && !HelperFattura.IsEqualToZero(bolletta.importoResiduo))
            {
                infoGenericheBolletta.residuoLabel = "Residuo";
                infoGenericheBolletta.residuo = bolletta?.importoResiduo + " €";
                infoGenericheBolletta.IsVisibleResiduo = true;
            }
            // BolletteHelper picks the label from the due date itself.
            infoGenericheBolletta.dataScadenzaLabel = BolletteHelper.GetLabelScadutaScade(bolletta?.dataScadenza);
            infoGenericheBolletta.dataScadenza = bolletta?.dataScadenza;

            // The installment label takes priority, then the receipt label; any other bill gets
            // the default label.
            if (bolletta != null & isRata)
            {
                infoGenericheBolletta.numeroBollettaLabel = "N. Rata";
            }
            else if (bolletta != null && bolletta.IsRicevuta())
            {
                infoGenericheBolletta.numeroBollettaLabel = "N. Ricevuta";
            }
            else
            {
                infoGenericheBolletta.numeroBollettaLabel = "N. Bolletta";
            }

            // An installment shows its position, for example "2/6" from GetPosizioneRata; other
            // bills show the document number without zeros.
            infoGenericheBolletta.numeroBolletta = isRata ? GetPosizioneRata() : bolletta?.NumeroDocumentoWithoutZero;

            // Installments hide the emission date and leave it null.
            infoGenericheBolletta.isDataEmissioneVisible = bolletta != null && !isRata;
            infoGenericheBolletta.dataEmissioneLabel = "Emessa il";
            infoGenericheBolletta.dataEmissione = isRata ? null : bolletta?.dataEmissione;

            infoGenericheBolletta.statoLabel = "Stato";

            infoGenericheBolletta.isCanoneTvVisible = false;
            // Whether the TV-fee row shows depends only on HelperFattura judging the amount to be
            // non-zero.
            if (!HelperFattura.IsEqualToZero(bolletta?.importocanoneTV))
            {
                infoGenericheBolletta.isCanoneTvVisible = true;
                infoGenericheBolletta.importoCanoneTvLabel = "Canone TV";
                infoGenericheBolletta.importoCanoneTv = bolletta?.importocanoneTV + " €";
            }

            infoGenericheBolletta.stato = bolletta?.dettaglioStatoPagamento?.statoPagamentoText;
            infoGenericheBolletta.coloreStato = bolletta?.dettaglioStatoPagamento?.statoPagamentoTextColor;

            // Sets isButtonVisible before the label is chosen; the label does not change
            // visibility.
            HiddenForButtonPagaOra();
            // For receipts the label is replaced by the subscription string stored under
            // Key_titoloButtonPaga; other bills keep the installment or bill wording chosen here.
            infoGenericheBolletta.buttonLabel = isRata ? "Paga Ora" : "Paga la bolletta";
            string s = infoGenericheBolletta.buttonLabel;
            (Managers.SessionManager.Instance.AppConfig.app.subscription.strings).TryGetValue(Managers.SessionManager.Instance.AppConfig.app.subscription.Key_titoloButtonPaga, out s);
            infoGenericheBolletta.buttonLabel = bolletta.IsRicevuta() ? s : infoGenericheBolletta.buttonLabel;

            sectionInfoGenericheBolletta.list.Add(infoGenericheBolletta);
            AddSection(TipoSezioneBolletta.INFO_GENERICHE, sectionInfoGenericheBolletta);
            listSezioni.Add(TipoSezioneBolletta.INFO_GENERICHE);
        }

        /// <summary>
        /// The pay button shows when the installment or bill is still payable. The subscription
        /// check runs afterwards and can force it hidden whatever the first result was.
        /// </summary>
        private void HiddenForButtonPagaOra()
        {
            if (bolletta != null)
            {
                infoGenericheBolletta.isButtonVisible = bolletta.IsRata() ? bolletta.IsRataDaPagare() : bolletta.IsBollettaDaPagare();
            }

            if (HiddenForSubscritpion())
            {
                infoGenericheBolletta.isButtonVisible = false;
            }
        }

        /// <summary>
        /// True only for receipts whose payment state is one of the three listed strings, or whose
        /// domiciliata value is non-empty. The same test hides the pay button and removes the
        /// documentation section.
        /// </summary>
        private bool HiddenForSubscritpion()
        {
            
            return bolletta.IsRicevuta() && (bolletta.dettaglioStatoPagamento.statoPagabilita == "ACCREDITO SU CC"
                                             || bolletta.dettaglioStatoPagamento.statoPagabilita == "ADDEBITO SU CC"
                                             || bolletta.dettaglioStatoPagamento.statoPagabilita == "ADDEBITO IN VERIFICA"
                                             || !string.IsNullOrEmpty(bolletta.domiciliata));
        }

        /// <summary>
        /// Adds a chart-header section with fixed labels. Unit and total are set to "Non
        /// disponibile"; only the TV fee is taken from the bill.
        /// </summary>
        private void SetBollettaInDettaglio()
        {
            if (bolletta == null)
            {
                return;
            }


            var model = new DettaglioBollettaModel(string.Empty, TipoSezioneBolletta.BOLLETTA_IN_DETTAGLIO);
            // Registered before it is filled. Because the dictionary holds the same model object,
            // items added later still appear.
            AddSection(TipoSezioneBolletta.BOLLETTA_IN_DETTAGLIO, model);

            var sectionHeaderGrafico = new SectionHeaderGrafico();

            sectionHeaderGrafico.labelUnitaDiMisura = "kwh";
            sectionHeaderGrafico.valueUnitaDiMisura = "Non disponibile";

            sectionHeaderGrafico.labelTotaleBolletta = "Totale bolletta";
            sectionHeaderGrafico.valueTotaleBolletta = "Non disponibile";

            sectionHeaderGrafico.labelCanoneTv = "Canone TV";
            sectionHeaderGrafico.valueCanoneTv = bolletta.importocanoneTV;

            model.list.Add(sectionHeaderGrafico);
            listSezioni.Add(TipoSezioneBolletta.BOLLETTA_IN_DETTAGLIO);
        }

        /// <summary>
        /// Creates an empty documentation section and appends it to the order. The DettaglioFattura
        /// callback adds the PDF items afterwards.
        /// </summary>
        private void SetDocumentazione()
        {
            sezioneDocumentazione = new DettaglioBollettaModel(string.Empty, TipoSezioneBolletta.DOCUMENTAZIONE);

            sezioneDocumentazione.title = "Documentazione";

            AddSection(TipoSezioneBolletta.DOCUMENTAZIONE, sezioneDocumentazione);
            listSezioni.Add(TipoSezioneBolletta.DOCUMENTAZIONE);

        }
        /// <summary>
        /// Does nothing for non-receipts. For a receipt it appends a section with one HTML_RICEVUTA
        /// item; tapping that item runs DownloadRicevuta with its id and issue date. It is called
        /// with the computed period on success and with "Ricevuta" on failure.
        /// </summary>
        private void SetDettaglioRicevuta(string periodoDiRif)
        {
            if (bolletta.IsRicevuta())
            {
                // Removing and re-adding DOCUMENTAZIONE places it after DETTAGLIO_RICEVUTA, since
                // the view shows sections in listSezioni order. If HiddenForSubscritpion has
                // already taken DOCUMENTAZIONE out, it is not added back.
                bool conDocumentazione = sezioneDocumentazione != null && listSezioni.Remove(TipoSezioneBolletta.DOCUMENTAZIONE);


                // Kept in a field, like the documentation section, because it is assigned to again
                // on each call.
                sezioneRicevuta = new DettaglioBollettaModel(string.Empty, TipoSezioneBolletta.DETTAGLIO_RICEVUTA);

                sezioneRicevuta.title = "Dettaglio ricevuta";

                AddSection(TipoSezioneBolletta.DETTAGLIO_RICEVUTA, sezioneRicevuta);
                listSezioni.Add(TipoSezioneBolletta.DETTAGLIO_RICEVUTA);
                
                
                
                if (conDocumentazione) { listSezioni.Add(TipoSezioneBolletta.DOCUMENTAZIONE); }

                // The item's header text comes from the subscription strings under
                // Key_titoloHeaderDettaglio.
                var textpdf = string.Empty;
                (Managers.SessionManager.Instance.AppConfig.app.subscription.strings).TryGetValue(Managers.SessionManager.Instance.AppConfig.app.subscription.Key_titoloHeaderDettaglio, out textpdf);

                var section = new SectionDocumentoBolletta(TipoSectionDocumentoBolletta.HTML_RICEVUTA, textpdf);

                // Dots in the emission date become slashes, so a value shaped a.b.c is sent as
                // a/b/c to GetRicevuta.
                string newDataEmissione = bolletta?.dataEmissione.Replace(".", "/");
                section.issueDate = newDataEmissione;
                section.documentId = bolletta?.numeroDocumento;
                // Becomes the title of the receipt viewer opened by DownloadRicevuta.
                section.titleViewer = periodoDiRif;

                sezioneRicevuta.list.Add(section);
            }

        }

        /// <summary>
        /// Appends the MULTI_BILL section after all earlier sections. Its single PDF_MULTIBILL
        /// item's text is formatted from the config key SummaryMultiBillText with two arguments.
        /// For a non-installment with Plico "P1", the arguments are "bolletta" and "P1".
        /// </summary>
        private void SetMultiBill(bool isRata)
        {
            var typeElement = isRata ? "rata" : "bolletta";
            var plico = bolletta.Plico;

            string key = "SummaryMultiBillText";
            List<string> list = new List<string>();
            list.Add(typeElement);
            list.Add(plico);
            string summaryText = NewLoyalty.Utils.Core.FormatterHelper.GetFormattedStringFromConfig(key, list);
            var section = new SectionDocumentoBolletta(TipoSectionDocumentoBolletta.PDF_MULTIBILL, summaryText);
           
            // The section title comes from the config key ActiveMultiBillTitle, with no arguments.
            string titleMultiBill = NewLoyalty.Utils.Core.FormatterHelper.GetFormattedStringFromConfig("ActiveMultiBillTitle", null);
            sezioneMultiBill = new DettaglioBollettaModel(titleMultiBill, TipoSezioneBolletta.MULTI_BILL);


            sezioneMultiBill.list.Add(section);

            AddSection(TipoSezioneBolletta.MULTI_BILL, sezioneMultiBill);
            listSezioni.Add(TipoSezioneBolletta.MULTI_BILL);
        }

        /// <summary>
        /// Clears the section title, then loads document options. An installment only gets its
        /// "Rata" title and makes no remote call, so it has no documentation, receipt or multi-bill
        /// section. Any other bill calls DettaglioFattura and builds those sections in the
        /// callback.
        /// </summary>
        private void GetDettaglioFattura(bool isRata)
        {
            try
            {
                iview.UpdateSectionTitle(string.Empty);

                // All three candidate items are built up front; the response decides which ones go
                // into the documentation section.
                var unicoPdf = new SectionDocumentoBolletta(TipoSectionDocumentoBolletta.DEFAULT, "Scarica PDF");
                var sintesi = new SectionDocumentoBolletta(TipoSectionDocumentoBolletta.PDF_SINTESI, Managers.SessionManager.Instance.AppConfig.app.MultiBill.DownloadPdfSintesi);
                var dettaglio = new SectionDocumentoBolletta(TipoSectionDocumentoBolletta.PDF_DETTAGLIO, Managers.SessionManager.Instance.AppConfig.app.MultiBill.DownlaodPdfDettaglio);

                if (isRata)
                {
                    iview.UpdateSectionTitle("Rata " + bolletta?.numeroPosizioneRata);
                }
                else
                {
                    interactorServiziStatoConti.DettaglioFattura(bolletta.numeroDocumento,
                                                                (complete, e) =>
                                                                {
                                                                    // Responses of any other type are ignored: no
                                                                    // section is added and GetSezioni is not called
                                                                    // again.
                                                                    if (complete != null && complete is ResponseDettaglioFattura)
                                                                    {
                                                                        // Must run before the items are added, because it
                                                                        // creates the section they go into.
                                                                        SetDocumentazione();
                                                                        var resp = complete as ResponseDettaglioFattura;
                                                                        // When both the period and the send type are
                                                                        // present, send type "BS" (case-insensitive) gives
                                                                        // the summary and detail PDFs, and any other value
                                                                        // gives the single "Scarica PDF" item. When either
                                                                        // field is missing, both PDFs are added.
                                                                        if (!string.IsNullOrEmpty(resp.dettaglioFattura?.periodoDiRiferimento) && !string.IsNullOrEmpty(resp.dettaglioFattura?.tipoInvioFattura))
                                                                        {
                                                                            if (resp.dettaglioFattura.tipoInvioFattura.ToUpper().Equals("BS"))
                                                                            {
                                                                                sezioneDocumentazione.list.Add(sintesi);
                                                                                sezioneDocumentazione.list.Add(dettaglio);
                                                                            }
                                                                            else
                                                                            {
                                                                                sezioneDocumentazione.list.Add(unicoPdf);
                                                                            }
                                                                            // This callback only runs when isRata is false, so
                                                                            // the title always comes from GetDescriptionFattura.
                                                                            infoGenericheBolletta.titolo = isRata ? "Rata " + bolletta.numeroPosizioneRata
                                                                                            : HelperFattura.GetDescriptionFattura(resp.dettaglioFattura.descrizioneFattura);
                                                                        }
                                                                        else
                                                                        {
                                                                            infoGenericheBolletta.titolo = isRata ? "Rata " + bolletta.numeroPosizioneRata
                                                                                            : HelperFattura.GetDescriptionFattura(resp.dettaglioFattura?.descrizioneFattura);
                                                                            sezioneDocumentazione.list.Add(sintesi);
                                                                            sezioneDocumentazione.list.Add(dettaglio);
                                                                        }
                                                                        // For receipts the title set above is replaced by
                                                                        // the subscription text under
                                                                        // Key_descrizioneDettaglioRicevuta.
                                                                        if (bolletta.IsRicevuta())
                                                                        {
                                                                            var titoloRicevuta = string.Empty;
                                                                            (Managers.SessionManager.Instance.AppConfig.app.subscription.strings).TryGetValue(Managers.SessionManager.Instance.AppConfig.app.subscription.Key_descrizioneDettaglioRicevuta, out titoloRicevuta);
                                                                            infoGenericheBolletta.titolo = titoloRicevuta;
                                                                        }
                                                                        // Removes documentation from the order list, its
                                                                        // items and the dictionary, so GetDataBySection then
                                                                        // returns null for it. sezioneDocumentazione stays
                                                                        // set, which SetDettaglioRicevuta relies on.
                                                                        if (HiddenForSubscritpion())
                                                                        {
                                                                            listSezioni.Remove(TipoSezioneBolletta.DOCUMENTAZIONE);
                                                                            sezioneDocumentazione.list.Remove(sintesi);
                                                                            sezioneDocumentazione.list.Remove(dettaglio);
                                                                            sezioneDocumentazione.list.Remove(unicoPdf);
                                                                            sezioni.Remove(TipoSezioneBolletta.DOCUMENTAZIONE);

                                                                        }
                                                                        // CalcolaPeriodoRiferimento is evaluated twice: once
                                                                        // for the screen title and once for the receipt
                                                                        // viewer title.
                                                                        iview.UpdateSectionTitle(resp.dettaglioFattura?.CalcolaPeriodoRiferimento());
                                                                        SetDettaglioRicevuta(resp.dettaglioFattura?.CalcolaPeriodoRiferimento());

                                                                       

                                                                        // Multi-bill is appended last, after documentation
                                                                        // and receipt.
                                                                        if (bolletta.IsMultibill)
                                                                        {
                                                                            SetMultiBill(isRata);
                                                                        }

                                                                       
                                                                        // Second render, now with the full ordered list.
                                                                        iview.GetSezioni(listSezioni);
                                                                    }
                                                                },
                                                                (error, e) =>
                                                                {
                                                                    // On service error only the receipt section (for
                                                                    // receipts) and a fallback title are set. This path
                                                                    // does not call GetSezioni.
                                                                    SetDettaglioRicevuta("Ricevuta");
                                                                    iview.UpdateSectionTitle(isRata ? "Rata " + bolletta.numeroPosizioneRata : "Fattura ");
                                                                });
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown while starting the call get the same fallback as the error
                // callback.
                Utils.Logger.Log(ex);
                SetDettaglioRicevuta("Ricevuta");
                iview.UpdateSectionTitle(isRata ? "Rata "+bolletta.numeroPosizioneRata : "Fattura ");
            }

        }

        /// <summary>
        /// Adds one entry whose tap in ItemClick opens GoToDettaglioDiRateizzazione with the
        /// current bill.
        /// </summary>
        private void SetDettaglioRateizzazione()
        {
            if (bolletta == null)
            {
                return;
            }

            var model = new DettaglioBollettaModel(string.Empty, TipoSezioneBolletta.DETTAGLIO_RATEIZZAZIONE);
            model.title = "Dettaglio Rateizzazione";

            var section = new SectionDettaglioRateizzazione("Piano di rateizzazione");
            model.list.Add(section);

            AddSection(TipoSezioneBolletta.DETTAGLIO_RATEIZZAZIONE, model);
            listSezioni.Add(TipoSezioneBolletta.DETTAGLIO_RATEIZZAZIONE);
        }

        /// <summary>
        /// Loads the repayment plan by numPianoRata and maps it into an InfoPianoRientroModel
        /// stored on the bill. It then builds the summary and rates sections and renders.
        /// Exceptions in the callbacks are not caught here; the catch only covers starting the
        /// call.
        /// </summary>
        private void SetRiepilogoBolletteRateizzate()
        {

            try
            {

                if (bolletta == null)
                {
                    return;
                }

                interactorServiziStatoConti.PianoDiRientro(bolletta.numPianoRata,
            (complete, e) =>
            {
                // A response whose pianoDiRientro is null falls through silently, so the screen
                // gets no sections and no alert.
                if (complete != null && complete is ResponsePianoDiRientro && (complete as ResponsePianoDiRientro).pianoDiRientro != null)
                {
                    var resp = (complete as ResponsePianoDiRientro).pianoDiRientro;
                    // Only the business partner, contract account, rate count, total and start
                    // date come from the response; the three remaining fields are set to "not
                    // found".
                    InfoPianoRientroModel infoPiano = new InfoPianoRientroModel()
                    {
                        numeroBusinessPartner = resp.NumeroBusinessPartner,
                        numeroContoContrattuale = resp.NContoContrattuale,
                        numeroRate = resp.NumRate,
                        importoTotalePiano = resp.ImportoTotalePiano,
                        dataInizioPianoRientro = resp.DataInizioPiano,
                        numeroPianoRata = "not found",
                        numeroRatePagate = "not found",
                        numeroPianoRataIdentificativ = "not found"
                    };

                    List<FatturePianoRientro> listFatturePRientro = new List<FatturePianoRientro>();

                    // Each entry in ElencoFatturePianoRientro.results becomes one
                    // FatturePianoRientro, in order. A null list leaves the invoice list empty but
                    // not null.
                    if (resp != null && resp.ElencoFatturePianoRientro != null)
                    {
                        foreach (var item in resp.ElencoFatturePianoRientro.results)
                        {
                            var fatPRient = new FatturePianoRientro
                            {
                                numeroDocumento = item.Numerodocumento,
                                dataEmissione = item.Dataemissione,
                                dataScadenza = item.Datascadenza,
                                importoDellaFattura = item.Importodellafattura,
                                importoResiduo = item.Importoresiduo
                            };

                            listFatturePRientro.Add(fatPRient);
                        }

                    }
                    infoPiano.fatturePianoRientro = listFatturePRientro;
                    List<ElencoRate> listRate = new List<ElencoRate>();
                    if (resp != null && resp.ElencoRate != null)
                    {
                        // Each rate takes its own fields plus the plan type, rate count and the
                        // current bill's document, supply and commodity. GoToDettaglioRata later
                        // receives this enriched rate.
                        foreach (var item in resp.ElencoRate.results)
                        {
                            var rate = new ElencoRate
                            {
                                numeroPianoRataIdentificativ = item.Numeropianorataidentificativo,
                                numeroRataIdentificativoUnivoco = item.Numerorataidentificativounivno.ToString() ?? "",
                                idModuloPagamentoRata = item.Idmodulodipagamentorata,
                                dataScadenza = item.Datascadenzarata.Replace("-", "."),
                                importoSingolaRata = item.Importosingolarata,
                                importoResiduo = item.Importoresiduo,
                                note = item.Note,
                                numeroPianoRataIdExt = item.Numeropianorataidext,
                                tipologiaPianoRientro = resp.TipoPiano,
                                numeroRate = resp.NumRate,
                                numeroDocumento = bolletta.numeroDocumento,
                                codiceFornitura = bolletta.NumFornitura,
                                commodity = bolletta.Commodity
                            };

                            // HelperFattura derives each rate's payment text and colour from the
                            // raw item.
                            DettaglioStatoPagamento dettaglipPag = HelperFattura.SetDescAndColorPayPianoDiRientro(item);
                            rate.dettaglioStatoPagamento = dettaglipPag;

                            listRate.Add(rate);
                        }
                    }
                    infoPiano.elencoRate = listRate;
                    // Mutates the bill passed to InitView, so any caller holding that same object
                    // sees the plan data.
                    bolletta.infoPianoRientro = infoPiano;

                    var model = new DettaglioBollettaModel(string.Empty, TipoSezioneBolletta.RIEPILOGO_BOLLETTE_RATEIZZATE);
                    model.title = "Riepilogo bollette rateizzate";
                    if (bolletta.infoPianoRientro != null && bolletta.infoPianoRientro.fatturePianoRientro != null)
                    {
                        foreach (var item in bolletta.infoPianoRientro.fatturePianoRientro)
                        {
                            // One DETAIL row per invoice, then a separator, the total and the rate
                            // count. Two invoices give five items.
                            model.list.Add(new SectionRiepilogoBolletteRateizzate(TypeRiepilogoBollette.DETAIL, "N. " + item.numeroDocumentoWithoutZero, item.importoDellaFattura + " €"));
                        }

                        model.list.Add(new SectionRiepilogoBolletteRateizzate(TypeRiepilogoBollette.SEPARATOR));
                        
                        var titoloElencoTotPiano = "Importo Totale\n(interessi inclusi)";

                        model.list.Add(new SectionRiepilogoBolletteRateizzate(TypeRiepilogoBollette.TOTALE_PIANO, titoloElencoTotPiano, bolletta.infoPianoRientro.importoTotalePiano + " €" ));
                        model.list.Add(new SectionRiepilogoBolletteRateizzate(TypeRiepilogoBollette.DETAIL, "Numero rate", bolletta.infoPianoRientro.numeroRate ?? ""));
                    }
                    AddSection(TipoSezioneBolletta.RIEPILOGO_BOLLETTE_RATEIZZATE, model);
                    listSezioni.Add(TipoSezioneBolletta.RIEPILOGO_BOLLETTE_RATEIZZATE);

                    // The rates section must follow the summary in listSezioni, and it reads
                    // infoPianoRientro set just above.
                    SetRate();

                    iview.GetSezioni(listSezioni);
                }
            },
            (error, e) =>
            {
                // A failed plan call shows the ErrorMGM alert; its callback sends the view back a
                // page.
                NewLoyalty.Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(NewLoyalty.ServiceError.Model.ErrorModel.ErrorMGM(), (sender, eeee) => iview.BackPage(), null, null);
            });
            }
            catch (Exception ex)
            {
                Utils.Logger.Log(ex);
            }
        }

        /// <summary>
        /// Builds the RATE section: one HEADER row, then one row per rate in plan order. ItemClick
        /// ignores taps on the header row.
        /// </summary>
        private void SetRate()
        {
            if (bolletta == null)
            {
                return;
            }

            var model = new DettaglioBollettaModel(string.Empty, TipoSezioneBolletta.RATE);

            model.list.Add(new SectionRate(TypeRata.HEADER, "Rate"));

            if (bolletta.infoPianoRientro != null && bolletta.infoPianoRientro.elencoRate != null)
            {
                foreach (var item in bolletta.infoPianoRientro.elencoRate)
                {
                    model.list.Add(new SectionRate(item));
                }
            }

            AddSection(TipoSezioneBolletta.RATE, model);
            listSezioni.Add(TipoSezioneBolletta.RATE);
        }


        /// <summary>
        /// Replaces any model already stored for the type. It never touches listSezioni, so callers
        /// add to the order list themselves.
        /// </summary>
        private void AddSection(TipoSezioneBolletta tipoSezione, DettaglioBollettaModel model)
        {
            if (sezioni == null)
            {
                sezioni = new Dictionary<TipoSezioneBolletta, DettaglioBollettaModel>();
            }
            
            if (sezioni.ContainsKey(tipoSezione))
            {
                sezioni.Remove(tipoSezione);
            }
            sezioni.Add(tipoSezione, model);
        }

        /// <summary>
        /// A plan gets a fixed title. A null bill or a non-installment gets GetTitleForBolletta,
        /// which is empty. An installment gets "Rata " plus its position.
        /// </summary>
        public string GetTitleSection()
        {
            if (isPianoDiRateizzazione)
            {
                return "Piano di rateizzazione";
            }

            if (bolletta == null || !bolletta.IsRata())
            {
                return GetTitleForBolletta();
            }
           
                return GetTitleForRata();
        }

        public string GetTitleForRata()
        {
            return "Rata " + bolletta?.numeroPosizioneRata;
        }

        public string GetTitleForBolletta()
        {
            return "";
        }

        /// <summary>
        /// Joins the position and total with a slash only when the total is non-empty: "2" and "6"
        /// give "2/6", while "2" with no total gives "2".
        /// </summary>
        public string GetPosizioneRata()
        {
            return bolletta?.numeroPosizioneRata + (string.IsNullOrEmpty(bolletta?.totaleRate) ? "" : "/" + bolletta?.totaleRate);
        }

        #region Event on click


        /// <summary>
        /// Dispatches a tapped row by its runtime type: documents start a download, a rateizzazione
        /// entry or rate navigates, and general info starts payment. Rows of any other type do
        /// nothing.
        /// </summary>
        public void ItemClick(SezioneDettaglioBolletta model)
        {
            // ClickManager is keyed on ToString(), which this class does not override. The key is
            // therefore the full type name, shared by all instances.
            if (!Utils.ClickManager.CanClick(this.ToString()))
            {
                return;
            }

            // A missing row, bill or view shows the generic error alert instead of acting.
            if (model == null || bolletta == null || iview == null)
            {
                var error = ErrorModel.ErrorGeneric();
                NewLoyalty.Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(error, null, null, null);
                return;
            }

            if (model is SectionDocumentoBolletta)
            {
                var dati = model as SectionDocumentoBolletta;

                if ((model as SectionDocumentoBolletta).tipoDocumento == TipoSectionDocumentoBolletta.HTML_RICEVUTA)
                {
                    // Started without awaiting. The empty continuation only discards the task's
                    // completion.
                    DownloadRicevuta(dati).ContinueWith((arg) => { });

                }
                else
                {
                    // Only the DEFAULT item is tracked as PDF_SINTESI; every other document type,
                    // including PDF_SINTESI and PDF_MULTIBILL, is tracked as PDF_DETTAGLIO.
                    var type = ((model as SectionDocumentoBolletta).tipoDocumento == TipoSectionDocumentoBolletta.DEFAULT) ? NewLoyalty.Helper.ConstantAnalytics.TypeTrackFornitura.PDF_SINTESI : NewLoyalty.Helper.ConstantAnalytics.TypeTrackFornitura.PDF_DETTAGLIO;
                    if (bolletta.IsRicevuta())
                    {
                        var typo = ((model as SectionDocumentoBolletta).tipoDocumento == TipoSectionDocumentoBolletta.DEFAULT) ? NewLoyalty.Helper.ConstantAnalytics.Subscription.actionSintesi : NewLoyalty.Helper.ConstantAnalytics.Subscription.actionDettaglio;
                        NewLoyalty.Helper.ConstantAnalytics.TracciaSubscription(typo, string.Empty, "", false);
                    }
                    else
                    {
                        NewLoyalty.Helper.ConstantAnalytics.RootFornitureAction(type);
                    }
                    DownloadPdfAsync((model as SectionDocumentoBolletta).tipoDocumento).ContinueWith((arg) => { });

                }
                   
            }
            else if (model is SectionDettaglioRateizzazione)
            {
                iview.GoToDettaglioDiRateizzazione(bolletta);
            }
            else if (model is SectionRate)
            {
                // Header rows carry no rate and are skipped.
                if ((model as SectionRate).typeRata != TypeRata.HEADER)
                {
                    if (isPianoDiRateizzazione)
                    {
                        NewLoyalty.Helper.ConstantAnalytics.RootFornitureTrackState(NewLoyalty.Helper.ConstantAnalytics.TypeTrackFornitura.PIANO_DI_RIENTRO_RATA, "", false);
                    }
                    iview.GoToDettaglioRata((model as SectionRate).rata);
                }
            }
            else if (model is SectionInfoGenericheBolletta)
            {
                // Installments are paid by payment-module id and other bills by document number.
                // The amount is always the residual, not the total.
                var siaModel = new SiaPagamentiModel()
                {
                    CodiceFornitura = bolletta.NumFornitura,
                    Commodity = bolletta.Commodity,
                    IdFattura = bolletta.IsRata() ? bolletta.idModuloDiPagamentoRata : bolletta.numeroDocumento,
                    Importo = bolletta.importoResiduo,
                    DataScadenza = bolletta.dataScadenza,
                    TipoDocumento = bolletta.tipoDocumento=="S"?"F": bolletta.tipoDocumento,//This is to resolve ws getpayment issue in case of Sintetica
                    IsRata = bolletta.IsRata(),
                    numPianoRata = bolletta.numPianoRata
                    
                };

                if (bolletta.IsRicevuta())
                {
                    NewLoyalty.Helper.ConstantAnalytics.TracciaSubscription(NewLoyalty.Helper.ConstantAnalytics.Subscription.actionPagaOra, "", "", false);
                }
                else
                {
                    var typeFornitura = bolletta.IsRata() ? NewLoyalty.Helper.ConstantAnalytics.TypeTrackFornitura.PAGA_ORA_RATA : NewLoyalty.Helper.ConstantAnalytics.TypeTrackFornitura.PAGA_ORA_BOLLETTA;
                    NewLoyalty.Helper.ConstantAnalytics.RootFornitureAction(typeFornitura);
                }


                // The view receives the payment model to continue the payment flow.
                iview.CheckEmailPagamenti(siaModel);
            }
        }

        /// <summary>
        /// Shows the loader around GetRicevuta, which gets the supply number, document id, issue
        /// date and the literal "2". An empty or null HTML result tracks an analytics event and
        /// shows an overlay with config texts; otherwise the HTML opens with the period as title.
        /// </summary>
        private async Task DownloadRicevuta(SectionDocumentoBolletta dati)
        {
            iview.Loader(true);

            var responseHtml = await Subscription.InteractorSubscription.Instance.GetRicevuta(bolletta?.NumFornitura, dati.documentId ?? "", dati.issueDate ?? "", "2");

            iview.Loader(false);

            if (string.IsNullOrEmpty(responseHtml))
            {
                NewLoyalty.Helper.ConstantAnalytics.TracciaSubscription(NewLoyalty.Helper.ConstantAnalytics.Subscription.ricevutaNonDisponibile, string.Empty, "",false);

                var titoloOv = string.Empty;
                var descrOv = string.Empty;

                (Managers.SessionManager.Instance.AppConfig.app.subscription.strings).TryGetValue(Managers.SessionManager.Instance.AppConfig.app.subscription.Key_titoloRicevutaOverlayErrore, out titoloOv);
                (Managers.SessionManager.Instance.AppConfig.app.subscription.strings).TryGetValue(Managers.SessionManager.Instance.AppConfig.app.subscription.Key_descrizioneRicevutaOverlayErrore, out descrOv);

                // Only the close button is shown: the first button and the cancel button are both
                // hidden.
                var confirModel = new ConfermaModel()
                {
                    Title = titoloOv,
                    SubTitle = descrOv,
                    HiddenFirstButton = true,
                    ShowCancelButton = false,
                    CloseOnResult = false,
                    HiddenCloseButton = false,

                };
                iview.ShowAlert(confirModel);
            }
            else
            {
                NewLoyalty.Helper.ConstantAnalytics.TracciaSubscription(NewLoyalty.Helper.ConstantAnalytics.Subscription.visualizzaRicevuta, string.Empty, "", false);
                iview.GoToRicevuta(responseHtml, dati.titleViewer);
            }
        }

        /// <summary>
        /// Works on the bill passed in, not the stored field. It clears the cached account state
        /// remotely, sets the shared REFRESH_TOP_BILLS flag and marks the bill as being paid. It
        /// returns the same instance, or null for a null input.
        /// </summary>
        public Bolletta UpdateBollettaForSiaPaymentSuccessful(Bolletta bolletta)
        {
            if (bolletta == null)
            {
                return null;
            }
            // Type "R" (case-insensitive) clears by plan number; every other type clears by
            // document number.
            if (bolletta.tipoDocumento.ToUpper().Equals("R"))
            {
                interactorServiziStatoConti.EliminaStatoConti(null, null, bolletta.numPianoRata);
            }
            else
            {
                interactorServiziStatoConti.EliminaStatoConti(null, bolletta.numeroDocumento, null);
            }
            NewLoyalty.Helper.Boot.ServiceBoot.Instance.GetShareSettings.Set("REFRESH_TOP_BILLS", "REFRESH_TOP_BILLS",true);

            bolletta.note = "in pagamento";

            // Text and colour are overwritten only when they already hold a value, so a missing
            // payment-state text stays null.
            if (bolletta.dettaglioStatoPagamento != null && bolletta.dettaglioStatoPagamento.statoPagamentoText != null)
            {
                bolletta.dettaglioStatoPagamento.statoPagamentoText = "In Pagamento";
            }

            if (bolletta.dettaglioStatoPagamento != null && bolletta.dettaglioStatoPagamento.statoPagamentoTextColor != null)
            {
                bolletta.dettaglioStatoPagamento.statoPagamentoTextColor = NewLoyalty.Helper.ColorApp.YELLOW;
            }

            return bolletta;

        }


        
        /// <summary>
        /// Downloads the PDF for the given item type with the loader shown. A null result shows
        /// nothing more. Otherwise GoToPdf opens it with a title that depends on the type.
        /// </summary>
        public async Task DownloadPdfAsync(TipoSectionDocumentoBolletta tipo)
        {
            iview.Loader(true);
            
            byte[] result = await DownloadService.DownloadPDFBolletta(tipo, bolletta);

            iview.Loader(false);

            if (result != null && result!=null)
            {
                // The summary-PDF title is the default, so DEFAULT and any unlisted type fall back
                // to it.
                string title = Managers.SessionManager.Instance.AppConfig.app.MultiBill.PdfSintesi; 
                
                switch (tipo)
                {
                    case TipoSectionDocumentoBolletta.PDF_SINTESI:
                        title = Managers.SessionManager.Instance.AppConfig.app.MultiBill.PdfSintesi;
                        break;
                    case TipoSectionDocumentoBolletta.PDF_DETTAGLIO:
                        title = Managers.SessionManager.Instance.AppConfig.app.MultiBill.PdfDettaglio;
                        break;
                    case TipoSectionDocumentoBolletta.PDF_MULTIBILL:
                        // The multi-bill title is formatted from the config key RiepilogoSintesi,
                        // with no arguments.
                        title = FormatterHelper.GetFormattedStringFromConfig("RiepilogoSintesi", null);
                        break;


                }
               
                iview.GoToPdf(result, title);

            }
            iview.Loader(false);
        }
        #endregion
    }



}
