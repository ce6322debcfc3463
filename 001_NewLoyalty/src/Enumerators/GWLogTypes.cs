/*
 * Log entry types numbered from SFDC_INBOUND = 1 to TARGET_LOGGING = 11; zero names no member.
 */
namespace NewLoyalty.Enumerators  
{
    public enum GWLogTypes
    {
        SFDC_INBOUND = 1,
        SFDC_OUTBOUND,
        TIMETRACK,
        SFDC_INIT_COMP,
        PUSH_RECEIVED,
        DTM_ANALYTICS,
        NEPOS_OUTBOUND,
        NEPOS_INBOUND,
        GENERIC_ERROR,
        DOWNLOAD_PDF,
        TARGET_LOGGING
    }
}
