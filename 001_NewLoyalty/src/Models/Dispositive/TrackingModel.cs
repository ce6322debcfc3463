/*
 * Composes analytics tracking strings for account operations from a section, page, action and
 * provision type given at construction. GetTrackingState chooses a layout by page and joins the
 * level helpers with an outcome label; any other page yields an empty string. Further helpers map
 * an action or a dialog title to labels, and map an action back to its page.
 */
using System;

namespace NewLoyalty.Models.Dispositive
{
	public class TrackingModel
	{
		public enum SectionEnum
		{
			MYEE, MOGE, MGM, FORNITURE
		}

		public enum PageName
		{
			CONTATTI, MODALITA_DI_PAGAMENTO, AUTOLETTURA, BOLLETTA_WEB, AUTOLETTURA_CONTO_TERZI, MGM,NONE,RETTIFICA,RATEIZZA,RICEVUTAWEB
		}

		public PageName pageName { get; set;}
		SectionEnum _section { get;  set; }
		CTA _action { get;  set; }

		public string ProvisionType { get; set; }

		public TrackingModel(SectionEnum section, PageName pageName, CTA action, string provisionType)
		{
			this._section = section;
			this.pageName = pageName;
			this._action = action;
			this.ProvisionType = provisionType;
		}

		public string GetTrackingState(NewLoyalty.Enumerators.Dispositive.StatusCode status)
		{
			string trackingState = string.Empty;

			switch (this.pageName)
			{
				// Example: MYEE, ATTIVA_RID, null ProvisionType and OK give "myee:" + "" +
				// "modalita di pagamento" + ":" + "attiva rid " + "esito ok", that is
				// "myee:modalita di pagamento:attiva rid esito ok".
				case PageName.MODALITA_DI_PAGAMENTO:
					// NB l'ultimo pezzo del tracking viene sto pezzo grosso qua sotto (ovvero lo stato della dispositiva)
					trackingState = this.GetFirstLevel() + this.GetProvisionType() + this.GetSecondLevel()
						+ ":" + this.GetTypeOperation() + this.GetResult(status);
					break;
				// Here the operation label comes before the page. MOGE, BOLLETTA_WEB,
				// ATTIVA_BOLLETTA_WEB, null ProvisionType and KO give "account:attiva bolletta
				// web:esito ko".
				case PageName.CONTATTI:
				case PageName.AUTOLETTURA:
				case PageName.BOLLETTA_WEB:
					trackingState = this.GetFirstLevel() + this.GetProvisionType() + this.GetTypeOperation()
						+ this.GetSecondLevel() + ":" + this.GetResult(status); 
					break;
			}

			return trackingState;
		}

		public string GetFirstLevel()
		{
			// MGM and FORNITURE sections have no prefix and return an empty string.
			switch (SectionLevel)
			{
				case SectionEnum.MYEE:
					return "myee:";
				case SectionEnum.MOGE:
					return "account:";
				default: return "";
			}
		}

		public string GetProvisionType()
		{
			// Returned as stored; a null value concatenates as empty in GetTrackingState, so any
			// separator must come with the stored value.
			return ProvisionType;
		}

		public string GetEEDispositiva()
		{
			switch (this.Action)
			{
				case CTA.ATTIVA_BOLLETTA_WEB:
					return "attiva bolletta web";
				case CTA.MODIFICA_BOLLETTA_WEB:
					return "modifica bolletta web";
				case CTA.REVOCA_BOLLETTA_WEB:
					return "revoca bolletta web";
				case CTA.REVOCA_RID:
					return "revoca cc ";
				case CTA.REVOCA_CARTA:
					return "revoca carta ";
				case CTA.MODIFICA_RID:
					return "modifica cc ";
				case CTA.MODIFICA_CARTA:
					return "modifica carta ";
				case CTA.ATTIVA_RID:
					return "attiva cc ";
				case CTA.ATTIVA_CARTA:
					return "attiva carta ";
				// With no action, the label depends on the page. Contacts gives an empty string,
				// and pages not tested here break to the final empty return.
				case CTA.NONE:

					if (PageName.AUTOLETTURA == this.pageName)
						return "autolettura" ;
					if (PageName.CONTATTI == this.pageName)
						return "";
					if(PageName.RETTIFICA == this.pageName)
						return "rettifica bolletta ";
					if(PageName.RATEIZZA == this.pageName)
						return "rateizza bolletta ";

					break;

				case CTA.AUTOLETTURA_CONTO_TERZI:
					return "autolettura conto terzi";

			}
			return "";

		}

