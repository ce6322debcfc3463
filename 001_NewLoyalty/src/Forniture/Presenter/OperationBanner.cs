/*
 * Banner operation states; none is 0, so it is the default.
 */
namespace NewLoyalty.Forniture.Presenter
{
	public enum OperationBanner
	{
		none,
		network,
		error,
        success
	}
}
