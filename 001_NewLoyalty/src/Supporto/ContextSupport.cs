/*
 * Support contexts. SUPPORTO is the zero default.
 */
namespace NewLoyalty.Supporto
{
    public enum ContextSupport
    {
        SUPPORTO,
        SUPPORTO_CONSUMI_2G
    }
}
