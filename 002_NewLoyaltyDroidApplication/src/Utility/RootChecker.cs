/*
 * Guesses whether the device is rooted by combining three checks: a test-keys build tag, any of a
 * fixed list of su and superuser files existing, or the "which su" command printing a path. The
 * checks are independent and share no state. They are evaluated in order, and the first that
 * succeeds decides the result.
 */
using System;
using Android.OS;
using Java.IO;
using Java.Lang;
using Exception = Java.Lang.Exception;

namespace NewLoyalty.Droid.Application.Utility
{
    //<summary> 
    // Try to guess whether or not the device has been rooted
    // Based on https://stackoverflow.com/questions/1101380/determine-if-running-on-a-rooted-device/7765999#7765999
    //</summary>
    public static class RootChecker
    {
        /// <summary>
        /// The || chain short-circuits, so the external process in ExecuteSU starts only when the
        /// build tag and file checks both find nothing.
        /// </summary>
        public static bool IsDeviceRooted => TestBuild || ExistSuperUser || ExecuteSU;

        private static bool TestBuild
        {
            get
            {
                string tags = Build.Tags;
                // Build.Tags can be null, which counts as not rooted here.
                return tags != null && tags.Contains("test-keys");
            }
        }

        private static bool ExistSuperUser
        {
            get
            {
                var paths = new[]
                {"/system/app/Superuser.apk", "/system/etc/init.d/99SuperSUDaemon", "/dev/com.koushikdutta.superuser.daemon/", 
                    "/system/xbin/daemonsu",
                    "/system/xbin/busybox", "/sbin/su", "/system/bin/su", "/system/xbin/su", "/data/local/su", 
                    "/data/local/xbin/su", "/data/local/bin/su", "/system/sd/xbin/su", "/system/bin/failsafe/su", "/data/local/su", "/su/bin/su" };
                // A single existing path is enough; the remaining entries are not checked.
                foreach (var path in paths)
                {
                    if (new Java.IO.File(path).Exists())
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        private static bool ExecuteSU
        {
            get
            {
                Process process = null;
                try
                {
                    // Asks which to locate su on the search path; a missing which binary makes
                    // Exec throw, caught below.
                    process = Java.Lang.Runtime.GetRuntime().Exec(new[] { "/system/xbin/which", "su" });
                    var br = new BufferedReader(new InputStreamReader(process.InputStream));
                    // which prints the full path when su is found and nothing otherwise, so any
                    // first line means su exists.
                    if (br.ReadLine() != null)
                    {
                        return true;
                    }

                    return false;
                }
                catch (Throwable)
                {
                    return false;
                }
                finally
                {
                    // Destroys the child process on every path, including the early returns.
                    process?.Destroy();
                }
            }
        }
    }
}
