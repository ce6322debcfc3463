namespace NewLoyalty.Enums
{
	/// <summary>
	/// Members are numbered implicitly from 0, so GESTIONALE_AUTOLETTURA is the default; the types
	/// after NONE were added there so that the stored numbers of the others stay the same.
	/// </summary>
	public enum NotificationTypeEnum
	{
		GESTIONALE_AUTOLETTURA,
		GESTIONALE_SCADBOLLETTA,
		GESTIONALE_SCADRATA,
		GESTIONALE_BOLLETTA_WEB,
		COMMERCIALE_PROMOSPOT,
		LOYALTY_HP,
		LOYALTY_ENROLL,
		EVVANIX_PREMIA,
		HOMEPAGE,
        TAB_NEWS,
        ACCOUNT,
        SUPPORT,
        MOGE,
        LEAD_A_CALDO,
        APRI_OFFERTA_FIBRA,
        URL_EST,
        SUBSCRIPTION,
        FAQ,
        WEB_VIEW,
        NONE,
        OFFERTA_PERSONALIZZATA, JOKER, JOKER_DARK, FIBRA, FIBRA_DARK, SERVIZI, CASHBACK, OFFERTE, OFFERTE_DARK, ASSISTENZA
	}
}
