/*
 * Holds a Consent given at construction and exposes the fixed read-more label "Leggi tutto".
 */
namespace NewLoyalty.Registration
{
    public class CondizioniGenerali
    {
        public string labelLeggiTutto
        {
            get { return "Leggi tutto"; }
        }
        public Consent consent { get; set; }
        public CondizioniGenerali(Consent consent)
        {
            this.consent = consent;
        }
    }
}
