/*
 * Holds the display models for the sections of a supply-detail screen, each derived from
 * SezioneDettaglioFornitura. Most classes are plain property bags filled by object initializers or
 * by constructors that copy their arguments. SectionBollette is the exception: its constructors
 * build ready-to-show title, subtitle, price and status strings from a Bolletta or TopBollette
 * model. SectionGrafico turns a commodity string into its FornitureType enum when it is
 * constructed.
 */
using System;
using System.Collections.Generic;
namespace NewLoyalty.FornitureDetail
{
    public class SectionPianoAttivo : SezioneDettaglioFornitura
    {
        public string nomePiano { set; get; }
        public string colorePiano { set; get; }
        public string importo { set; get; }
        public bool isPlanHidden { set; get; }
        /// <summary>
        /// Starts as an empty string rather than null; the other properties here start at null or
        /// false until set.
        /// </summary>
        public string InfoMessage { set; get; } = "";
    }

    public class SectionPush : SezioneDettaglioFornitura
    {
        /// <summary>
        /// The new modifier hides an inherited member of the same name from
        /// SezioneDettaglioFornitura.
        /// </summary>
        public new class PushNotification
        {
            public string title { set; get; }
            public bool isRead { set; get; }
            public string description { set; get; }
            public string date { set; get; }
        }

        public string title { set; get; }
        public TypePushNotfication typePushNotfication { set; get; }
        public Models.PushNotification.PushNotificationModel pushNotification { set; get; }

        /// <summary>
        /// Leaves every property at its default so it can be filled by an object initializer.
        /// </summary>
        public SectionPush()
        {
        }

        /// <summary>
        /// This overload and the next each set the notification type plus either the title or the
        /// model, leaving the other one null.
        /// </summary>
        public SectionPush(string title, TypePushNotfication typePushNotfication)
        {
            this.title = title;
            this.typePushNotfication = typePushNotfication;
        }

        public SectionPush(Models.PushNotification.PushNotificationModel pushNotification, TypePushNotfication typePushNotfication)
        {
            this.pushNotification = pushNotification;
            this.typePushNotfication = typePushNotfication;
        }
    }

    public class SectionGraficoCircolare : SezioneDettaglioFornitura
    {
        public string dataAggiornamento { set; get; }
        public string consumoTotale { set; get; }
        public string consumoAttuale { set; get; }
        public string coloreSoglia { set; get; }
        public bool inUpdate { set; get; }
        public bool inError { set; get; }
        public string descriptionTop { set; get; }
        /// <summary>
        /// Like every property of this class, this is set only from outside.
        /// </summary>
        public Forniture.Utility.ConsumiSubscription.ConsumiSubscriptionType consumiSubscriptionType { set; get; }
    }

    public class SectionEbox : SezioneDettaglioFornitura
    {
        public string dataInizio { set; get; }
        public string dataAggiornamento { set; get; }
        public bool cumulativeTypeIsReal { set; get; }
        public string description { set; get; }
        public string saldoDinamico { set; get; }
        public string saldoSubtitle { set; get; }
        /// <summary>
        /// saldo holds the structured balance, while saldoDinamico and saldoSubtitle are separate
        /// strings set independently.
        /// </summary>
        public Subscription.Rest.BalanceFormatted saldo { set; get; }
    }

    public class SectionConsumi2G : SezioneDettaglioFornitura
    {
        public string description { set; get; }
        public string novita { get; set; }
        public bool novitaVisibility { get; set; }
    }

    public class SectionDettaglioFornitura : SezioneDettaglioFornitura
    {
        public string title { set; get; }
        public string desc { set; get; }

        public SectionDettaglioFornitura(string title, string desc)
        {
            this.title = title;
            this.desc = desc;
        }
    }

    public class SectionGestisci : SezioneDettaglioFornitura
    {
        /// <summary>
        /// The enum's default value, 0, is AUTOLETTURA.
        /// </summary>
        public enum Icona
        {
            AUTOLETTURA,
            MODALITA_PAGAMENTO,
            BOLLETTA_WEB,
            RETTIFICA,
            RATEIZZA,
            SCEGLI_TU,
            CAMBIA_PIANO,
            INDIRIZZO_EMAIL
        }

        public SectionGestisci.Icona icona { set; get; }

        public string title { set; get; }

        public string subTitle { set; get; }

        public SectionGestisci(SectionGestisci.Icona icona, string title, string subTitle)
        {
            this.icona = icona;
            this.title = title;
            this.subTitle = subTitle;
        }
    }

    public class SectionIndirizzoDescrizione : SezioneDettaglioFornitura
    {
        public string indirizzo { set; get; }
        public string descrizione { set; get; }
        public bool isSubscription { set; get; }
        public Presenter.GestioneColoreHeaderFornitura colori { set; get; }

        public SectionIndirizzoDescrizione(string indirizzo, string descrizione, Presenter.GestioneColoreHeaderFornitura colori, bool isSubscription)
        {
            this.indirizzo = indirizzo;
            this.descrizione = descrizione;
            this.colori = colori;
            this.isSubscription = isSubscription;
        }
    }

    public class SectionBollette : SezioneDettaglioFornitura
    {
        public string title { set; get; }
        public string subTitle { set; get; }
        public string prezzo { set; get; }
        public string stato { set; get; }

        public string colorStato { set; get; }
        public Bollette.Model.Bolletta bolletta { get; set; }
        public Bollette.TopBollette.Model.TopBollette topBolletta { get; set; }
        public TypeBollette typeBollette { set; get; }
        public bool isFromTopBills { set; get; }

