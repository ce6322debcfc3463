/*
 * Model of the supply cards response: a list of Card items, a today value and an informational
 * message. Each Card turns raw status, commodity and payment-channel strings into enums and
 * display text through case-insensitive comparisons. It also hands out a ColorCard whose empty
 * colours are filled with defaults. SubscriptionInfo holds consumption data that Card inspects to
 * decide plan visibility, the in-update and error states, and the threshold level. FasciaOdierna
 * reads the static UpdateFasciaOdierna and the app configuration in SessionManager, so that
 * configuration must be loaded first.
 */
using System;
using NewLoyalty.Models.REST.Responses;
using System.Collections.Generic;
using NewLoyalty.Helper;
using NewLoyalty.OreFree.Utilities;
using Newtonsoft.Json;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Managers;
using NewLoyalty.Forniture.Utility;

namespace NewLoyalty.Forniture.Model
{
	/// <summary>
	/// Hex colour strings used to render one card.
	/// </summary>
	public class ColorCard
	{
		public string backgroundColor {
			get;
			set;
		}

		public string textFooterColor {
			get;
			set;
		}

		public string lineColor {
			get;
			set;
		}

		public string titleLeftColor {
			get;
			set;
		}

		public string titleRightColor {
			get;
			set;
		}

		public string subTitleLeftColor {
			get;
			set;
		}

		public string textLeftFooterColor {
			get;
			set;
		}

		public string textRightFooterColor {
			get;
			set;
		}

		public string barFooterColor {
			get;
			set;
		}

		public string subBarFooterColor {
			get;
			set;
		}

		public ColorCard ()
		{
			// Defaults are a white background and black for all the other colours.
			backgroundColor = "#FFFFFF";
			textFooterColor = "#000000";
			lineColor = "#000000";
			titleLeftColor = "#000000";
			titleRightColor = "#000000";
			subTitleLeftColor = "#000000";
			textLeftFooterColor = "#000000";
			textRightFooterColor = "#000000";
			subTitleLeftColor = "#000000";
			barFooterColor = "#000000";
			subBarFooterColor = "#000000";
		}

		/// <summary>
		/// Maps a supply-status description to a colour and throws on null, so callers must check
		/// first. The input is lower-cased, then "regolare", "in aggiornamento" and "in verifica"
		/// must match exactly, while the red case matches any text containing "non regolare" or "da
		/// pagare". For example, "Da pagare" becomes "da pagare" and gives RED_DARK. Unmatched text
		/// keeps the current titleRightColor.
		/// </summary>
		public string GetColorDescStatoFornitura (string descStatoFornituraFromStatoConti)
		{
			descStatoFornituraFromStatoConti = descStatoFornituraFromStatoConti.ToLower ();
			if (descStatoFornituraFromStatoConti.Equals ("regolare")) {
				return ColorApp.GREEN;
			} else if (descStatoFornituraFromStatoConti.Contains("non regolare") || descStatoFornituraFromStatoConti.Contains("da pagare")) {
				return ColorApp.RED_DARK;
			} else if (descStatoFornituraFromStatoConti.Equals ("in aggiornamento")) {
				return ColorApp.ORANGE_DARK;
			} else if (descStatoFornituraFromStatoConti.Equals ("in verifica")) {
				return ColorApp.ORANGE_LIGHT;
			}

			return titleRightColor;
		}
	}

	public class CardResponse : BaseResponse
	{
		public List<Card> Cards { 
			get; 
			set; 
		}

		[JsonProperty(PropertyName = "today")]
		public string Today { get; set; }

		[JsonProperty(PropertyName = "message")]
		public CardInformativa message { get; set; }

		public CardResponse ()
		{
		}

		public class Card
		{
			/// <summary>
			/// The same status descriptions that GetColorDescStatoFornitura compares against.
			/// </summary>
			public const string InvoicePaymentRegolare = "regolare";
			public const string InvoicePaymentNonRegolare = "non regolare";
			public const string InvoicePaymentDaPagare = "da pagare";
			public const string InvoicePaymentInAggiornamento = "in aggiornamento";
			public const string InvoicePaymentInVerifica = "in verifica";

