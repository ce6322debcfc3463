/*
 * Fab states; FabNone is 0, so default(FabState) is FabNone.
 */
namespace NewLoyalty.Fab
{
	public enum FabState
	{
		FabNone,
		FabChat,
		FabVoip
	}
}
