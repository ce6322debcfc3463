/*
 * Payment item for one supply or instalment. Amounts and dates are strings. IsRata flags an
 * instalment and is the only non-string field.
 */
using System;
namespace NewLoyalty.Models.Sia
{
    public class SiaPagamentiModel
    {
        public String CodiceFornitura { get; set; }
        public String Commodity { get; set; }
        public String numPianoRata { get; set; }
        public String IdFattura { get; set; }
        public String Importo { get; set; }
        public String DataScadenza { get; set; }
        public String TipoDocumento { get; set; }
        public Boolean IsRata { get; set; }
        public String ImportoResiduo { get; set; }
        public String paymentMail { get; set; }
    }
}