			private int indice = 0;

			/// <summary>
			/// Json.NET fills this private field from the JSON key Color because of the attribute;
			/// it stays null when the key is absent.
			/// </summary>
			[JsonProperty(PropertyName = "Color")]
			private ColorCard colorCard;

			/// <summary>
			/// Static and so shared by every Card; when set, FasciaOdierna copies it into each
			/// card's own fasciaOdierna.
			/// </summary>
			public static string UpdateFasciaOdierna { get; set; }

			public string codiceFornitura {
				get;
				set;
			}

			public string commodity {
				get;
				set;
			}

			public string contoContrattuale {
				get;
				set;
			}

			public bool IsFibra {
				get {
					return this.commodity != null && this.commodity.ToLower().Equals ("fibra".ToLower ());
				}
			}

			/// <summary>
			/// Like IsFibra, but also excludes ceased supplies.
			/// </summary>
			public bool IsSmallCardFibra {
				get {
					return this.commodity != null && this.commodity.ToLower().Equals ("fibra".ToLower ()) && GetStatoFornitura != StatoFornituraTipo.CESSATA;
				}
			}

			/// <summary>
			/// Black for active supplies, white for reduced or suspended ones, and an empty string
			/// for any other status.
			/// </summary>
			public string ColorFascia(){
				if (GetStatoFornitura == StatoFornituraTipo.ATTIVA) {
					return ColorApp.BLACK;
				} else if (GetStatoFornitura == StatoFornituraTipo.RIDOTTA || GetStatoFornitura == StatoFornituraTipo.SOSPESA) {
					return ColorApp.WHITE;
				} else {
					return string.Empty;
				}
			}

			/// <summary>
			/// Only active, reduced and suspended supplies get a label. The label text comes from
			/// the configuration entry checkOreFree, label labelCardOreFree. It is that entry's
			/// desc plus a space and the formatted band, or "-" when the formatted band is empty.
			/// With the entry missing, hidden or blank, the result is empty even for an active
			/// supply.
			/// </summary>
			public string FasciaOdierna() {
				if (GetStatoFornitura == StatoFornituraTipo.ATTIVA || GetStatoFornitura == StatoFornituraTipo.RIDOTTA || GetStatoFornitura == StatoFornituraTipo.SOSPESA) {
					if (!string.IsNullOrEmpty (UpdateFasciaOdierna)) {
						// This overwrites the card's own value as a side effect, so a later read
						// of fasciaOdierna returns the shared value.
						this.fasciaOdierna = UpdateFasciaOdierna;
					}
					string fasciaOdiernaFormatted = DataFormatter.FasciaFormatted(this.fasciaOdierna, this.numeroOreFree);
					string fasciaLabel = string.Empty;
					Models.AppConfig.FunzionalitaDinamiche checkOreFree = null;
					SessionManager.Instance.AppConfig.app.funzionalitaDinamiche.TryGetValue("checkOreFree", out checkOreFree);
					if (checkOreFree != null && checkOreFree.label != null && checkOreFree.label.ContainsKey("labelCardOreFree")) {
						Models.AppConfig.Label labelCardOreFree = null;
						checkOreFree.label.TryGetValue("labelCardOreFree", out labelCardOreFree);
						if (labelCardOreFree != null && !labelCardOreFree.hidden && !string.IsNullOrEmpty (labelCardOreFree.desc)) {
							fasciaLabel = labelCardOreFree.desc + " " + (string.IsNullOrEmpty(fasciaOdiernaFormatted) ? "-" : fasciaOdiernaFormatted);
						}
					}
					return fasciaLabel;
				} else { 
					return string.Empty;
				}
			}
				

			public string stato {
				get;
				set;
			}

			public string descrizione {
				get;
				set;
			}

			public string descrizioneFibra {
				set;
				get;
			}

			public string indFornitura {
				get;
				set;
			}


			public string alias {
				get;
				set;
			}

			public string pod {
				get;
				set;
			}

			public string dataAttivazione {
				get;
				set;
			}

