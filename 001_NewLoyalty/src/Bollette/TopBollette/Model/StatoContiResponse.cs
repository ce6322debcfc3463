/*
 * Data classes for an account-status reply about one supply: its invoices, its repayment plans,
 * and, for each plan, the invoices it covers and its installments. Amounts, dates and counts are
 * all kept as strings; InfoInvoice.GetAnno is the only logic.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Bollette.TopBollette.Model
{
	public class StatoContiResponse : BaseResponse
	{
		/// <summary>
		/// The single supply that this reply describes.
		/// </summary>
		public InfoFornitura infoFornitura { get; set; }

		/// <summary>
		/// Supply identity, account status and the flags esitoStatoConti, isElight and scaricaPdf,
		/// together with its invoices and plans.
		/// </summary>
		public class InfoFornitura
		{
			public string pod { get; set; }
			public string esitoStatoConti { get; set; }
			public string commodity { get; set; }
			public string codiceFornitura { get; set; }
			public string indFornitura { get; set; }
			public string contoContrattuale { get; set; }
			public bool isElight { get; set; }
			public bool scaricaPdf { get; set; }
			public List<InfoInvoice> infoFattura { get; set; }
			public List<InfoPianoRientro> infoPianoRientro { get; set; }
			public string statoPagamentoFornitura { get; set; }
			/// <summary>
			/// Kept as a string, like the counts and amounts in these classes.
			/// </summary>
			public string documentiDaPagare { get; set; }


		}

		/// <summary>
		/// One repayment plan: totals and counts, the invoices it covers, and its installments in
		/// elencoRate.
		/// </summary>
		public class InfoPianoRientro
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
			public List<DettaglioRata> elencoRate { get; set; }
		}

		/// <summary>
		/// One installment of a plan, with its payment-form id, due date, amount, residual amount
		/// and payment-state detail.
		/// </summary>
		public class DettaglioRata
		{
			public string numeroPianoRataIdentificativ { get; set; }
			public string numeroRataIdentificativoUnivoco { get; set; }
			public string idModuloPagamentoRata { get; set; }
			public string dataScadenza { get; set; }
			public string importoSingolaRata { get; set; }
			public string importoResiduo { get; set; }
			public string note { get; set; }
			public string numeroPianoRataIdExt { get; set; }
			public string tipologiaPianoRientro { get; set; }
			public NewLoyalty.Bollette.Model.DettaglioStatoPagamento dettaglioStatoPagamento { get; set; }
		}

		/// <summary>
		/// An invoice included in a repayment plan, with its original and residual amounts.
		/// </summary>
		public class FatturePianoRientro
		{
			public string numeroDocumento { get; set; }
			public string dataEmissione { get; set; }
			public string dataScadenza { get; set; }
			public string importoDellaFattura { get; set; }
			public string importoResiduo { get; set; }
		}

        /// <summary>
        /// One invoice as sent by the service, with its installment data and its TV licence-fee
        /// fields.
        /// </summary>
        public class InfoInvoice
        {
            public string tipoDocumento { get; set; }
            public string numeroDocumento { get; set; }
            public string dataEmissione { get; set; }
            public string importoFattura { get; set; }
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
            public string Esistenzadimostratopagamento { get; set; }
            public string EsistenzaSospensiveAttiveD { get; set; }
            public string importocanoneTV { get; set; }
            public string importoresiduocanoneTV { get; set; }
            public bool isDetailCanonteTv { get; set; }
            public string statoCanoneTv { get; set; }

            /// <summary>
            /// Splits the emission date on '/'. When there are exactly three parts, the third is
            /// returned, so "a/b/c" gives "c". Null gives an empty string, and any other shape is
            /// returned unchanged.
            /// </summary>
            public string GetAnno()
            {
                var anno = dataEmissione ?? string.Empty;

                var split = anno.Split('/');

                if (split != null && split.Length == 3)
                {
                    anno = split[2];
                }
                return anno;
            }

            public DettaglioStatoPagamento dettaglioStatoPagamento { get; set; }
        }
    }
}
