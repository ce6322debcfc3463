/*
 * Maps a supply state and a subscription flag to six header colour values, all ColorApp constants.
 * GetColors is the only way to get an instance, since the constructor is private. It starts from
 * defaults (white background and line, black text) and overwrites them per state. ANNULLATA, EMPTY
 * and any state not listed keep the defaults, and only CESSATA reads isSubscription.
 */
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Helper;

namespace NewLoyalty.FornitureDetail.Presenter
{
    public class GestioneColoreHeaderFornitura
    {
        /// <summary>
        /// The setters are public, so a caller can change single colours after GetColors.
        /// </summary>
        public string coloreSfondoHeader { get; set; }
        public string coloreTitolo { get; set; }
        public string coloreRinomina { get; set; }
        public string coloreIndirizzo { get; set; }
        public string coloreLine { get; set; }
        public string coloreDescrizione { get; set; }

        /// <summary>
        /// No access modifier makes this private; these defaults are what unlisted states get.
        /// </summary>
        GestioneColoreHeaderFornitura()
        {
            this.coloreSfondoHeader = ColorApp.WHITE;
            this.coloreRinomina = ColorApp.BLACK;
            this.coloreIndirizzo = ColorApp.BLACK;
            this.coloreTitolo = ColorApp.BLACK;
            this.coloreDescrizione = ColorApp.BLACK;
            this.coloreLine = ColorApp.WHITE;
        }

        public static GestioneColoreHeaderFornitura GetColors(StatoFornituraTipo stato, bool isSubscription)
        {
            GestioneColoreHeaderFornitura colori = new GestioneColoreHeaderFornitura();

            switch (stato)
            {
                // This differs from the defaults in three ways: magenta rename colour for
                // subscriptions (black otherwise), dark gray address and light gray line.
                case StatoFornituraTipo.CESSATA:
                    colori.coloreSfondoHeader = ColorApp.WHITE;
                    colori.coloreRinomina = isSubscription ? ColorApp.MAGENTA : ColorApp.BLACK;
                    colori.coloreIndirizzo = ColorApp.GRAY_DARK;
                    colori.coloreTitolo = ColorApp.BLACK;
                    colori.coloreDescrizione = ColorApp.BLACK;
                    colori.coloreLine = ColorApp.GRAY_LIGHT;
                    break;
                // Both states share one scheme: magenta rename and dark gray address, with the
                // other values matching the defaults.
                case StatoFornituraTipo.ATTIVA:
                case StatoFornituraTipo.IN_ATTIVAZIONE:
                    colori.coloreSfondoHeader = ColorApp.WHITE;
                    colori.coloreRinomina = ColorApp.MAGENTA;
                    colori.coloreIndirizzo = ColorApp.GRAY_DARK;
                    colori.coloreTitolo = ColorApp.BLACK;
                    colori.coloreDescrizione = ColorApp.BLACK;
                    colori.coloreLine = ColorApp.WHITE;
                    break;
                // RIDOTTA and SOSPESA use inverted schemes: a dark background with white text, and
                // a light shade of the same hue for address and line.
                case StatoFornituraTipo.RIDOTTA:
                    colori.coloreSfondoHeader = ColorApp.ORANGE_DARK;
                    colori.coloreRinomina = ColorApp.WHITE;
                    colori.coloreIndirizzo = ColorApp.ORANGE_LIGHT;
                    colori.coloreTitolo = ColorApp.WHITE;
                    colori.coloreDescrizione = ColorApp.WHITE;
                    colori.coloreLine = ColorApp.ORANGE_LIGHT;
                    break;
                case StatoFornituraTipo.SOSPESA:
                    colori.coloreSfondoHeader = ColorApp.RED_DARK;
                    colori.coloreRinomina = ColorApp.WHITE;
                    colori.coloreIndirizzo = ColorApp.RED_LIGHT;
                    colori.coloreTitolo = ColorApp.WHITE;
                    colori.coloreDescrizione = ColorApp.WHITE;
                    colori.coloreLine = ColorApp.RED_LIGHT;
                    break;
                // These break without changes, so they return the constructor defaults.
                case StatoFornituraTipo.ANNULLATA:
                    break;
                case StatoFornituraTipo.EMPTY:
                    break;
            }

            return colori;
        }
    }
}
