/*
 * Models a push notification payload and classifies it for navigation. GetNotificationType maps
 * the notification kind, and for some kinds the pipe-separated dynamic link, to a
 * NotificationTypeEnum and stores it in a private field. IsFirstLevelNavigation and
 * GetGenericAction read that field, so GetNotificationType must be called before them or they see
 * NONE. In a dynamic link, segment 0 is compared with "I", segment 1 is the title and segment 2 is
 * the target.
 */
using System;
using NewLoyalty.Enums;
using NewLoyalty.Utils;
using Newtonsoft.Json;
using NewLoyalty.Helper;

namespace NewLoyalty.Models.PushNotification
{
	public class PushNotificationModel
	{
		public string descrizioneNotifica
		{
			get;
			set;
		}

		public string descrizioneOfferta
		{
			get;
			set;
		}

		public string titoloNotifica
		{
			get;
			set;
		}

		public string tipoNotifica
		{
			get;
			set;
		}

		public string tipoDocumento
		{
			get;
			set;
		}

		/// <summary>
		/// Defaults to an empty string, which splits into one empty segment and classifies as NONE;
		/// null checks are still needed because deserialisation can set null.
		/// </summary>
		public string linkDinamico1
		{
			get;
			set;
		} = "";

		public string linkDinamico2
		{
			get;
			set;
		} = "";

		public string XDS_URL_IMMAGINE
		{
			get;
			set;
		}

		public int badge
		{
			get;
			set;
		}

		public string XDS_LOGO
		{
			get;
			set;
		}

		public string codiceFornitura
		{
			get;
			set;
		}

		public string contoContrattuale
		{
			get;
			set;
		}

		public string numeroDocumento
		{
			get;
			set;
		}

		public string modContatto1
		{
			get;
			set;
		}

		public string modContatto2
		{
			get;
			set;
		}

		public string modContatto3
		{
			get;
			set;
		}

		public string linkDinamico3
		{
			get;
			set;
		}

		public string numeroTel1
		{
			get;
			set;
		}

		public string numeroTel2
		{
			get;
			set;
		}

		public string numeroTel3
		{
			get;
			set;
		}

		public string descrizioneAlert
		{
			get;
			set;
		}

		public string cdTreatment
		{
			get;
			set;
		}

		public string codiceUnicaUnivoco
		{
			get;
			set;
		}

		public string titoloMessaggio
		{
			get;
			set;
		}

		public string messaggioBreve
		{
			get;
			set;
		}

		public string messaggioEsteso
		{
			get;
			set;
		}

		public string urlImmagine
		{
			get;
			set;
		}

		public string dataInserimento
		{
			get;
			set;
		}

		public string title
		{
			get;
			set;
		}

		public bool isRead
		{
			get;
			set;
		}

		public string titoloOfferta
		{
			get;
			set;
		}

		public string backgroundColor
		{
			get;
			set;
		}

		public string titleTextColor
		{
			get;
			set;
		}

		public string subtitleTextColor
		{
			get;
			set;
		}

		public string descriptionTextColor
		{
			get;
			set;
		}

		public int pushId
		{
			get;
			set;
		}

		/// <summary>
		/// Excluded from JSON serialisation and deserialisation, so it is only set in code.
		/// </summary>
		[JsonIgnore]
		public string[] Args
		{
			get;
			set;
		}

		/// <summary>
		/// Starts as NONE and is rewritten on each GetNotificationType call.
		/// </summary>
		NotificationTypeEnum _notificationType = NotificationTypeEnum.NONE;