			public string offertaAttiva {
				get;
				set;
			}

			public bool isBollettaWebActivated {
				get;
				set;
			}

			public string for_met_pag {
				get;
				set;
			}

			public string for_met_pag_iban {
				get;
				set;
			}

			public string canalePag {
				get;
				set;
			}

			/// <summary>
			/// Maps TipoPagamento to a display label. NONE, and any other value without a case,
			/// falls to the default branch, which returns canalePag itself or an empty string when
			/// it is null.
			/// </summary>
			public string GetDescrizionePaymentType ()
			{
				switch (this.TipoPagamento) {
				case PaymentType.BOLLETTINO:
					return "Bollettino postale";
				case PaymentType.CARTA_CREDITO:
					return "Addebito su carta di credito";
				case PaymentType.CONTO_BANCARIO:
					return "Addebito su conto corrente";
				case PaymentType.PAYPAL:
					return "Addebito su Conto Paypal";
				default:
					if(this.canalePag == null){
						return string.Empty;
					}else{
						return this.canalePag;
					}
				}
			}

			/// <summary>
			/// Case-insensitive match on canalePag; any non-empty channel not listed counts as
			/// BOLLETTINO. For example, "contanti" gives BOLLETTINO and so "Bollettino postale".
			/// </summary>
			public PaymentType TipoPagamento {
				get {
					if (string.IsNullOrEmpty (this.canalePag)) {
						return PaymentType.NONE;	
					} else if (this.canalePag.ToLower ().Equals ("conto corrente")) {
						return PaymentType.CONTO_BANCARIO;
					} else if (this.canalePag.ToLower ().Equals ("carta credito")) {
						return PaymentType.CARTA_CREDITO;
					} else if (this.canalePag.ToLower ().Equals ("paypal")) {
						return PaymentType.PAYPAL;
					} else {
						return PaymentType.BOLLETTINO;
					}
				}
			}

			public string codiceStato {
				get;
				set;
			}

			public string codiceStatoFibra {
				set;
				get;
			}

			public string tipoAttivazione {
				get;
				set;
			}

			public string famiglia_tipologia {
				get;
				set;
			}

			public string descStatoFornituraFromStatoConti {
				get;
				set;
			}

			/// <summary>
			/// Active fibre supplies show no status text. Other active supplies with a description
			/// return that description and recolour titleRightColor to match it. That write goes to
			/// the colorCard field directly, so the field must already exist, from JSON or from
			/// GetConfigurationCard. Every other case returns the raw stato.
			/// </summary>
			public string GetDescStatoFornitura ()
			{
				if (GetStatoFornitura == StatoFornituraTipo.ATTIVA && IsFibra) {
					return string.Empty;
				} else if (GetStatoFornitura == StatoFornituraTipo.ATTIVA && descStatoFornituraFromStatoConti != null) {
					colorCard.titleRightColor = colorCard.GetColorDescStatoFornitura(descStatoFornituraFromStatoConti);
					return descStatoFornituraFromStatoConti;
				} else {
					return stato;
				}
			}

			public string GetLabelFooterLeft {
				get {   
					return "PRESA IN CARICO"; 
				}
			}

			public string GetLabelFooterRight {
				get {  
					return "IN ATTIVAZIONE";
				}
			}

			/// <summary>
			/// Uses alias when present and commodity otherwise, each passed through
			/// StringExt.CapitalizeFirstLetter. "Fornitura" is returned only when alias is empty
			/// and commodity is empty or a single space.
			/// </summary>
			public string GetAlias {
				get {
					if (string.IsNullOrEmpty (this.alias)) {
						if(string.IsNullOrEmpty (this.commodity) || this.commodity == " "){
							return "Fornitura";
						}
					} 
					if(!string.IsNullOrEmpty(this.alias)){
						return StringExt.CapitalizeFirstLetter (this.alias); 
					} else {
						return StringExt.CapitalizeFirstLetter (this.commodity); 
					}
				}
			}

