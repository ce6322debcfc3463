/*
 * GetLocation answers through a LocationResult callback carrying latitude, longitude and a
 * retrieved flag.
 */
namespace NewLoyalty.WebViewFE
{
	public interface ILocationProvider
	{
		void GetLocation(LocationResult locationResult);
	}

	public delegate void LocationResult(float lat, float lng, bool retrieved);
}
