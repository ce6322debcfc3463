/*
 * Sections a bill detail page can show, from general info to multi-bill.
 */
namespace NewLoyalty.Bollette.Model
{
    public enum TipoSezioneBolletta
    {
        INFO_GENERICHE,
        BOLLETTA_IN_DETTAGLIO,
        DOCUMENTAZIONE,
        DETTAGLIO_RATEIZZAZIONE,
        RIEPILOGO_BOLLETTE_RATEIZZATE,
        RATE,
        DETTAGLIO_RICEVUTA,
        MULTI_BILL     
    }
}