		public NotificationTypeEnum GetNotificationType()
		{
			NotificationType = NotificationTypeEnum.NONE;
			try
			{
				String[] linkSplit;
				// The match on the kind is case-sensitive; an unknown or null kind matches no case
				// and leaves NONE.
				switch (tipoNotifica)
				{
					case "HOMEPAGE":
						NotificationType = NotificationTypeEnum.HOMEPAGE;
						break;
					case "AUTOLETTURA":
						NotificationType = NotificationTypeEnum.GESTIONALE_AUTOLETTURA;
						break;
					case "BOLLETTAWEB":
						NotificationType = NotificationTypeEnum.GESTIONALE_BOLLETTA_WEB;
						break;

					case "SCADRATA": // scadenza rata
					case "SCADBOLLETTA": // scadenza bolletta
						// Both due-date kinds are decided by the document type alone: "R" gives
						// the instalment type, and anything else, even for SCADRATA, gives the
						// bill type.
						if (!string.IsNullOrEmpty(this.tipoDocumento) && this.tipoDocumento.Equals("R"))
						{
							NotificationType = NotificationTypeEnum.GESTIONALE_SCADRATA;
						}
						else 
						{
							NotificationType = NotificationTypeEnum.GESTIONALE_SCADBOLLETTA;
						}

						break;
					
					case "PROMOZIONESPOT":
					case "PROMOSPOT"://Setto tab_news perchè teoricamente questa notifica non ha peso per il cambio di sezione.
						NotificationType = NotificationTypeEnum.TAB_NEWS;
						// TAB_NEWS holds only when modContatto1 is not the dynamic-link marker.
						// Otherwise the link decides, so a link with fewer than three segments
						// turns the result into NONE.
						if (modContatto1 != null && this.modContatto1.Equals("SPM_NA_016_LINK_DINAMICO"))
						{
							linkSplit = new string[0];
							//non valorizzando il linkDinamico1 saltava
							if (this.linkDinamico1 != null)
							{
								linkSplit = this.linkDinamico1.Split('|');
							}
							NotificationType = SetNotificationType(linkSplit, false);
						}
						break;
					
					case "NEWS":
						NotificationType = NotificationTypeEnum.TAB_NEWS;
						break;
					case "SUBSCRIPTION":
						NotificationType = NotificationTypeEnum.SUBSCRIPTION;
						break;
					case "ACCOUNT":
						NotificationType = NotificationTypeEnum.ACCOUNT;
						break;
					
					case "SUPPORT":
						NotificationType = NotificationTypeEnum.SUPPORT;
						break;
					
					case "GENERICHE":
					case "TECNICHE":
						NotificationType = NotificationTypeEnum.HOMEPAGE;
						linkSplit = new string[0];
						//non valorizzando il linkDinamico1 saltava
						if (this.linkDinamico1 != null)
						{
							linkSplit = this.linkDinamico1.Split('|');
						}
						// Overwrites the HOMEPAGE set above, so generic and technical
						// notifications are NONE unless linkDinamico1 has a recognised third
						// segment.
						NotificationType = SetNotificationType(linkSplit, true);
						break;
					
				}
			}
			catch (Exception e)
			{
				Logger.Log(e);
				return NotificationTypeEnum.NONE;
			}

			return NotificationType;

		}

		NotificationTypeEnum NotificationType
		{
			get
			{
				return _notificationType;
			}
			set
			{
				this._notificationType = value;
			}
		}

		public override string ToString()
		{
			return "PushID: " + this.pushId + " CDTreatment: " + this.cdTreatment;
		}

		public string GetExternalLink(int type)
		{
			// Type 1 selects linkDinamico1, and any other number selects linkDinamico2. For
			// "X|Offers|Sezione_Home" this returns "Sezione_Home"; fewer than three segments give
			// an empty string.
			var externLinkParameters = type == 1 ? this.linkDinamico1 : this.linkDinamico2;

			if (externLinkParameters != null) 
			{
				var split = externLinkParameters.Split('|');
				if (split != null && split.Length >= 3)
				{
					return split[2]; 
				}
			}

			return "";
		}