			public string GetIndirizzo {
				get {
					if (!string.IsNullOrEmpty (this.indFornitura)) {
						return this.indFornitura;
					}
					// Placeholder text shown when no supply address is set.
					return "Indirizzo";
				}
			}

			/// <summary>
			/// Builds monthly ranges backwards from dataFineCalendario, each with start and end
			/// days formatted as yyyyMMdd and a "month year" label. The first entry is the end
			/// date's month. The loop then adds up to 12 earlier months, so the list holds at most
			/// 13 entries. For example, if the start date falls three months before the end month,
			/// entries for offsets 0 to 3 are added, and at offset 4 the month's last day precedes
			/// the start, so the loop stops.
			/// </summary>
			public List<Subscription.Model.CalendarModel> GetCalendario ()
			{
				var listCalendar = new List<Subscription.Model.CalendarModel> ();
				var calendarCurrent =  new Subscription.Model.CalendarModel ();
				calendarCurrent.mostRecentDate = this.dataFineCalendario;
				var month = Subscription.Helper.SubscriptionHelper.GetMonthFromDate (this.dataFineCalendario);
				var year = Subscription.Helper.SubscriptionHelper.GetYearFromDate (this.dataFineCalendario);
				calendarCurrent.consumptionDetailLabel = month + " " + year;
				var parseDatefineCal = DataFormatter.TryParse (this.dataFineCalendario, "");
				var startMounthDate =  DataFormatter.GetFirstDayOfMonth(parseDatefineCal);
				var endMounthDate =  DataFormatter.GetLastDayOfMonth(parseDatefineCal);
				calendarCurrent.startDate = startMounthDate.ToString("yyyyMMdd");
				calendarCurrent.endDate = endMounthDate.ToString("yyyyMMdd");
				listCalendar.Add (calendarCurrent);
				var parseDateStart = DataFormatter.TryParse (this.dataInizioCalendario,"");
				for (int i = 1; i < 13; i++) {
					// MounthPlus receives a negative offset as the string "-i", moving the end
					// date i months back.
					var updatedDate = DataFormatter.MounthPlus (this.dataFineCalendario, "-" + i);
					var parse = DataFormatter.TryParse(updatedDate,"");
					// Compares the last day of the shifted month, so the month containing the start
					// date is kept.
					if(DataFormatter.GetLastDayOfMonth(parse) < parseDateStart)
						break;
					var calendar = new Subscription.Model.CalendarModel ();
					calendar.mostRecentDate = updatedDate;
					var m = Subscription.Helper.SubscriptionHelper.GetMonthFromDate (updatedDate);
					var y = Subscription.Helper.SubscriptionHelper.GetYearFromDate (updatedDate);
					var startMounthDateTMP =  DataFormatter.GetFirstDayOfMonth(parse);
					var endMounthDateTMP =  DataFormatter.GetLastDayOfMonth(parse);

					calendar.startDate = startMounthDateTMP.ToString("yyyyMMdd");
					calendar.endDate = endMounthDateTMP.ToString("yyyyMMdd");
					calendar.consumptionDetailLabel = m + " " + y;
					listCalendar.Add (calendar);
				}
				return listCalendar;
			}

			public List<Bollette.Model.Bolletta> listaBolletta {
				get; set;
			}

			public string dataInizioCalendario {
				get;
				set;
			}

			public string dataFineCalendario {
				get;
				set;
			}

			public bool isGraphDefault {
				get;
				set;
			}

			public string idProdotto {
				get;
				set;
			}

			public string idListino {
				get;
				set;
			}

			public string flagElight {
				get;
				set;
			}

			public string fasciaOdierna {
				get;
				set;
			}

			public string idAsset {
				get;
				set;
			}

			public bool isOreFree {
				get;
				set;
			}

			public string numeroOreFree {
				get;
				set;
			}

			public bool oKSap {
				get;
				set;
			}

			public string businessPartner {
				get;
				set;
			}

			/// <summary>
			/// Active supplies show no description text.
			/// </summary>
			public string GetDescription {
				get {
					if (GetStatoFornitura == StatoFornituraTipo.ATTIVA) {
						return "";
					} else {
						return descrizione;
					}
				}
			}

