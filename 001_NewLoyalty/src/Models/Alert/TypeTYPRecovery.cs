/*
 * Variants for the recovery flow. NONE is zero and therefore the default value.
 */
namespace NewLoyalty.Models.Alert
{
    public enum TypeTYPRecovery
    {
        NONE,

        RECOVERY_OR_COMPLETE_ACCESS_DATA,

        REGISTRATION,

        LOGIN,

        TypeTwo
        
    }
}
