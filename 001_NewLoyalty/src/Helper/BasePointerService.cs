/*
 * Seven backend environments; Svil is 0 and so the default.
 */
namespace NewLoyalty.Helper
{
	public enum BasePointerService
	{
		Svil,
		Dev,
		Stage,
		Prod,
		Test,
		Mock,
		Corr
	}
}
