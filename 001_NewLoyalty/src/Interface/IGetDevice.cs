/*
 * Device information contract: five read-only string properties, plus getters for language,
 * connectivity, root status, resolution, system version, names, OS and IP, and console logging.
 */
namespace NewLoyalty.Interface
{
	public interface IGetDevice
	{
		string OS { get; }
		string ID { get; }
		string FROM { get; }
		string Type { get; }
		string Device { get; }

		string GetLanguage();

		bool HasInternetConnection();

		bool IsDeviceRoot();

		string GetResolution();

		string GetSystemVersion();

		string GetDeviceName();

        string GetDeviceNameForChat();

        string GetOsMobile();

        string GetIpAddress();

		void LogToConsole(string text);
	}
}
