/*
 * Checks and requests Android runtime permissions for location, storage, camera and audio
 * recording, each with its own request code so the activity can match the result callback.
 * ShouldRequestPermission decides between asking the system and showing an explanatory dialog that
 * links to the app's settings page. To make that choice it keeps a flag in the shared settings
 * from ServiceBoot. The storage and location wrappers at the end fix the permission, flag key and
 * dialog text for their feature.
 */
using Android;
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using NewLoyalty.Helper.Boot;

namespace NewLoyalty.Droid.Application.Utility
{
    public class PermissionManager
    {
        /// <summary>
        /// Distinct codes let the activity's permission-result callback tell which request
        /// returned.
        /// </summary>
        public const int LOCATION_PERMISSION_RC = 7712;
        public const int READ_WRITE_EXTERNAL_STORAGE_RC = 7714;
        public const int CAMERA_RC = 7716;
        public const int RECORD_RC = 7717;

        public static bool LocationPermissionGranted(Activity activity)
        {
            // Only fine location is checked, although RequestPermissionForLocation asks for fine
            // and coarse together.
            return ContextCompat.CheckSelfPermission(activity, Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted;
        }

        public static bool StoragePermissionGranted(Activity activity)
        {
            return ContextCompat.CheckSelfPermission(activity, Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted;
        }

        public static bool CameraPermissionGranted(Activity activity)
        {
            return ContextCompat.CheckSelfPermission(activity, Manifest.Permission.Camera) == Android.Content.PM.Permission.Granted;
        }

        public static bool RecordAudioPermissionGranted(Activity activity)
        {
            return ContextCompat.CheckSelfPermission(activity, Manifest.Permission.RecordAudio) == Android.Content.PM.Permission.Granted;
        }

        public static void RequestPermissionForLocation(Activity activity)
        {
            ActivityCompat.RequestPermissions(activity, new[] { Manifest.Permission.AccessFineLocation, Manifest.Permission.AccessCoarseLocation }, LOCATION_PERMISSION_RC);
        }

        public static void RequestPermissionForStorage(Activity activity)
        {
            // Read and write are requested together, while StoragePermissionGranted checks write
            // only.
            ActivityCompat.RequestPermissions(activity, new[] { Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage }, READ_WRITE_EXTERNAL_STORAGE_RC);
        }

        public static void RequestPermissionForCamera(Activity activity)
        {
            ActivityCompat.RequestPermissions(activity, new[] { Manifest.Permission.Camera }, CAMERA_RC);
        }

        public static void RequestPermissionForRecord(Activity activity)
        {
            ActivityCompat.RequestPermissions(activity, new[] { Manifest.Permission.RecordAudio }, RECORD_RC);
        }

        public static void RequestPermission(Activity activity, string permission)
        {
            // Uses request code 0, so a result from this call cannot be told apart by the specific
            // codes above.
            ActivityCompat.RequestPermissions(activity, new[] { permission }, 0);
        }

        /// <summary>
        /// Returns true whenever the permission is not granted, after either starting a system
        /// request or showing the dialog; returns false only when it is already granted. Callers
        /// should not proceed on true, since any grant arrives later through the result callback.
        /// </summary>
        public static bool ShouldRequestPermission(Activity activity, string permission, string sharedSettingsKey, string alertTitle, string alertDescription)
        {
            var sharedSettings = ServiceBoot.Instance.GetShareSettings;
            if (ContextCompat.CheckSelfPermission(activity, permission) != Android.Content.PM.Permission.Granted)
            {
                // The platform returns true here after an earlier denial that can still be asked
                // again. Recording the flag marks that the user has already been asked for this
                // key.
                if (ActivityCompat.ShouldShowRequestPermissionRationale(activity, permission))
                {
                    sharedSettings.Set(sharedSettingsKey, true);
                    RequestPermission(activity, permission);
                }
                else
                {
                    // Rationale is also false before the first request. With no flag stored, this
                    // is treated as first use and the system prompt is shown.
                    if (!sharedSettings.GetBoolean(sharedSettingsKey, false))
                    {
                        RequestPermission(activity, permission);
                    }
                    else
                    {
                        // Flag set but no rationale is the case where the system prompt will no
                        // longer appear. The dialog's OK only dismisses it, and the other button
                        // opens this app's details page in system settings.
                        new AlertDialog.Builder(activity)
                            .SetTitle(alertTitle)
                            .SetMessage(alertDescription)
                            .SetPositiveButton("OK", (sender, e) =>
                            {

                            })
                            .SetNegativeButton("Impostazioni", (sender, e) =>
                            {
                                var intent = new Intent();
                                intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
                                var uri = Android.Net.Uri.FromParts("package", activity.PackageName, null);
                                intent.SetData(uri);
                                activity.StartActivity(intent);
                            })
                            .Show();
                    }
                }
                // Reached after the request or dialog is started, without waiting for the user's
                // answer.
                return true;
            }

            return false;
        }

        public static bool ShouldRequestPermissionForStorage(Activity activity)
        {
            // The three storage wrappers share one flag key, so having been asked through any of
            // them leads all three to the settings dialog.
            return ShouldRequestPermission(activity, Manifest.Permission.WriteExternalStorage, "KEY_RATIONALE_STORAGE", "Accesso alla memoria", "Abbiamo bisogno dei permessi di accesso alla memoria per poter salvare e mostrare le tue bollette");
        }

        public static bool ShouldRequestPermissionForStorageForCoupon(Activity activity)
        {
            return ShouldRequestPermission(activity, Manifest.Permission.WriteExternalStorage, "KEY_RATIONALE_STORAGE", "Accesso alla memoria", "Abbiamo bisogno dei permessi di accesso alla memoria per poter salvare il coupon");
        }

        public static bool ShouldRequestPermissionForSavePdf(Activity activity)
        {
            return ShouldRequestPermission(activity, Manifest.Permission.WriteExternalStorage, "KEY_RATIONALE_STORAGE", "Accesso alla memoria", "Abbiamo bisogno dei permessi di accesso alla memoria per poter salvare il regolamento");
        }

        public static bool ShouldRequestPermissionForLocation(Activity activity)
        {
            return ShouldRequestPermission(activity, Manifest.Permission.AccessFineLocation, "KEY_RATIONALE_LOCATION", "Accesso alla posizione", "Abbiamo bisogno delle informazioni della tua posizione per personalizzare i risultati");
        }
    }
}
