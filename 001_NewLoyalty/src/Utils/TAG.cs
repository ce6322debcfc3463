/*
 * Enumerates four TAG values, numbered zero to three in declaration order.
 */
namespace NewLoyalty.Utils
{
    public enum TAG
    {
        TAG_OFFERTA,
        TAG_NAME,
        TAG_D_PIPE,
        TAG_EMAIL
    }
}
