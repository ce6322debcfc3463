/*
 * Microservice identifiers numbered from AUTHENTICATION = 1 to CHAT = 30. NONE is 17, an ordinary
 * middle value, and a zero value, such as default(MicroservicesNames), matches no member.
 */
namespace NewLoyalty.Enumerators
{
	public enum MicroservicesNames
	{
		AUTHENTICATION = 1,
		PROFILE,
		FEINTEGRATION,
		DISPOSITIVE,
		PUSHNOTIFICATION,
		UTILITY,
		OTHER,
		VERSION,
		SUPPLY,
		BILL,
		WS,
		HOME,
		IDENTITY,
		REGISTRATION,
		MIGRATION,
		USER,
		NONE,
		EVENT,
		QUERY,
		INGESTIONS,
		COMMAND,
		PAG,
        TRACKING,
        HP_EXTRA,
        PAYMENT,
        AUTH_FIBRA,
        PROVISIONING,
        ORDER_FIBRA,
        ORDER_FIBRA_WITH_DASH,
        CHAT

	}
}
