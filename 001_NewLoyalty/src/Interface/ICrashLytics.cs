/*
 * Crash reporting contract: log lines, user ID, name and email, and recorded exceptions.
 */
using System;

namespace NewLoyalty.Interface
{
	public interface ICrashLytics
	{
		void Log(string message);

		void SetUserID(string userID);

		void SetUserName(string userName);

		void SetEMail(string email);

		void RecordException(Exception exception);
	}
}