			/// <summary>
			/// Creates a default ColorCard when the JSON had none. Otherwise it fills each empty
			/// colour of the same instance with the defaults, white for the background and black
			/// for the rest, so later reads of the field see them.
			/// </summary>
			public ColorCard GetConfigurationCard {
				get {
					if (colorCard == null) {
						colorCard = new ColorCard ();
					} else {
						if (string.IsNullOrEmpty (colorCard.backgroundColor))
							colorCard.backgroundColor = "#FFFFFF";
						if (string.IsNullOrEmpty (colorCard.textFooterColor))
							colorCard.textFooterColor = "#000000";
						if (string.IsNullOrEmpty (colorCard.lineColor))
							colorCard.lineColor = "#000000";
						if (string.IsNullOrEmpty (colorCard.titleLeftColor))
							colorCard.titleLeftColor = "#000000";
						if (string.IsNullOrEmpty (colorCard.titleRightColor))
							colorCard.titleRightColor = "#000000";
						if (string.IsNullOrEmpty (colorCard.subTitleLeftColor))
							colorCard.subTitleLeftColor = "#000000";
						if (string.IsNullOrEmpty (colorCard.textLeftFooterColor))
							colorCard.textLeftFooterColor = "#000000";
						if (string.IsNullOrEmpty (colorCard.textRightFooterColor))
							colorCard.textRightFooterColor = "#000000";
						if (string.IsNullOrEmpty (colorCard.barFooterColor))
							colorCard.barFooterColor = "#000000";
						if (string.IsNullOrEmpty (colorCard.subBarFooterColor))
							colorCard.subBarFooterColor = "#000000";
					}
					return colorCard; 
				}
			}

			/// <summary>
			/// Case-insensitive match on stato, where "in lavorazione" maps to IN_ATTIVAZIONE. An
			/// empty or unknown value gives EMPTY, and IN_DELIBERA is never produced here.
			/// </summary>
			public StatoFornituraTipo GetStatoFornitura {
				get {
					if (String.IsNullOrEmpty (stato)) {
						return StatoFornituraTipo.EMPTY;
					} else if (stato.ToLower ().Equals ("attiva")) {
						return StatoFornituraTipo.ATTIVA;
					} else if (stato.ToLower ().Equals ("in lavorazione")) {
						return StatoFornituraTipo.IN_ATTIVAZIONE;
					} else if (stato.ToLower ().Equals ("sospesa")) {
						return StatoFornituraTipo.SOSPESA;
					} else if (stato.ToLower ().Equals ("cessata")) {
						return StatoFornituraTipo.CESSATA;
					} else if (stato.ToLower ().Equals ("ridotta")) {
						return StatoFornituraTipo.RIDOTTA;
					} else if (stato.ToLower ().Equals ("annullata")) {
						return StatoFornituraTipo.ANNULLATA;
					} else {
						return StatoFornituraTipo.EMPTY;
					}
				}
			}

			public bool isRvc {
				get;
				set;
			}

			public string dataInizioFormaContrattuale {
				get;
				set;
			}

			public bool isScegliTu {
				get;
				set;
			}

			public string codiceFornituraCommodity {
				get;
				set;
			}

			public string podPdrCommodity {
				get;
				set;
			}

			public string categoriaFornituraCommodity {
				get;
				set;
			}

			public bool isSubscription {
				get;
				set;
			}

			public bool visibilityDotPush {
				get;
				set;
			}

			/// <summary>
			/// Returns the text before the first comma of consumo; for example, "123,45" gives
			/// "123". With no comma it returns the whole string, and with no data an empty one.
			/// </summary>
			public string GetIntegerConsumptionPart ()
			{
				var solidConsumption = string.Empty;
				if (subscriptionInfo != null && !string.IsNullOrEmpty (subscriptionInfo.consumo)) {
					var split = subscriptionInfo.consumo.Split (',');
					if (split != null) {
						solidConsumption = split [0];	 
					}
				}
				return solidConsumption;
			}

