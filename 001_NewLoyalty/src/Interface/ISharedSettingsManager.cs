/*
 * Key-value settings store. GetString takes no default value; instead, it and the string Set
 * overload take a crypto flag that defaults to true.
 */
namespace NewLoyalty.Interface
{
	public interface ISharedSettingsManager
	{
		bool GetBoolean(string key, bool defValue = false);

		int GetInt(string key, int defValue = 0);

		long GetLong(string key, long defValue = 0);

		string GetString(string key, bool crypto = true);

		bool Set(string key, bool value);

		bool Set(string key, int value);

		bool Set(string key, long value);

		bool Set(string key, string value, bool crypto = true);
	}
}
