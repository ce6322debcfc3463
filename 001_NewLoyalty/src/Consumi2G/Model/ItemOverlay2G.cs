/*
 * A title and description pair shown as one item in the list that Overlay2GPresenter builds.
 */
namespace NewLoyalty.Consumi2G.Model
{
    public class ItemOverlay2G
    {
        public string titolo { get; set; }
        public string descrizione { get; set; }

        public ItemOverlay2G(string titolo, string descrizione)
        {
            this.titolo = titolo;
            this.descrizione = descrizione;
        }
    }
}
