/*
 * Returns the identifier label for a commodity: "Pdr" for "gas" in any casing, "" for null or
 * empty, and "Pod" for anything else.
 */
namespace NewLoyalty.FornitureDetail.Presenter
{
	public class HelperFornitureDetail
	{
		public static string GetPodPdrByCommodity(string commodity)
		{
			string txt = "Pod";

			if (string.IsNullOrEmpty(commodity))
			{
				txt = "";
			}
			else if (commodity.ToLower().Equals("gas"))
			{
				txt = "Pdr";
			}

			return txt;
		}
	}
}