		public string GetExternalLinkTitle(int type)
		{
			var externLinkParameters = type == 1 ? this.linkDinamico1 : this.linkDinamico2;
			if (externLinkParameters == null)
			{
				return "";
			}
			var split = externLinkParameters.Split('|');
			// Like GetExternalLink, this requires three segments even though only the second is
			// read, so "X|Offers" yields an empty string.
			if (split != null && split.Length >= 3)
			{
				return split[1];
			}

			return "";
		}


		public NotificationTypeEnum SetNotificationType(String[] linkSplit, bool isGeneric) {
			// Compares the third segment case-insensitively in a fixed order: named sections
			// first, then any value containing "http", then the account and support sections that
			// only generic notifications can reach. Example: ["I","T","Sezione_Home"] gives
			// HOMEPAGE whatever isGeneric is. An http target gives WEB_VIEW only when isGeneric is
			// true and the first segment is exactly "I"; otherwise it gives URL_EST.
			if (linkSplit != null && linkSplit.Length >= 3)
			{
				var link = linkSplit[2];
				if (!string.IsNullOrEmpty(link))
				{
					if (link.ToLower().Equals("Sezione_Loyalty".ToLower()))
					{
						return NotificationTypeEnum.LOYALTY_HP;
					}
					else if (link.ToLower().Equals("Iscrizione_Loyalty".ToLower()))
					{
						return NotificationTypeEnum.LOYALTY_ENROLL;
					}
					else if (link.ToLower().Equals("Sezione_Notifiche".ToLower()))
					{
						return NotificationTypeEnum.TAB_NEWS;
					}
					else if (link.ToLower().Equals("Sezione_Home".ToLower()))
					{
						return NotificationTypeEnum.HOMEPAGE;
					}
                    else if (link.ToLower().Equals("apriOffertaFibra".ToLower()))
                    {
                        return NotificationTypeEnum.APRI_OFFERTA_FIBRA;
                    }
					else if (link.ToLower().Contains("http"))
					{
						if (isGeneric && linkSplit[0].Equals("I"))
						{
                            return NotificationTypeEnum.WEB_VIEW;
						}
						else
						{
							return NotificationTypeEnum.URL_EST;
						}
					}
					else if (isGeneric && link.ToLower().Equals("Sezione_Account".ToLower()))
					{
						return NotificationTypeEnum.ACCOUNT;
					}
					else if (isGeneric && link.ToLower().Equals("Sezione_Supporto".ToLower()))
					{
						return NotificationTypeEnum.SUPPORT;
					}
				}
			}
			return NotificationTypeEnum.NONE;
		}

		/// <summary>
		/// Ottiene le specifiche delle generiche contenenti link dinamico2, gestendo la navigazione di primo livello.
		/// </summary> 
		/// <returns>The generic action.</returns>
		public NotificationTypeEnum GetGenericAction()
		{
			// Evaluates linkDinamico2 only when modContatto2 is the dynamic-link marker and the
			// type stored by GetNotificationType is a first-level section; a null linkDinamico2
			// returns NONE.
			if (this.modContatto2 != null && this.modContatto2.Equals("SPM_NA_016_LINK_DINAMICO") && this.IsFirstLevelNavigation())
			{
				String[] linkSplit = new string[] { };
				if (this.linkDinamico2 != null)
				{
					linkSplit = this.linkDinamico2.Split('|');
					return SetNotificationType(linkSplit, true);
				}
			}

			return NotificationTypeEnum.NONE;
		}


		public bool IsFirstLevelNavigation()
		{
			// Web views, external URLs, fibre offers, subscriptions and the management types are
			// not first-level, so GetGenericAction ignores linkDinamico2 for them.
			switch(NotificationType)
			{
				case NotificationTypeEnum.HOMEPAGE:
				case NotificationTypeEnum.LOYALTY_HP:				
				case NotificationTypeEnum.LOYALTY_ENROLL:
				case NotificationTypeEnum.TAB_NEWS:
				case NotificationTypeEnum.ACCOUNT:
				case NotificationTypeEnum.SUPPORT:
					return true;
			}

			return false;
		}	
	}
}
