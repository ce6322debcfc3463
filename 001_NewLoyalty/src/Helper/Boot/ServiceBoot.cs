/*
 * Lazily creates one shared holder that resolves seven services from ServiceContainer in its
 * private constructor and hands them out through read-only properties. Callers reach it only
 * through Instance, so resolution happens on first access, and the fields never change afterwards.
 */
using NewLoyalty.Interface;
using NewLoyalty.ServiceError.Interface;
 

namespace NewLoyalty.Helper.Boot
{
    public class ServiceBoot
    {
		readonly IAnalyticsManager _analyticsManager;
		readonly IAppVersionManager _appVersionManager;
		readonly IGetDevice _getDevice;
		readonly ISharedSettingsManager _sharedSettings;
		readonly IStorageManager _storage;
		readonly IErrorManager _errorManager;
		readonly ICrashLytics _crashLytics;

		private static ServiceBoot instance;

		public static ServiceBoot Instance
		{
			get
			{
				// The first read builds the instance, and every later read returns that same
				// object.
				if (instance == null)
				{
					instance = new ServiceBoot();
				}

				return instance;
			}
		}

		/// <summary>
		/// Being private, this runs only from Instance, so each Resolve call happens once for the
		/// shared instance.
		/// </summary>
		private ServiceBoot()
        {
			_analyticsManager = ServiceContainer.Resolve<IAnalyticsManager>(false);
			_appVersionManager = ServiceContainer.Resolve<IAppVersionManager>(false);
			_getDevice = ServiceContainer.Resolve<IGetDevice>(false);
			_sharedSettings = ServiceContainer.Resolve<ISharedSettingsManager>(false);
			_storage = ServiceContainer.Resolve<IStorageManager>(false);
			_errorManager = ServiceContainer.Resolve<IErrorManager>(false);
			_crashLytics = ServiceContainer.Resolve<ICrashLytics>(false);
        }

		public IErrorManager GetErrorManager
		{
			get { return _errorManager; }
		}

		public IStorageManager GetStorageManager
		{
			get { return _storage; }
		}

		public IAnalyticsManager GetAnalyticsManager
		{
			get { return _analyticsManager; }
		}

		public IAppVersionManager GetVersionManager
		{
			get { return _appVersionManager; }
		}

		public IGetDevice GetDevice
		{
			get { return _getDevice; }
		}

		public ISharedSettingsManager GetShareSettings
		{
			get { return _sharedSettings; }
		}

	    /// <summary>
	    /// Like the other getters, this returns the value Resolve gave at construction and never
	    /// resolves it again.
	    /// </summary>
	    public ICrashLytics GetCrashLytics
	    {
		    get { return _crashLytics; }
	    }  
    }
}
