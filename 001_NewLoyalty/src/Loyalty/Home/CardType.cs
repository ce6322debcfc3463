/*
 * Loyalty card kinds; WALLET is 0 and the default, and NONE is 2.
 */
namespace NewLoyalty.Loyalty.Home
{
    public enum CardType
    {
        WALLET, OTHER, NONE
    }
}
