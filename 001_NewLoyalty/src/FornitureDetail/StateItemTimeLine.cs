/*
 * Timeline item states; ABILITATO is 0 and so the default.
 */
namespace NewLoyalty.FornitureDetail
{
	public enum StateItemTimeLine
	{
		ABILITATO,
        ATTIVO,
		DISABILITATO,
        ATTIVO_COMPLETATO
	}
}