			/// <summary>
			/// A label of "-" counts as no plan.
			/// </summary>
			public bool IsPlanVisible ()
			{
				return this.subscriptionInfo != null && !string.IsNullOrEmpty (this.subscriptionInfo.label) && !this.subscriptionInfo.label.Equals ("-");
			}

			/// <summary>
			/// In update means psmSmart is set but the consumption date or the value has not
			/// arrived yet.
			/// </summary>
			public bool GetInUpdate ()
			{
				return this.subscriptionInfo != null && (!string.IsNullOrEmpty (this.subscriptionInfo.psmSmart) && (string.IsNullOrEmpty (this.subscriptionInfo.dataConsumo) || string.IsNullOrEmpty (this.subscriptionInfo.consumo)));
			}

			/// <summary>
			/// An error is reported when there is no subscription info, when psmSmart, maxConsumo
			/// and costo are all empty, or when psmSmart is set but maxConsumo or costo is missing.
			/// For example, psmSmart set with costo empty returns true.
			/// </summary>
			public bool GetInError ()
			{
				var error = this.subscriptionInfo == null;
				if (error)
					return error;
				error = string.IsNullOrEmpty (subscriptionInfo.psmSmart) && string.IsNullOrEmpty (subscriptionInfo.maxConsumo) && string.IsNullOrEmpty (subscriptionInfo.costo);
				if (error)
					return error;
				var schemePsm = !string.IsNullOrEmpty (subscriptionInfo.psmSmart) && (string.IsNullOrEmpty (subscriptionInfo.maxConsumo) || string.IsNullOrEmpty (subscriptionInfo.costo));
				return this.subscriptionInfo == null || schemePsm;
			}

			/// <summary>
			/// Only the exact values "1", "2" and "3" map to a threshold; anything else, or no
			/// data, gives EMPTY.
			/// </summary>
			public ConsumiSubscription.ConsumiSubscriptionType GetConsumiSubscriptionType {
				get {
					if (subscriptionInfo == null || string.IsNullOrEmpty (subscriptionInfo.soglia)) {
						return ConsumiSubscription.ConsumiSubscriptionType.EMPTY;
					} else if (subscriptionInfo.soglia.ToUpper ().Equals ("1")) {
						return ConsumiSubscription.ConsumiSubscriptionType.SOGLIA_1;
					} else if (subscriptionInfo.soglia.ToUpper ().Equals ("2")) {
						return ConsumiSubscription.ConsumiSubscriptionType.SOGLIA_2;
					} else if (subscriptionInfo.soglia.ToUpper ().Equals ("3")) {
						return ConsumiSubscription.ConsumiSubscriptionType.SOGLIA_3;
					} else {
						return ConsumiSubscription.ConsumiSubscriptionType.EMPTY;
					}
				}
			}

			public SubscriptionInfo subscriptionInfo {
				get;
				set;
			}
		}

		/// <summary>
		/// Consumption and cost values are kept as the strings received, not parsed.
		/// </summary>
		public class SubscriptionInfo
		{
			public string idPacchetto {
				get;
				set;
			}

			public string dataConsumo {
				get;
				set;
			}

			public string consumo {
				get;
				set;
			}

			public string maxConsumo {
				get;
				set;
			}

			public string soglia {
				get;
				set;
			}

			public string label {
				get;
				set;
			}

			public string coloreLabel {
				get;
				set;
			}

			public string coloreSfondo {
				get;
				set;
			}

			public string costo {
				get;
				set;
			}

			public string sfid {
				get;
				set;
			}

			public string psmSmart {
				get;
				set;
			}

			public string cap {
				get;
				set;
			}

			public string FuturePsmSmart {
				get;
				set;
			}

			public string DataDecorrenzaRinnovo {
				get;
				set;
			}
		}

		/// <summary>
		/// Card parses stato into these values.
		/// </summary>
		public enum StatoFornituraTipo
		{
			ATTIVA,
			IN_ATTIVAZIONE,
			SOSPESA,
			CESSATA,
			RIDOTTA,
			ANNULLATA,
			EMPTY,
			IN_DELIBERA
		}
	}
}
