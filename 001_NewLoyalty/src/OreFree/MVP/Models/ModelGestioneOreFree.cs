/*
 * Models one row of the Ore Free management list, and typeRow marks it as a header, a coloured
 * description or a slot row with four corner texts. Each non-default constructor sets typeRow and
 * fills only the fields that kind of row uses. Newtonsoft omits the tagged text fields when they
 * are null and writes the untagged properties under their own names. ModelSetGraficaEditOreFree is
 * a separate set of texts and flags for an edit screen.
 */
using Newtonsoft.Json;
using NewLoyalty.OreFree.Utilities;

namespace NewLoyalty.OreFree.MVP.Models
{
    public class ModelGestioneOreFree
    {
        /// <summary>
        /// Kept out of JSON; the presenter builds a throwaway header row only to read this title.
        /// </summary>
        [JsonIgnore]
        public string HeaderPage { get { return "Gestisci Ore Free"; } }

        [JsonProperty("typeRow", NullValueHandling = NullValueHandling.Ignore)]
        public TypeRow typeRow { get; set; }

        [JsonProperty("value", NullValueHandling = NullValueHandling.Ignore)]
        public string value { get; set; }

        [JsonProperty("color", NullValueHandling = NullValueHandling.Ignore)]
        public string color { get; set; }

        [JsonProperty("leftUp", NullValueHandling = NullValueHandling.Ignore)]
        public string leftUp { get; set; }

        [JsonProperty("leftDown", NullValueHandling = NullValueHandling.Ignore)]
        public string leftDown { get; set; }

        [JsonProperty("rightDown", NullValueHandling = NullValueHandling.Ignore)]
        public string rightDown { get; set; }

        [JsonProperty("rightUp", NullValueHandling = NullValueHandling.Ignore)]
        public string rightUp { get; set; }

        public bool isEnable { get; set; }

        public bool isLoadMode { get; set; }

        public string data { get; set; }

        public TipoFascia tipoFascia { get; set; }

        public NewLoyalty.Forniture.Model.CardResponse.Card card { get; set; }

        /// <summary>
        /// Start hour of the slot; the presenter sets fineSlot to this plus the card's number of
        /// free hours, so 14 and 3 give 17.
        /// </summary>
        public int inizioSlot { get; set; }

        public int fineSlot { get; set; }

        public bool IsEnableRipristina { get; set; }

        public int indiceGiornoAnticipo { get; set; }

        public ModelGestioneOreFree() { }

        /// <summary>
        /// Create Header Row
        /// </summary>
        public ModelGestioneOreFree(string description)
        {
            typeRow = TypeRow.Header;
            value = description;
        }

        /// <summary>
        /// Create Description Row
        /// </summary>
        public ModelGestioneOreFree(string description = "", string color = "#000000")
        {
            // A call with one string binds to the header constructor, because C# prefers the
            // overload that needs no default values; passing a colour selects this one.
            typeRow = TypeRow.Description;
            value = description;
            // An empty or null colour falls back to black, so a caller passing "" gets "#000000".
            if (string.IsNullOrEmpty(color))
            {
                this.color = "#000000";
            }
            else
            {
                this.color = color;
            }
        }

        /// <summary>
        /// Create Body Row
        /// </summary>
        public ModelGestioneOreFree(string leftUp, string leftDown, string rightUp, string rightDown, bool isEnable, bool isLoadMode,
            TipoFascia tipoFascia, NewLoyalty.Forniture.Model.CardResponse.Card card, string data)
        {
            typeRow = TypeRow.Row;
            this.leftUp = leftUp;
            this.leftDown = leftDown;
            // The rightUp argument is stored in rightDown and rightDown in rightUp; the presenter
            // passes the formatted slot as rightUp and later reads it back from rightDown.
            this.rightDown = rightUp;
            this.rightUp = rightDown;
            this.isEnable = isEnable;
            this.isLoadMode = isLoadMode;
            this.tipoFascia = tipoFascia;
            this.card = card;
            this.data = data;
        }
    }
    /// <summary>
    /// Only ButtonTitle is fixed; all other texts and flags are plain settable values.
    /// </summary>
    public class ModelSetGraficaEditOreFree
    {
        public string HeaderPage { get; set; }

        public string HeaderSection { get; set; }

        public string ButtonTitle { get { return "Conferma"; } }

        public string TitleFooter { get; set; }

        public string TitleDay { get; set; }

        public string SubTitleMonth { get; set; }

        public bool isVisibleFooter { get; set; }

        public string data { get; set; }

        public bool isFasciaBase { get; set; }

        public bool isEnableDefault { get; set; }
    }
}