		public string GetTypeOperation()
		{
			// NONE, the PayPal actions, MODIFICA_CONTATTI and SHARED yield an empty string, so
			// tracking strings leave out the operation for them.
			switch (Action)
			{
				case CTA.ATTIVA_BOLLETTA_WEB:
					return "attiva ";
				case CTA.MODIFICA_BOLLETTA_WEB:
					return "modifica ";
				case CTA.REVOCA_BOLLETTA_WEB:
					return "revoca ";
				case CTA.REVOCA_RID:
					return "revoca rid ";
				case CTA.REVOCA_CARTA:
					return "revoca carta ";
				case CTA.MODIFICA_RID:
					return "modifica rid ";
				case CTA.MODIFICA_CARTA:
					return "modifica carta ";
				case CTA.ATTIVA_RID:
					return "attiva rid ";
				case CTA.ATTIVA_CARTA:
					return "attiva carta ";
				default:
					return "";
			}
		}

		public string GetSecondLevel()
		{
			switch (this.pageName)
			{
				case PageName.BOLLETTA_WEB:
					return "bolletta web";
				case PageName.AUTOLETTURA:
					return "autolettura";
				case PageName.MODALITA_DI_PAGAMENTO:
					return "modalita di pagamento";
				case PageName.CONTATTI:
					return "contatti";
			}
			return "";
		}

		public string GetResult(NewLoyalty.Enumerators.Dispositive.StatusCode status)
		{
			// Any other status leaves the outcome empty, so in the contacts, self-reading and
			// web-bill layout the string then ends with a colon.
			switch (status)
			{
				case NewLoyalty.Enumerators.Dispositive.StatusCode.OK:
					return "esito ok";
				case NewLoyalty.Enumerators.Dispositive.StatusCode.KO:
					return "esito ko";
				default:
					return "";
			}
		}

		public enum CTA { MODIFICA_CONTATTI, ATTIVA_RID,
            MODIFICA_RID, REVOCA_RID, ATTIVA_CARTA, ATTIVA_PAYPAL,
            MODIFICA_CARTA, MODIFICA_CONTO_PAYPAL, REVOCA_CARTA, REVOCA_PAYPAL, NONE, ATTIVA_BOLLETTA_WEB, MODIFICA_BOLLETTA_WEB,
            REVOCA_BOLLETTA_WEB, AUTOLETTURA_CONTO_TERZI, SHARED };

		public CTA Action { get { return _action; } set{_action = value; }}
        public SectionEnum SectionLevel { get { return _section; } set { _section = value; } }

		public static string GetTrackDispositiva(string title_)
		{
			// Titles are matched exactly and case-sensitively; any other title, including null,
			// returns a single space rather than an empty string. The two if-chains are
			// independent, but because all six titles differ, at most one assignment happens.
			string _title_ = " ";

			if (title_ == "REVOCA ADDEBITO SU CdC")
			{
				_title_ = "revoca carta";
			}
			else if(title_ == "MODIFICA ADDEBITO SU CdC")
			{
				_title_ = "modifica carta";
			}
			else if (title_ == "ATTIVA ADDEBITO SU CdC")
			{
				_title_ = "attiva carta";
			}

			if (title_ == "REVOCA ADDEBITO SU C/C")
			{
				_title_ = "revoca rid";
			}
			else if (title_ == "MODIFICA ADDEBITO SU C/C")
			{
				_title_ = "modifica rid";
			}
			else if (title_ == "ATTIVA ADDEBITO SU C/C")
			{
				_title_ = "attiva rid";
			}
		

			return _title_;
		}

		public PageName GetPageNameFromCTA() 
		{
			// Each web-bill action maps to BOLLETTA_WEB, and each bank-account or card action maps
			// to MODALITA_DI_PAGAMENTO.
			switch (this.Action)
			{
				case CTA.ATTIVA_BOLLETTA_WEB:
				case CTA.MODIFICA_BOLLETTA_WEB:
				case CTA.REVOCA_BOLLETTA_WEB:
					return PageName.BOLLETTA_WEB;

				case CTA.ATTIVA_RID:
				case CTA.MODIFICA_RID:
				case CTA.REVOCA_RID:
				case CTA.ATTIVA_CARTA:
				case CTA.MODIFICA_CARTA:
				case CTA.REVOCA_CARTA:
					return PageName.MODALITA_DI_PAGAMENTO;

				// With no action, the current page is kept only for self-reading and contacts; any
				// other page breaks out to the final NONE.
				case CTA.NONE:
					if (PageName.AUTOLETTURA == this.pageName)
						return PageName.AUTOLETTURA;
					if (PageName.CONTATTI == this.pageName)
						return PageName.CONTATTI;

					break;

				case CTA.AUTOLETTURA_CONTO_TERZI:
					return PageName.AUTOLETTURA_CONTO_TERZI;

				default:
					return PageName.NONE;

			}

			return PageName.NONE;
		}
	}
}
