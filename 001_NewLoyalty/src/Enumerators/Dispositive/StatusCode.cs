/*
 * Two-valued outcome code; OK is 0, so default(StatusCode) is OK.
 */
namespace NewLoyalty.Enumerators.Dispositive
{
	public enum StatusCode
	{
		OK,
		KO
	}
}
