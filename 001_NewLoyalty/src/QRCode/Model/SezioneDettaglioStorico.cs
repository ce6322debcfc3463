/*
 * Row types for a payment-history detail view: a base holding the section kind, a titled row with
 * a description and a bold flag, and a header row with only a title.
 */
namespace NewLoyalty.QRCode.Model
{
    public class SezioneDettaglioStorico
    {
        public TipoSezione tipoSezione { get; set; }
    }

    public class RowDetail : SezioneDettaglioStorico
    {
        public string title { get; set; }
        public string desc { get; set; }
        public bool isBold { get; set; }

        public RowDetail() { }

        /// <summary>
        /// Sets all four fields at once; the parameterless constructor leaves the strings null and
        /// isBold false.
        /// </summary>
        public RowDetail(string title, string desc, TipoSezione sezione, bool isBold)
        {
            this.title = title;
            this.desc = desc;
            tipoSezione = sezione;
            this.isBold = isBold;
        }
    }

    public class RowHeader : SezioneDettaglioStorico
    {
        public string title { get; set; }
    }
}
