/*
 * Four Fab outcomes, from FabSuccess (0, the default) to FabError (3).
 */
namespace NewLoyalty.Fab
{
    public enum FabOutcome
    {
        FabSuccess,
        FabDestroy,
        FabCreate,
        FabError
    }
}
