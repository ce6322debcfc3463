/*
 * Data shapes for a repayment-plan response. ResponsePianoDiRientro wraps a PianoDiRientro, whose
 * header fields are strings and whose invoice and instalment lists sit in wrapper objects exposing
 * a results list. HelperFattura.SetDescAndColorPayPianoDiRientro reads each SapRate to work out
 * that instalment's payment state.
 */
using NewLoyalty.Models.REST.Responses;
using System.Collections.Generic;

namespace NewLoyalty.ServiziStatoConti.Rest
{
	public class PianoDiRientro
	{
		public PianoDiRientro()
		{
		}

        public string NumPianoRateizzazione { get; set; }
		public string Stato { get; set; }
		public string TipoPiano { get; set; }
		public string DataInsCsf { get; set; }
		public string DataInizioPiano { get; set; }
		public string DataRegistrazionePiano { get; set; }
		public string NumeroBusinessPartner { get; set; }
		public string NContoContrattuale { get; set; }
		public string NumRate  { get; set; }
		public string ImportoTotaleFatturaInteressiDilazione { get; set; }
		public string ImportoTotaleRateizzo { get; set; }
		public string ImportoTotaleFatturaInteressiMora { get; set; }
		public string ImportoTotalePiano { get; set; }
		public string ModalitaDiPagamento { get; set; }
		public string IdProtocollo { get; set; }
		public string Tassointeresse { get; set; }

		/// <summary>
		/// Both wrappers hold their items in a results list, so callers read ElencoRate.results to
		/// get the instalments.
		/// </summary>
		public SapFatturePianoDiRientro ElencoFatturePianoRientro	{ get; set; }
		public SapElencoRate ElencoRate{ get; set; }

		public string ModalitaPiano { get; set; }
		public string ImportoAnticipo { get; set; }
		public string PercentualeAnticipo { get; set; }
		public string ScadenzaAnticipo { get; set; }
		public string NumPianoRateizzazioneExt { get; set; }
    }
    public class SapElencoRate
    {
		public List<SapRate> results { get; set; }
	}

	public class SapRate
	{
		public string Numeropianorataidentificativo { get; set; }
		/// <summary>
		/// An int here, while Fattura keeps the field of the same name as a string.
		/// </summary>
		public int Numerorataidentificativounivno { get; set; }
		public string Idmodulodipagamentorata { get; set; }
		public string Datascadenzarata { get; set; }
		public string Importosingolarata { get; set; }
		public string Quotacapitaletotale { get; set; }
		public string Quotainteressidimora { get; set; }
		public string Quotainteressididilazione { get; set; }
		public string Datapagamentorata { get; set; }
		/// <summary>
		/// Parsed as a double when picking the payment state; unparsable text counts as zero.
		/// </summary>
		public string Importoresiduo { get; set; }
		public string Evidenzadimostratopagamento { get; set; }
		public string Ultimolivellodidunning { get; set; }
		public string Bloccoalsollecitoattivo { get; set; }
		public string Bloccoagliinteressiattivo { get; set; }
		/// <summary>
		/// Compared exactly with "rata già pagata" and case-insensitively with "rata pagabile". It
		/// is also the fallback display text when no rule matches, and a null value sends state
		/// evaluation into its catch.
		/// </summary>
		public string Note { get; set; }
		public string Numeropianorataidext { get; set; }
	}

	public class SapFatturePianoDiRientro
	{
		public List<SapElencoFatture> results { get; set; }
    }

	public class SapElencoFatture
	{
		public string Numerodocumento { get; set; }
		public string Dataemissione { get; set; }
		public string Datascadenza { get; set; }
		public string Importodellafattura { get; set; }
		public string Importoresiduo { get; set; }
	}

    public class ResponsePianoDiRientro : BaseResponse
    {
		public ResponsePianoDiRientro()
        {
        }

		public PianoDiRientro pianoDiRientro { get; set; }
		public string dataAggiornamento { get; set; }
	}

    public class OkSap : BaseResponse
    {
        public OkSap()
        {
        }

        public string IdRichiestali { get; set; }
        public string Esito { get; set; }
    }

    public class CheckOkSapList
    {
        public CheckOkSapList()
        {
        }
    }
}
