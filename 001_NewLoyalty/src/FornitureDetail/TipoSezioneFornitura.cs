/*
 * Supply detail section kinds, from EMPTY = 0 to CONSUMI_2G = 14; IFornitureDetail.GetSezioni
 * receives a list of them.
 */
namespace NewLoyalty.FornitureDetail
{
	public enum TipoSezioneFornitura
	{
		EMPTY,
		INFO_GENERICHE,
		BOLLETTE,
		STORICO,
        GESTISCI,
        DETTAGLIO_FORNITURA,
        STATO_DI_ATTIVAZIONE,
        GRAFICO,
		GESTISCI_ORE_FREE,
		INFO_ORE_FREE_ATTIVAZIONE,
		PIANO_ATTIVO,
		GRAFICO_CIRCOLARE,
        EBOX,
        PUSH_NOTIFICATION,
        CONSUMI_2G
	}
}
