using System;
using System.Collections.Generic;
using NewLoyalty.Interface;
using NewLoyalty.ServiceError.Interface;

namespace NewLoyalty.Helper
{
    /// <summary>
    /// The registry ServiceBoot resolves the platform services from.
    /// </summary>
    public static class ServiceContainer
    {
        private static readonly Dictionary<Type, Func<object>> factories = new Dictionary<Type, Func<object>>();

        public static void Register<T>(Func<T> factory) where T : class
        {
            lock (factories)
            {
                factories[typeof(T)] = factory;
            }
        }

        /// <summary>
        /// Creates the registered service; an unregistered one gives null, or throws when
        /// throwIfMissing is set.
        /// </summary>
        public static T Resolve<T>(bool throwIfMissing) where T : class
        {
            Func<object> factory;
            lock (factories)
            {
                factories.TryGetValue(typeof(T), out factory);
            }
            if (factory == null && throwIfMissing)
            {
                throw new InvalidOperationException(typeof(T).Name + " is not registered");
            }
            return factory?.Invoke() as T;
        }
    }

    /// <summary>
    /// Where the platform registers its implementations at start-up, before ServiceBoot is read.
    /// </summary>
    public static class Bootstrap
    {
        public static void BeginDevice(Func<IGetDevice> factory) => ServiceContainer.Register(factory);

        public static void BeginVersion(Func<IAppVersionManager> factory) => ServiceContainer.Register(factory);

        public static void BeginAnalytics(Func<IAnalyticsManager> factory) => ServiceContainer.Register(factory);

        public static void BeginShareSettings(Func<ISharedSettingsManager> factory) => ServiceContainer.Register(factory);

        public static void BeginStorage(Func<IStorageManager> factory) => ServiceContainer.Register(factory);

        public static void BeginErrorManager(Func<IErrorManager> factory) => ServiceContainer.Register(factory);

        public static void BeginCrashLytics(Func<ICrashLytics> factory) => ServiceContainer.Register(factory);
    }
}
