using System;
using Java.Net;

namespace NewLoyalty.Droid.Application.Utility
{
    public class WebViewUtilityDroid
    {
        public WebViewUtilityDroid()
        {
        }

        public static string GetHostFromUrl(string url)
        {
            // A null or empty input returns "". Other input is parsed by System.Uri, which throws
            // on relative or malformed strings.
            if (!string.IsNullOrEmpty(url))
            {
                Uri uri = new Uri(url);
                return uri.Host;
            }
            return "";
        }

        public static string GetDomainFromStringUrl(string url)
        {
            try
            {
                // Parses with java.net.URL. A malformed URL prints a stack trace and returns ""
                // instead of throwing.
                URL uri = new URL(url);
                return uri.Host;
            }
            catch (MalformedURLException e)
            {
                e.PrintStackTrace();
                return "";
            }
        }
    }
}
