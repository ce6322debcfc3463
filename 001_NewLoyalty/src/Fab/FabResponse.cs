/*
 * Two Fab response kinds: FabNewConfiguration is 0 and the default, FabLastConfiguration is 1.
 */
namespace NewLoyalty.Fab
{
    public enum FabResponse
    {
        FabNewConfiguration,
        FabLastConfiguration
    }
}
