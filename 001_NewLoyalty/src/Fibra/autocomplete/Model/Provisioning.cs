/*
 * Plain data holder for one provisioning record: its type, state code, state description and user
 * number, all strings that stay null unless set.
 */
namespace NewLoyalty.Fibra.autocomplete.Model
{
    public class Provisioning
    {
        public string tipoProvisioning
        {
            get;
            set;
        }

        public string stato
        {
            get;
            set;
        }

        public string descrizioneStato
        {
            get;
            set;
        }

        public string numeroUtente
        {
            get;
            set;
        }

        public Provisioning()
        {
        }
    }
}
