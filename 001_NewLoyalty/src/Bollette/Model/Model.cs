/*
 * Holds the bill list data and the rules that classify a bill from its raw status strings.
 * BolletteModel pairs a supply's bills with the supply info. Each Bolletta carries document codes,
 * amounts and status text, and links to an instalment plan whose ElencoRate entries it matches
 * through numeroRataToShow. The status checks compare lower-cased Italian text and one-letter
 * codes. Several of them write statoFattura into an empty note, so calling one changes what later
 * calls and readers of note see.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static NewLoyalty.Bollette.TopBollette.Model.StatoContiResponse;
using NewLoyalty.Forniture.Model;
using NewLoyalty.Helper;
using NewLoyalty.Models.REST;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Bollette.Model
{
    public class BolletteModel
    {
        public List<Bolletta> listaBollette { get; set; }
        public InfoFornitura infoFornitura { get; set; }
    }

    public class Bolletta
    {
        /// <summary>
        /// Backing value for importoFattura; it stays null until the setter receives a non-empty
        /// amount.
        /// </summary>
        private string _importoFattura { get; set; }
        #region Header

        public bool isHeader { get; set; }
        public string HeaderText { get; set; }

        #endregion

        public string tipoDocumento { get; set; }
        public string numeroDocumento { get; set; }
        public string dataEmissione { get; set; }
        public string dataScadenza { get; set; }
        public string dataPagamento { get; set; }
        public string numPianoRata { get; set; }
        public string idModuloDiPagamentoRata { get; set; }
        public string note { get; set; }
        public string domiciliata { get; set; }
        public string codiceStato { get; set; }
        public string tipoFattura { get; set; }
        public string importoResiduo { get; set; }
        public string statoFattura { get; set; }
        public string numeroPosizioneRata { get; set; }
        public string numeroRatePagate { get; set; }
        public string numeroRate { get; set; }
        public InfoPianoRientroModel infoPianoRientro { get; set; }
        public string NumFornitura { get; set; }
        public string Commodity { get; set; }
        public string statoPagamentoFattura { get; set; }
        public string descrizioneGetPeriodo { get; set; }
        public string totaleRate { get; set; }
        public string Cup { get; set; }
        public string Plico { get; set; }
        public bool IsMultibill { get; set; }
        public Bolletta()
        {

        }

        /// <summary>
        /// Assigns through the importoFattura property so the amount is normalised by its setter.
        /// </summary>
        public Bolletta(string importoFattura)
        {
            this.importoFattura = importoFattura;
        }

        public string importoFattura
        {
            get
            {
                return _importoFattura;
            }
            // Adds ",00" when the amount has no comma, so "19" is stored as "19,00" and "19,50" is
            // kept as is; null or empty input is ignored and the previous value stays.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (!value.Contains(","))
                        _importoFattura = $"{value},00";
                    else
                        _importoFattura = value;
                } 
            }
        }
        public string Esistenzadimostratopagamento { get; set; }
        public string EsistenzaSospensiveAttiveD { get; set; }
        public string importocanoneTV { get; set; }
        public string importoresiduocanoneTV { get; set; }
        public bool isDetailCanoneTV { get; set; }
        public string statoCanoneTV { get; set; }

        public DettaglioStatoPagamento dettaglioStatoPagamento { get; set; }

        public string NumeroDocumentoWithoutZero
        {
            get { return numeroDocumento?.RemoveLeadingZero(); }
        }

        public string NumeroPianoRataWithoutZero
        {
            get { return numPianoRata?.RemoveLeadingZero(); }
        }

        public string IdModuloDiPagamentoRataWithoutZero
        {
            get { return idModuloDiPagamentoRata?.RemoveLeadingZero(); }
        }

        /// <summary>
        /// Prefers the payment module id and falls back to the position number;
        /// ElencoRate.numeroRataToShow follows the same order, so the two can be compared in
        /// RataCorrispondente.
        /// </summary>
        public string numeroRataToShow
        {
            get
            {
                if (!string.IsNullOrEmpty(idModuloDiPagamentoRata))
                    return idModuloDiPagamentoRata;
                else
                    return numeroPosizioneRata;
            }
        }
        public bool HasRateAssociate()
        {
            return infoPianoRientro != null && infoPianoRientro.elencoRate != null && infoPianoRientro.elencoRate.Count > 0;
        }
        /// <summary>
        /// Both debit checks look up the matching instalment and compare its plan type ignoring
        /// case; no match or an empty plan type gives false.
        /// </summary>
        public bool IsAddebitoInFatturaDiCiclo()
        {
            ElencoRate rataFiltered = RataCorrispondente();
            return rataFiltered != null && !string.IsNullOrEmpty(rataFiltered.tipologiaPianoRientro) && rataFiltered.tipologiaPianoRientro.ToLower().Equals("addebito in fattura di ciclo");
        }

        public bool IsAddebitoConBollettino()
        {
            ElencoRate rataFiltered = RataCorrispondente();
            return rataFiltered != null && !string.IsNullOrEmpty(rataFiltered.tipologiaPianoRientro) && rataFiltered.tipologiaPianoRientro.ToLower().Equals("addebito con bollettino");
        }
        /// <summary>
        /// Returns the first instalment whose numeroRataToShow equals this bill's, or null when
        /// there is no plan, an empty instalment list, no identifier on the bill or no match. The
        /// comparison is case-sensitive, and an instalment whose identifier is null never matches.
        /// </summary>
        public ElencoRate RataCorrispondente()
        {
            if (infoPianoRientro != null && infoPianoRientro.elencoRate != null && infoPianoRientro.elencoRate.Count > 0 && !string.IsNullOrEmpty(numeroRataToShow))
            {
                var RataCorrispondenteCollection = infoPianoRientro.elencoRate.Where(x => numeroRataToShow.Equals(x.numeroRataToShow));
                if (RataCorrispondenteCollection != null && RataCorrispondenteCollection.Count() > 0)
                {
                    return RataCorrispondenteCollection.FirstOrDefault();
                }
            }
            return null;
        }

        /// <summary>
        /// Takes the year from a dd/mm/yyyy issue date: if splitting on '/' gives exactly three
        /// parts it returns the third, otherwise the whole string, so null gives empty and a value
        /// without slashes comes back unchanged.
        /// </summary>
        public string GetAnno()
        {
            var data = (dataEmissione != null) ? dataEmissione : string.Empty;
            string[] values = data.Split('/');
            if (values != null && values.Length == 3)
            {
                data = values[2];
            }
            return data;
        }

        /// <summary>
        /// Exact, case-sensitive match on the one-letter document code; a null code gives false.
        /// </summary>
        public bool IsRata()
        {
            return tipoDocumento != null && tipoDocumento.Equals("R");
        }

        public bool IsRicevuta()
        {
            return tipoDocumento != null && tipoDocumento.Equals("S");
        }

        /// <summary>
        /// True only for code "F" whose status, ignoring case, is "rateizzata" or "fattura inserita
        /// in piano di rientro"; an empty code or status gives false.
        /// </summary>
        public bool IsFatturaRateizzata()
        {
            if (string.IsNullOrEmpty(tipoDocumento) || string.IsNullOrEmpty(statoFattura))
                return false;
            return tipoDocumento.Equals("F") && (statoFattura.ToLower().Equals("rateizzata") || statoFattura.ToLower().Equals("fattura inserita in piano di rientro"));
        }

        /// <summary>
        /// Removes the euro sign and turns the decimal comma into a dot, so "€ 1,00" becomes "1.00"
        /// and gives true. Double.Parse uses the current culture, and any parse failure is logged
        /// and treated as false.
        /// </summary>
        public bool IsDetailCanoneTv()
        {
            if (!string.IsNullOrEmpty(importocanoneTV))
            {
                string importo = importocanoneTV.Replace('€', ' ').Replace(',', '.').Trim();
                try
                {
                    double result = Double.Parse(importo);
                    return result > 0;
                }
                catch (Exception ex)
                {
                    Utils.Logger.Log(ex.StackTrace);
                }
            }

            return false;
        }

        /// <summary>
        /// An empty note is replaced by statoFattura before the test, and that change stays on the
        /// object. Returns true only for exactly "da pagare", ignoring case.
        /// </summary>
        public bool IsRataDaPagare()
        {
            if(string.IsNullOrEmpty(note))
                note = statoFattura;
            
            if (!string.IsNullOrEmpty(note) && (note.ToLower().Equals("da pagare")))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same note fallback as IsRataDaPagare; true for "pagata", "fattura pagata" or
        /// "rata già pagata", ignoring case.
        /// </summary>
        public bool IsInvoicePayedForPaymentState()
        {
            if(string.IsNullOrEmpty(note))
                note = statoFattura;
            
            if (!string.IsNullOrEmpty(note))
            {
                if (note.ToLower().Equals("pagata") || note.ToLower().Equals("fattura pagata") || note.ToLower().Equals("rata già pagata"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Example: the note "Fattura pagabile" with flags "D" and "N" gives false, while the same
        /// note with either flag set differently gives true.
        /// </summary>
        public bool IsBollettaDaPagare()
        {
            if(string.IsNullOrEmpty(note))
                note = statoFattura;

            // Tested first because "nulla da pagare" also contains "da pagare" and would otherwise
            // be caught by the next test.
            if (!string.IsNullOrEmpty(note) && note.ToLower().Equals("nulla da pagare"))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(note) && note.ToLower().Contains("da pagare"))
            {
                return true;
            }
            // From here on both flags must be present; if either flag is null, or the note is
            // empty, the bill counts as not payable.
            if (string.IsNullOrEmpty(note) || Esistenzadimostratopagamento == null || EsistenzaSospensiveAttiveD == null)
                return false;
            // The flags are only considered when the note says the bill or instalment is payable.
            return (note.ToLower().Equals("fattura pagabile") && (!Esistenzadimostratopagamento.Equals(@"D") || !EsistenzaSospensiveAttiveD.Equals(@"N"))) || (note.ToLower().Equals("rata pagabile") && (!Esistenzadimostratopagamento.Equals(@"D") || !EsistenzaSospensiveAttiveD.Equals(@"N")));
        }
    }

    public class InfoPianoRientroModel
    {
        public string numeroPianoRata { get; set; }
        public string numeroBusinessPartner { get; set; }
        public string numeroContoContrattuale { get; set; }
        public string numeroRate { get; set; }
        public string importoTotalePiano { get; set; }
        public string numeroRatePagate { get; set; }
        public string dataInizioPianoRientro { get; set; }
        public string numeroPianoRataIdentificativ { get; set; }
        public List<FatturePianoRientro> fatturePianoRientro { get; set; }
        public List<ElencoRate> elencoRate { get; set; }
    }

    public class FatturePianoRientro
    {
        public string numeroDocumento { get; set; }
        public string dataEmissione { get; set; }
        public string dataScadenza { get; set; }
        public string importoDellaFattura { get; set; }
        public string importoResiduo { get; set; }

        public string numeroDocumentoWithoutZero { get { return numeroDocumento?.RemoveLeadingZero(); } }
        /// <summary>
        /// Returns empty for a null or empty due date, otherwise the date with its slashes turned
        /// into dots.
        /// </summary>
        public string dataScadenzaFormatted
        {
            get
            {
                if (string.IsNullOrEmpty(dataScadenza))
                    return string.Empty;

                return dataScadenza.Replace("/", ".");
            }
        }
    }

    public class ElencoRate
    {
        #region Rate

        public string numeroPianoRataIdentificativ { get; set; } // Codice univoco del piano di rientro
        public string numeroRataIdentificativoUnivoco { get; set; } // Codice univoco della rata
        public string idModuloPagamentoRata { get; set; } // Se popolto, la rata fa riferimento al doc. inserito nel piano (da usare per il pagamento)
        public string dataScadenza { get; set; }
        public string importoSingolaRata { get; set; } // Importo della singola rata - using for payment
        public string importoResiduo { get; set; }
        public string note { get; set; }
        public string numeroPianoRataIdExt { get; set; } // Codice del piano di rientro - using for payment
        public string tipologiaPianoRientro { get; set; }
        public string numeroRate { get; set; } // Tutte le rate dev'essere la stessa per forza
        public DettaglioStatoPagamento dettaglioStatoPagamento { get; set; }

        /// <summary>
        /// Same order of preference as Bolletta.numeroRataToShow, which is matched against this
        /// value.
        /// </summary>
        public string numeroRataToShow
        {
            get
            {
                if (!string.IsNullOrEmpty(idModuloPagamentoRata))
                    return idModuloPagamentoRata;
                else
                    return numeroRataIdentificativoUnivoco;
            }
        }

        /// <summary>
        /// Overwrites note on every call with the payment detail's status text, or empty when the
        /// detail or its text is null. Unlike Bolletta.IsRataDaPagare, "rata pagabile" also counts
        /// as payable here.
        /// </summary>
        public bool IsRataDaPagare()
        {
            this.note = dettaglioStatoPagamento?.statoPagamentoText ?? string.Empty;
            return note.ToLower().Equals("da pagare") || note.ToLower().Equals("rata pagabile");
        }

        #endregion

        public string numeroDocumento { get; set; } // Using for payment
        public string codiceFornitura { get; set; } // Using for payment
        public string commodity { get; set; } // Using for payment
    }

    public class StatoPagamentoBolletta
    {
        public string color { get; set; } // MigratoConDifferenza,BollettaAnticipo,Ferma,GiaPagata, DaPagarsenzaSospensiva,
        public string name { get; set; }
        public TipoStatoPagamento stato { get; set; }
    }

    public class StatoPagamentoRata
    {
        public string color { get; set; } // MigratoConDifferenza,BollettaAnticipo,Ferma,GiaPagata, DaPagarsenzaSospensiva,
        public string name { get; set; }
    }

    public class DettaglioStatoPagamento
    {
        public string statoPagamentoTextColor { get; set; }
        public string statoPagamentoText { get; set; }
        public string statoPagabilita { get; set; }
    }

    /// <summary>
    /// Shape of the JSON error body of a failed PDF download; it carries only a status code.
    /// </summary>
    public class ResponseJsonDownloadPdfError
    {
        public Status status { get; set; }

        public class Status
        {
            public string codice { get; set; }
        }
    }

}
