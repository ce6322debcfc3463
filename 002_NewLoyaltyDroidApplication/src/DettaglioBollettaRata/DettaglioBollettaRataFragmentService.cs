using Android.Content;
using AndroidX.Fragment.App;
using NewLoyalty.Utils;

namespace NewLoyalty.Droid.Application.DettaglioBollettaRata
{
    /// <summary>
    /// Bill documents: saving a downloaded PDF and showing it.
    /// </summary>
    public class DettaglioBollettaRataFragmentService
    {
        /// <summary>
        /// Writes the PDF to the public Downloads folder and opens it in the PDF viewer; when no
        /// app can show it, the file stays saved and the failure is logged.
        /// </summary>
        public void SaveAndShowPDF(FragmentActivity activity, byte[] pdf)
        {
            if (activity == null || pdf == null)
            {
                return;
            }
            try
            {
                var directory = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).Path;
                System.IO.Directory.CreateDirectory(directory);
                var path = System.IO.Path.Combine(directory, "Bolletta_" + Java.Lang.JavaSystem.CurrentTimeMillis() + ".pdf");
                System.IO.File.WriteAllBytes(path, pdf);

                var intent = new Intent(Intent.ActionView);
                intent.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(path)), "application/pdf");
                activity.StartActivity(intent);
            }
            catch (System.Exception ex)
            {
                Logger.Log(ex);
            }
        }
    }
}
