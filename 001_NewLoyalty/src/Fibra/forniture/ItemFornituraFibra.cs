/*
 * Represents one supply in the fiber supply list. The server flags are strings compared
 * case-insensitively with "si", and flagSelezionato is a local selection flag. The supply kind is
 * derived from the commodity text, falling back to a kind given at construction. Selectability and
 * the coverage and already-active texts and colors are computed from the flags, with every display
 * string read from the app config held by SessionManager.
 */
using System;
using NewLoyalty.Helper;
using NewLoyalty.Managers;

namespace NewLoyalty.Fibra.forniture
{
    public class ItemFornituraFibra
    {
        public string codiceFornitura
        {
            get;
            set;
        }

        public string commodity
        {
            get;
            set;
        }

        public string indFornitura
        {
            get;
            set;
        }

        public string pod
        {
            get;
            set;
        }

        public string flagFornituraSelezionabile
        {
            get;
            set;
        }

        public string flagFornituraCoperta
        {
            get;
            set;
        }

        public string flagFornituraFibraAttiva
        {
            get;
            set;
        }

        public string note
        {
            get;
            set;
        }

        /// <summary>
        /// Set only by the presenter on tap; it is not derived from the string flags.
        /// </summary>
        public bool flagSelezionato
        {
            get;
            set;
        }

        /// <summary>
        /// Used only as the fallback when commodity matches none of the known values; the
        /// parameterless constructor leaves it at the enum's default value.
        /// </summary>
        private TypeFornituraFibra TypeFornituraFibra
        {
            get;
            set;
        }

        /// <summary>
        /// The checks run in order: luce, then gas, then new. For example, "ELE" lowers to "ele"
        /// and gives FORNITURA_LUCE, "Gas" gives FORNITURA_GAS and "new" gives FORNITURA_ATTIVA. A
        /// null or unknown commodity returns the stored fallback.
        /// </summary>
        public TypeFornituraFibra GetTypeFornituraFibra()
        {
            if (commodity != null && (commodity.ToLower().Equals("elettrico") || commodity.ToLower().Equals("ele") || commodity.ToLower().Equals("luce")))
            {
                return TypeFornituraFibra.FORNITURA_LUCE;
            }
            if (commodity != null && commodity.ToLower().Equals("gas"))
            {
                return TypeFornituraFibra.FORNITURA_GAS;
            }
            if (commodity != null && commodity.ToLower().Equals("new"))
            {
                return TypeFornituraFibra.FORNITURA_ATTIVA;
            }
            return this.TypeFornituraFibra;
        }

        /// <summary>
        /// These labels read the config path on every get, so AppConfig and its fibra section must
        /// be loaded before a card is drawn.
        /// </summary>
        public string labelTitleFornitura
        {
            get
            {
                return SessionManager.Instance.AppConfig.app.fibra.FibraForniture.cardFornitura.titleIndirizzo;
            }
        }

        public string labelTitleNumeroCliente
        {
            get
            {
                return SessionManager.Instance.AppConfig.app.fibra.FibraForniture.cardFornitura.titleNumeroCliente;
            }
        }

        public string labelTitleCopertura
        {
            get
            {
                return SessionManager.Instance.AppConfig.app.fibra.FibraForniture.cardFornitura.titleCopertura;
            }
        }

        /// <summary>
        /// An entry whose kind is FORNITURA_ATTIVA is always selectable. Any other entry needs
        /// selezionabile "si", coperta "si", and an active flag that is present but not "si". A
        /// null active flag therefore makes it not selectable.
        /// </summary>
        public bool FornituraSelezionabile()
        {
            if (GetTypeFornituraFibra() == TypeFornituraFibra.FORNITURA_ATTIVA)
            {
                return true;
            }
            if (flagFornituraSelezionabile != null && flagFornituraSelezionabile.ToLower().Equals("si") && flagFornituraCoperta != null && flagFornituraCoperta.ToLower().Equals("si") && flagFornituraFibraAttiva != null && !flagFornituraFibraAttiva.ToLower().Equals("si"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string when the flag is null or not "si", so the card shows no
        /// already-active text.
        /// </summary>
        public string GetFibraGiaAttiva()
        {
            if (flagFornituraFibraAttiva != null && flagFornituraFibraAttiva.ToLower().Equals("si"))
            {
                return SessionManager.Instance.AppConfig.app.fibra.FibraForniture.cardFornitura.titleFibraAttiva;
            }
            return string.Empty;
        }

        public string labelTitleNuovaAttivazione
        {
            get
            {
                return SessionManager.Instance.AppConfig.app.fibra.FibraForniture.cardFornitura.titleAttivazione;
            }
        }

        /// <summary>
        /// The given kind applies only when commodity does not match a known value.
        /// </summary>
        public ItemFornituraFibra(TypeFornituraFibra TypeFornituraFibra)
        {
            this.TypeFornituraFibra = TypeFornituraFibra;
        }

        /// <summary>
        /// A null flag, or any value other than "si", counts as not available.
        /// </summary>
        public string GetCopertura()
        {
            if (flagFornituraCoperta != null && flagFornituraCoperta.ToLower().Equals("si"))
            {
                return SessionManager.Instance.AppConfig.app.fibra.FibraForniture.cardFornitura.titleDisponibile;
            }
            return SessionManager.Instance.AppConfig.app.fibra.FibraForniture.cardFornitura.titleNonDisponibile;
        }

        public string GetCoperturaColore()
        {
            if (flagFornituraCoperta != null && flagFornituraCoperta.ToLower().Equals("si"))
            {
                return SessionManager.Instance.AppConfig.app.fibra.FibraForniture.cardFornitura.colorDisponibile;
            }
            return SessionManager.Instance.AppConfig.app.fibra.FibraForniture.cardFornitura.colorNonDisponibile;
        }

        /// <summary>
        /// When fiber is not active, the color falls back to ColorApp.BLACK instead of a config
        /// value.
        /// </summary>
        public string GetFibraGiaAttivaColore()
        {
            if (flagFornituraFibraAttiva != null && flagFornituraFibraAttiva.ToLower().Equals("si"))
            {
                return SessionManager.Instance.AppConfig.app.fibra.FibraForniture.cardFornitura.colorAttiva;
            }
            return ColorApp.BLACK;
        }

        public ItemFornituraFibra()
        {
        }
    }
}
