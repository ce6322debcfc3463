/*
 * Defines the data source for a bill detail screen. Each DettaglioBollettaModel is a titled
 * section of a given kind holding a list of rows. Every row type derives from the empty
 * SezioneDettaglioBolletta base, so one list can mix general info, documents, chart header, chart,
 * instalment-plan header, summary lines and single instalments. Most types only hold display
 * strings and flags; the real logic is in SectionRate's ElencoRate constructor, which formats its
 * text from an instalment.
 */
using System;
using System.Collections.Generic;
using static NewLoyalty.Bollette.TopBollette.Model.StatoContiResponse;
using NewLoyalty.Forniture.Model;
using NewLoyalty.Helper;
using NewLoyalty.Models.REST;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Bollette.Model
{
    #region Section Info

    /// <summary>
    /// Classe del DataSource
    /// </summary>
    public class DettaglioBollettaModel
    {
        public string title { get; set; }
        public bool isVisibleInfo { get; set; }
        public TipoSezioneBolletta tipoSezione { get; set; }
        public List<SezioneDettaglioBolletta> list { get; set; }

        /// <summary>
        /// The row list starts empty rather than null, so callers can add rows straight after
        /// construction; isVisibleInfo is false unless passed.
        /// </summary>
        public DettaglioBollettaModel(string title, TipoSezioneBolletta tipoSezione, bool isVisibleInfo = false)
        {
            this.title = title;
            this.tipoSezione = tipoSezione;
            list = new List<SezioneDettaglioBolletta>();
            this.isVisibleInfo = isVisibleInfo;
        }
    }

    /// <summary>
    /// Empty common base that lets DettaglioBollettaModel.list hold any row kind; consumers tell
    /// rows apart by their concrete subclass.
    /// </summary>
    public class SezioneDettaglioBolletta
    {
        public SezioneDettaglioBolletta()
        {

        }
    }

    /// <summary>
    /// Header block for a bill or an instalment: each value travels with its own label string, and
    /// the bool flags say whether the balance, issue date, button and TV licence amount are shown.
    /// </summary>
    public class SectionInfoGenericheBolletta : SezioneDettaglioBolletta
    {
        #region INFO GENERICA - Bolletta / Rata

        public bool isTitleVisible { get; set; }
        public string titolo { get; set; }
        public string totaleLabel { get; set; }
        public string totale { get; set; }
        public string residuoLabel { get; set; }
        public string residuo { get; set; }
        public bool IsVisibleResiduo { get; set; }
        public string dataScadenzaLabel { get; set; }
        public string dataScadenza { get; set; }
        public string numeroBollettaLabel { get; set; }
        public string numeroBolletta { get; set; }
        public bool isDataEmissioneVisible { get; set; }
        public string dataEmissioneLabel { get; set; }
        public string dataEmissione { get; set; }
        public string statoLabel { get; set; }
        public string stato { get; set; }
        public string coloreStato { get; set; }
        public bool isButtonVisible { get; set; }
        public string buttonLabel { get; set; }
        public bool isCanoneTvVisible { get; set; }
        public string importoCanoneTvLabel { get; set; }
        public string importoCanoneTv { get; set; }

        #endregion
    }

    /// <summary>
    /// tipoDocumento is the kind that DettaglioBollettaInteractor.DownloadPdf maps to a service
    /// code, so it selects which PDF variant is requested.
    /// </summary>
    public class SectionDocumentoBolletta : SezioneDettaglioBolletta
    {
        public TipoSectionDocumentoBolletta tipoDocumento { get; set; }
        public string title { get; set; }
        public string titleViewer { get; set; }
        public string documentId { get; set; } // Usato per fare il download
        public string issueDate { get; set; } // Usato per fare il download

        public SectionDocumentoBolletta(TipoSectionDocumentoBolletta tipoDocumento, string title)
        {
            this.tipoDocumento = tipoDocumento;
            this.title = title;
        }
    }

    public class SectionHeaderGrafico : SezioneDettaglioBolletta
    {
        #region Unita di misura

        public string labelUnitaDiMisura { get; set; } // Ex: CONSUMO (S)
        public string valueUnitaDiMisura { get; set; } // Ex: mc

        #endregion

        #region Dati totali

        public string labelTotaleBolletta { get; set; } // Ex: IMPORTO DA PAGARE
        public string valueTotaleBolletta { get; set; } // Ex: € 19,00
        public string labelCanoneTv { get; set; } // Ex: CANONE TV
        public string valueCanoneTv { get; set; } // Ex: € 1,00

        #endregion

        public string colorSfondoView { get; set; }
        public string colorLineFooter { get; set; }
    }

    public class Grafico : SezioneDettaglioBolletta
    {
        public string colorSfondoView { get; set; }
    }

    public class SectionDettaglioRateizzazione : SezioneDettaglioBolletta
    {
        public string titolo { get; set; }
        public SectionDettaglioRateizzazione(string titolo)
        {
            this.titolo = titolo;
        }
    }

    /// <summary>
    /// The single-argument constructor leaves both texts null, for summary rows that need only
    /// their type.
    /// </summary>
    public class SectionRiepilogoBolletteRateizzate : SezioneDettaglioBolletta
    {
        public TypeRiepilogoBollette type { get; set; }
        public string leftText { get; set; }
        public string rightText { get; set; }

        public SectionRiepilogoBolletteRateizzate(TypeRiepilogoBollette type)
        {
            this.type = type;
        }

        public SectionRiepilogoBolletteRateizzate(TypeRiepilogoBollette type, string leftText, string rightText)
        {
            this.type = type;
            this.leftText = leftText;
            this.rightText = rightText;
        }
    }

    /// <summary>
    /// The (TypeRata, string) constructor builds a title-only row, while the ElencoRate constructor
    /// fills every display field and sets the type to DETAIL.
    /// </summary>
    public class SectionRate : SezioneDettaglioBolletta
    {
        public string title { get; set; }
        public string subTitle { get; set; }
        public string prezzo { get; set; }
        public string stato { get; set; }
        public string colorStato { get; set; }
        public ElencoRate rata { get; set; }
        public TypeRata typeRata { get; set; }

        public SectionRate(TypeRata typeRata, string title)
        {
            this.typeRata = typeRata;
            this.title = title;
        }

        public SectionRate(ElencoRate rata)
        {
            this.rata = rata;
            this.title = $"Rata {rata?.numeroRataIdentificativoUnivoco}";
            // The due date's slashes become dots and it is appended to the label FormatterHelper
            // picks for that date, so dd/mm/yyyy shows as that label followed by dd.mm.yyyy.
            this.subTitle = FormatterHelper.GetLabelScadutaScade(rata?.dataScadenza) + (rata?.dataScadenza.Replace("/", "."));
            // Amount "19,00" becomes "19,00 €"; with a null rata this still yields " €", because
            // concatenation treats null as empty.
            this.prezzo = rata?.importoSingolaRata + " €";
            this.stato = rata?.dettaglioStatoPagamento?.statoPagamentoText;
            this.colorStato = rata?.dettaglioStatoPagamento?.statoPagamentoTextColor;
            this.typeRata = TypeRata.DETAIL;
        }
    }
    #endregion
}
