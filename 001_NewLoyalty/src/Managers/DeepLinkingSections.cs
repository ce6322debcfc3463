/*
 * Deep-link destinations, with None as zero so an unset value reads as None.
 */
namespace NewLoyalty.Managers
{
	public enum DeepLinkingSections
	{
		None = 0,
		Home = 1,
		Loyalty = 2,
		Loyalty_evvanix_premia = 3,
	}
}
