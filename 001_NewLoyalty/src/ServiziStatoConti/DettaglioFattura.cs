/*
 * Holds the invoice detail returned by the PAG dettaglioFattura call and turns its
 * twelve-character reference period into an Italian month label, which GetTopBollette uses as the
 * title of the first top bill.
 */
using System;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.OreFree.Utilities;
using System.Globalization;
using NewLoyalty.Helper;

namespace NewLoyalty.ServiziStatoConti
{
    public class DettaglioFattura
    {
        public DettaglioFattura()
        {
        }

        public String descrizioneFattura { get; set; }
        public String codiceStatoFattura { get; set; }
        public String periodoDiRiferimento { get; set; }
        public String tipoInvioFattura { get; set; }
        public String canaleIncasso { get; set; }
        public String esistenzaSospensiveAttived { get; set; }
        public String ultimoLivelloDiDunning { get; set; }
        public String condizioneDocumentoInviato { get; set; }

        /// <summary>
        /// Splits periodoDiRiferimento into two six-character halves, parses each with
        /// DataFormatter.TryParse and formats the months with it-IT names; any length other than
        /// exactly 12, including null, returns an empty string.
        /// </summary>
        internal string CalcolaPeriodoRiferimento()
        {
            String periodo = string.Empty;
            if (periodoDiRiferimento?.Length == 12)
            {
                string dataStart = this.periodoDiRiferimento.Substring(0, 6);
                string dataEnd = this.periodoDiRiferimento.Substring(6, 6);

                DateTime dtStart = DataFormatter.TryParse(dataStart, "");
                DateTime dtEnd = DataFormatter.TryParse(dataEnd, "");

                CultureInfo culture = new CultureInfo("it-IT");

                string startMonth = dtStart.ToString("MMM", culture).CapitalizeFirstLetter();
                string endMonth = dtEnd.ToString("MMM", culture).CapitalizeFirstLetter();

                // Same year with one month gives the full month name, e.g. both halves in March
                // give the full name of March plus the year. Same year with two months gives the
                // short names joined by "/", e.g. January to March gives the short January name,
                // "/", the short March name, then the year.
                if (dtStart.Year == dtEnd.Year)
                {
                    if(startMonth == endMonth)
                    {
                        endMonth = string.Empty;
                        startMonth = dtStart.ToString("MMMM", culture).CapitalizeFirstLetter();
                    }
                    else
                    {
                        endMonth = "/" + endMonth;
                    }
                    periodo = startMonth + endMonth + " " + dtEnd.Year.ToString();
                }else
                {
                    // Different years give the start month and year, "/", then the end month and
                    // year, each month in its short form.
                    periodo = startMonth + " " + dtStart.Year.ToString() + "/" + endMonth + " " + dtEnd.Year.ToString();
                }
            }
            return periodo;
        }

    }

    /// <summary>
    /// Envelope for the dettaglioFattura response; callers read dettaglioFattura from it to build
    /// the period label.
    /// </summary>
    public class ResponseDettaglioFattura : BaseResponse
    {
        public String dataAggiornamento { get; set; }
        public DettaglioFattura dettaglioFattura { get; set; }
    }
}
