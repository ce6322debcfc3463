/*
 * Reads the installed package's info from the package manager: GetBuild returns the integer
 * version code as text, and GetVersion returns the version name.
 */
using NewLoyalty.Interface;

namespace NewLoyalty.Droid.Application.Utility.Boot
{
    public class VersionManager : IAppVersionManager
    {
        public string GetBuild()
        {
            var context = Android.App.Application.Context;

            // The integer code is formatted as plain digits, so 42 becomes "42".
            return string.Format("{0}", context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode);
        }

        public string GetVersion()
        {
            var context = Android.App.Application.Context;

            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;


        }

    }
}
