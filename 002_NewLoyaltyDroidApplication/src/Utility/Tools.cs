/*
 * Static helpers for the Android UI, with no state of their own. They build Glide load sources
 * with optional Basic authentication, read screen metrics and convert dp to pixels, and parse HTML
 * and colours. They also update the launcher badge, enlarge touch targets, restart the app, adapt
 * buttons for tablets and save images to shared storage. The base64 InsertImage decodes through
 * Base64ToBitmap and saves a file, while the bitmap InsertImage writes a MediaStore row and then
 * calls StoreThumbnail for a scaled copy. RemoveBadge and TriggerRestart reach the app through
 * CrossCurrentActivity instead of their context argument.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide.Load.Model;
using Java.IO;
using Java.Lang;
using ME.Leolin.Shortcutbadger;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Utils;
using Plugin.CurrentActivity;
using File = Java.IO.File;

namespace NewLoyalty.Droid.Application.Utility
{
    public class Tools
    {

        /// <summary>
        /// Returns an object because Glide's Load accepts either a plain string or a GlideUrl.
        /// </summary>
        public static Java.Lang.Object GetUrl(string url)
        {
            Java.Lang.Object anyUrl = url;

            // Only URLs that the IsUrlWithBasicAuth extension accepts get the Authorization header
            // wrapped into a GlideUrl, so Glide sends it with the image request; all others load
            // as plain strings.
            if (url.IsUrlWithBasicAuth())
            {
                LazyHeaders headers = new LazyHeaders.Builder()
                    .AddHeader("Authorization", "Basic <BASIC_AUTH_CREDENTIALS>")
                    .Build();

                anyUrl = new GlideUrl(url, headers);
            }

            return anyUrl;
        }



        /// <summary>
        /// The context must be an Activity or the cast throws.
        /// </summary>
        public static int GetScreenHeight(Context context)
        {
            var displayMetrics = new DisplayMetrics();
            ((Activity)context).WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            return displayMetrics.HeightPixels;
        }

        public static int GetScreenWidth(Context context)
        {
            var displayMetrics = new DisplayMetrics();
            ((Activity)context).WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            return displayMetrics.WidthPixels;
        }

        /// <summary>
        /// Null or empty input yields an empty spanned rather than an exception.
        /// </summary>
        public static ISpanned GetSpannedFromHtml(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Html.FromHtml("");
            }

            // From Android N the options argument is required; legacy mode keeps the behaviour of
            // the older single-argument call.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                return Html.FromHtml(text, FromHtmlOptions.ModeLegacy);
            }
            return Html.FromHtml(text);
        }

        public static string ReplaceTagHtmlInString(string text)
        {
            // Example: "<ul><li>A</li></ul>" becomes "<br>\t\t• A<br>". The text must not be null.
            text = text.Replace("<ul>", "<br>").Replace("</ul>", "").Replace("<li>", "\t\t• ").Replace("</li>", "<br>");
            return text;
        }

        public static Color GetColor(string color)
        {
            // Only values containing '#' are parsed; "FF0000" or null gives white, and "#FF0000"
            // gives red. A malformed value with '#' still throws from ParseColor.
            if (string.IsNullOrEmpty(color) || !color.Contains("#"))
                return Color.ParseColor("#FFFFFF");
            return Color.ParseColor(color);
        }

        public static void UpdateBadge(Context context, int count)
        {
            ShortcutBadger.ApplyCount(context, count);
        }

        public static void RemoveBadge(Context context)
        {
            ShortcutBadger.RemoveCount(context);
            // Clearing the badge also cancels every notification this app has posted.
            NotificationManager notificationManager = (NotificationManager)CrossCurrentActivity.Current.AppContext.GetSystemService(Context.NotificationService);
            notificationManager.CancelAll();
        }

        public static void DecrementBadge(Context context, int count)
        {
            // Example: a count of 3 becomes a badge of 2, while 0 stays 0 instead of going
            // negative.
            if (count > 0)
            {
                count--;
            }
            UpdateBadge(context.ApplicationContext, count);
        }

        public static void ExpandTouchArea(View clickView, int expandDP)
        {
            int expandPixel = PixelFromDP(expandDP);
            View parent = (View)clickView.Parent;

            // Posting to the parent defers the work until after layout, when the hit rectangle has
            // real coordinates. Each parent holds one TouchDelegate, so a later call for a sibling
            // replaces this one.
            parent.Post(() =>
            {
                Rect hitRect = new Rect();
                clickView.GetHitRect(hitRect);
                // Example: 10 dp at density 2 gives 20 px per side, so a 48×48 px view gets an
                // 88×88 px touch area.
                hitRect.Right += expandPixel;
                hitRect.Bottom += expandPixel;
                hitRect.Top -= expandPixel;
                hitRect.Left -= expandPixel;

                parent.TouchDelegate = new TouchDelegate(hitRect, clickView);
            });
        }

        public static int PixelFromDP(int dp)
        {
            // The cast truncates: 3 dp at density 1.5 gives 4.5, returned as 4.
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, Android.App.Application.Context.Resources.DisplayMetrics);
        }

        /// <summary>
        /// Starts the splash screen as a fresh task that clears activities above it, finishes the
        /// current activity, then ends the process.
        /// </summary>
        public static void TriggerRestart(Context context)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            Intent mStartActivity = new Intent(activity, typeof(SplashActivity));
            mStartActivity.AddFlags(ActivityFlags.ClearTop);
            mStartActivity.AddFlags(ActivityFlags.NewTask);
            activity.StartActivity(mStartActivity);
            activity.Finish();
            activity.OverridePendingTransition(Resource.Animation.fade_in, Resource.Animation.fade_out);
            // Exit runs after StartActivity has queued the new task, so the relaunch happens in a
            // new process.
            Java.Lang.Runtime.GetRuntime().Exit(0);
        }

        public static bool canDisplayPDF(Context ctx)
        {
            PackageManager packageManager = ctx.PackageManager;
            Intent testIntent = new Intent("android.intent.action.VIEW");
            testIntent.SetType("application/pdf");
            // True when at least one installed app can open a PDF through a default VIEW intent.
            if (packageManager.QueryIntentActivities(testIntent, PackageInfoFlags.MatchDefaultOnly).Count > 0)
            {
                return true;
            }
            return false;
        }

        public static bool IsTablet(Android.Content.Context context)
        {
            // Only the size bits are kept by the mask; both large and xlarge screens count as
            // tablets.
            var xlarge = (context.Resources.Configuration.ScreenLayout & ScreenLayout.SizeMask) == ScreenLayout.SizeXlarge;
            var large = (context.Resources.Configuration.ScreenLayout & ScreenLayout.SizeMask) == ScreenLayout.SizeLarge;
            return xlarge || large;
        }

        public static void LayoutIfIsTablet(Button button)
        {
            try
            {
                if (IsTablet(button.Context))
                {
                    // On tablets the width is set from the button_height dimension, and the button
                    // is centred in either a RelativeLayout or a LinearLayout parent.
                    button.LayoutParameters.Width = (int)button.Context.Resources.GetDimension(Resource.Dimension.button_height);
                    if (button.LayoutParameters is RelativeLayout.LayoutParams relativeLayoutParams)
                    {
                        relativeLayoutParams.AddRule(LayoutRules.CenterInParent);
                    }
                    if (button.LayoutParameters is LinearLayout.LayoutParams layoutParams)
                    {
                        layoutParams.Gravity = GravityFlags.Center;
                    }
                }
            }
            catch (System.Exception exception)
            {
                // On any failure the width falls back to a fixed 300 pixels.
                button.LayoutParameters.Width = 300;
                Logger.Log(exception.ToString());
            }
        }

        public static Bitmap Base64ToBitmap(string base64String)
        {
            byte[] imageAsBytes = Android.Util.Base64.Decode(base64String, Base64Flags.Default);
            // DecodeByteArray returns null when the bytes are not an image; invalid base64 throws
            // in Decode instead.
            return BitmapFactory.DecodeByteArray(imageAsBytes, 0, imageAsBytes.Length);
        }

        public static bool InsertImage(Android.App.Activity activity, ContentResolver cr, string imageBase64, string title, string description)
        {
            var res = false;
            FileStream outStream = null;
            try
            {
                Bitmap source = Base64ToBitmap(imageBase64);
                // Saves into the public DCIM folder, creating it if needed, under a
                // millisecond-timestamp name to avoid clashes.
                var directory = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim).Path;

                if (!System.IO.Directory.Exists(directory))
                {
                    System.IO.Directory.CreateDirectory(directory);
                }
                string filePath = System.IO.Path.Combine(directory, "IMG_" + Java.Lang.JavaSystem.CurrentTimeMillis().ToString() + ".jpg");
                outStream = new FileStream(filePath, FileMode.Create);
                // Quality 100 means the least JPEG compression.
                source.Compress(Bitmap.CompressFormat.Jpeg, 100, outStream);
                outStream.Close();

                using (var file = new File(filePath))
                {
                    using (var uri = Android.Net.Uri.FromFile(file))
                    {
                        var mediaScanIntent = new Android.Content.Intent(Android.Content.Intent.ActionMediaScannerScanFile, uri);
                        // The media-scan broadcast makes the new file appear in gallery apps.
                        activity.SendBroadcast(mediaScanIntent);
                    }
                }
                // Reached only if decoding, writing and the broadcast all succeeded; any exception
                // is logged and false is returned.
                res = true;

            }
            catch (System.Exception e)
            {
                Logger.Log(e);
            }
            finally
            {
                outStream?.Dispose();
            }
            return res;
        }

        public static string InsertImage(ContentResolver cr, Bitmap source, string title, string description)
        {
            ContentValues values = new ContentValues();
            values.Put(MediaStore.Images.ImageColumns.Title, title);
            values.Put(MediaStore.Images.ImageColumns.DisplayName, title);
            values.Put(MediaStore.Images.ImageColumns.Description, description);
            values.Put(MediaStore.Images.ImageColumns.MimeType, "image/jpeg");
            // DateAdded is stored in seconds and DateTaken in milliseconds, hence the division by
            // 1000 only for the first.
            values.Put(MediaStore.Images.ImageColumns.DateAdded, Java.Lang.JavaSystem.CurrentTimeMillis() / 1000);
            values.Put(MediaStore.Images.ImageColumns.DateTaken, Java.Lang.JavaSystem.CurrentTimeMillis());

            Android.Net.Uri url = null;
            string stringUrl = null;

            try
            {
                Android.Net.Uri insertUri = MediaStore.Images.Media.ExternalContentUri;
                // The row is inserted first to obtain a URI to write the image bytes into.
                url = cr.Insert(insertUri, values);

                if (source != null)
                {
                    System.IO.Stream imageOut = cr.OpenOutputStream(url);
                    try
                    {
                        source.Compress(Bitmap.CompressFormat.Jpeg, 90, imageOut);
                    }
                    finally
                    {
                        imageOut.Close();
                    }

                    long id = ContentUris.ParseId(url);
                    // Wait until MINI_KIND thumbnail is generated.
                    Bitmap miniThumb = MediaStore.Images.Thumbnails.GetThumbnail(cr, id, ThumbnailKind.MiniKind, null);
                    Bitmap microThumb = StoreThumbnail(cr, miniThumb, id, 50F, 50F, ThumbnailKind.MiniKind);
                }
                else
                {
                    // With no bitmap the empty row is removed and null is returned.
                    cr.Delete(url, null, null);
                    url = null;
                }
            }
            catch (System.Exception e)
            {
                Logger.Log(e);
                // Any failure after the insert removes the partial row, so no empty entry stays in
                // the media store.
                if (url != null)
                {
                    cr.Delete(url, null, null);
                    url = null;
                }
            }

            if (url != null)
            {
                stringUrl = url.ToString();
            }

            return stringUrl;
        }

        static Bitmap StoreThumbnail(ContentResolver cr, Bitmap source, long id, float width, float height, ThumbnailKind kind)
        {
            // create the matrix to scale it
            Matrix matrix = new Matrix();
            // Scales each axis to 50 px independently: a 512×384 source gives factors of about
            // 0.098 and 0.130, so the result is roughly 50×50 and the aspect ratio is not kept. A
            // null source throws here; the caller's catch then deletes the image row and returns
            // null.
            float scaleX = width / source.Width;
            float scaleY = height / source.Height;
            matrix.SetScale(scaleX, scaleY);
            Bitmap thumb = Bitmap.CreateBitmap(source,
                                                0,
                                                0,
                                                source.Width,
                                                source.Height,
                                                matrix,
                                                true);

            ContentValues values = new ContentValues(4);
            values.Put(MediaStore.Images.Thumbnails.InterfaceConsts.Kind, (int)kind);
            values.Put(MediaStore.Images.Thumbnails.InterfaceConsts.ImageId, (int)id);
            values.Put(MediaStore.Images.Thumbnails.InterfaceConsts.Height, thumb.Height);
            values.Put(MediaStore.Images.Thumbnails.InterfaceConsts.Width, thumb.Width);

            // The thumbnail row links back to the full image through ImageId, which is cast to
            // int.
            var url = cr.Insert(MediaStore.Images.Thumbnails.ExternalContentUri, values);
            try
            {
                var thumbOut = cr.OpenOutputStream(url);
                thumb.Compress(Bitmap.CompressFormat.Jpeg, 100, thumbOut);
                thumbOut.Close();
                return thumb;
            }
            catch (Java.IO.FileNotFoundException ex)
            {
                // Write failures return null without deleting the inserted thumbnail row.
                return null;
            }
            catch (Java.IO.IOException ex)
            {
                return null;
            }

        }
    }
}
