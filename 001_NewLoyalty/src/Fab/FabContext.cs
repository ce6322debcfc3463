/*
 * Two Fab contexts: FabHome is 0 and the default, FabLogin is 1.
 */
namespace NewLoyalty.Fab
{
    public enum FabContext
    {
        FabHome,
        FabLogin
    }
}