        /// <summary>
        /// Only title and typeBollette come from the caller; bolletta and topBolletta stay null and
        /// isFromTopBills stays false.
        /// </summary>
        public SectionBollette(string title, TypeBollette typeBollette)
        {
            this.title = title;
            this.subTitle = subTitle;
            this.typeBollette = typeBollette;
            this.prezzo = prezzo;
            this.colorStato = colorStato;
            this.stato = stato;
        }

        public SectionBollette(Bollette.Model.Bolletta bolletta)
        {
            this.bolletta = bolletta;
            // Instalments get a title such as "Rata 2/6" from numeroPosizioneRata 2 and totaleRate
            // "6"; an empty totaleRate gives just "Rata 2". The instalment check runs first, so it
            // takes priority over the receipt check.
            if (bolletta.IsRata())
            {
                title = "Rata " + bolletta?.numeroPosizioneRata + (string.IsNullOrEmpty(bolletta?.totaleRate) ? "" : "/" + bolletta?.totaleRate);
            }
            else
            {
                if (bolletta.IsRicevuta())
                {
                    title = "Ricevuta del " + bolletta?.dataEmissione;
                }
                else
                {
                    title = "Del " + bolletta?.dataEmissione;
                }
            }

            // The parsed due date is re-rendered as two-digit day, two-digit month and four-digit
            // year separated by dots, and then appended to the label that FormatterHelper derives
            // from the raw due date.
            var dataScadenza = OreFree.Utilities.DataFormatter.TryParse(bolletta?.dataScadenza, "");
            var formattedDate = dataScadenza.ToString("dd.MM.yyyy");
            subTitle = Utils.Core.FormatterHelper.GetLabelScadutaScade(bolletta?.dataScadenza) + formattedDate;

            // C# string concatenation treats null as empty, so a null amount yields just " €"; an
            // amount of "45,30" yields "45,30 €".
            this.prezzo = bolletta?.importoFattura + " €";
            this.stato = bolletta?.dettaglioStatoPagamento?.statoPagamentoText;
            this.colorStato = bolletta?.dettaglioStatoPagamento?.statoPagamentoTextColor;
            // Every bill built here is marked DETAIL, whatever kind of bill it is.
            this.typeBollette = TypeBollette.DETAIL;
        }

        /// <summary>
        /// Copies the already-formatted title and subtitle as they are. Because every access is
        /// null-conditional, a null topBolletta leaves title, subtitle, stato, colorStato and
        /// bolletta null and sets prezzo to " €".
        /// </summary>
        public SectionBollette(Bollette.TopBollette.Model.TopBollette topBolletta)
        {
            this.topBolletta = topBolletta;
            title = topBolletta?.title;

            subTitle = topBolletta?.subtitle;

            this.prezzo = topBolletta?.value + " €";
            this.stato = topBolletta?.dettaglioStatoPagamento?.statoPagamentoText;

            this.colorStato = topBolletta?.dettaglioStatoPagamento?.statoPagamentoTextColor;
            typeBollette = TypeBollette.DETAIL;
            // Keeps the underlying bill, so callers can reach it the same way as with the Bolletta
            // constructor.
            bolletta = topBolletta?.bolletta;

            // Only this constructor sets the flag to true, and that is what tells a top-bill
            // section apart from the other sections.
            isFromTopBills = true;
        }
    }

    public class SectionInfoOreFree : SezioneDettaglioFornitura
    {
        public string message { set; get; }
        public string descriptions { set; get; }

        public SectionInfoOreFree(string message, string descriptions)
        {
            this.message = message;
            this.descriptions = descriptions;
        }
    }

    public class SectionGrafico : SezioneDettaglioFornitura
    {
        public enum GraphType
        {
            IMPORTI,
            CONSUMI
        }

        public enum FornitureType
        {
            LUCE,
            GAS,
            /// <summary>
            /// FornitureType.Rvc is never chosen by the constructor below; only an explicit
            /// assignment can set it.
            /// </summary>
            Rvc
        }

        public SectionGrafico.GraphType tipo { set; get; }
        public SectionGrafico.FornitureType tipoForniture { set; get; }
        public string message { set; get; }
        public string codiceFornitura { set; get; }
        public string labelColor { set; get; }
        public Forniture.Model.CardResponse.Card card { set; get; }
        public List<Bollette.Model.Bolletta> listaBolletta { set; get; }
        public bool IsEnableGestureGraph { set; get; }
        public bool isGraphDefault { set; get; }

        /// <summary>
        /// listaBolletta, IsEnableGestureGraph and isGraphDefault are left at null or false and
        /// must be set afterwards.
        /// </summary>
        public SectionGrafico(string message, string codiceFornitura, string commodity, SectionGrafico.GraphType tipo, Forniture.Model.CardResponse.Card card)
        {
            this.codiceFornitura = codiceFornitura;
            this.message = message;
            this.tipo = tipo;
            // Every new chart starts with a black label; a different colour has to be assigned
            // after construction.
            this.labelColor = Helper.ColorApp.BLACK;
            // The comparison ignores case because of ToLower: "GAS" or "Gas" map to GAS, and any
            // other value, "Rvc" included, maps to LUCE.
            this.tipoForniture = commodity.ToLower() == "gas" ? FornitureType.GAS : FornitureType.LUCE;
            this.card = card;
        }
    }

}
