/*
 * Home tabs; FORNITURE is 0 and the default, and NONE is 5.
 */
namespace NewLoyalty.Home.Enums
{
    public enum Tabs
    {
        FORNITURE, SUPPORTO, LOYALTY, NOVITA, ACCOUNT, NONE
    }
}
