// Stand-in for the payment gateway's page that the app's web view shows (the page the app posts the order to): when
// the page returns to the merchant's done or back page (the host's "page url URL"), the gateway first tells the
// merchant's server the outcome, as the gateway does: it posts the return's parameters (NUMORD, IDTRANS, esito, ...)
// to the URLMS of the order the app posted, then the web view navigates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Android.Webkit;

namespace Android.Host
{
    public static class PaymentGateway
    {
        /// <summary>Notifies the order's URLMS when the navigation is the order's URLDONE or URLBACK; "" or an error line.</summary>
        public static string Return(WebView page, string command)
        {
            var parts = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var form = page?.PostBody == null ? null : System.Web.HttpUtility.ParseQueryString(page.PostBody);
            if (parts.Length < 2 || parts[0] != "url" || form?["URLMS"] == null)
                return "";
            var target = parts[1].Split('?')[0];
            if (target != form["URLDONE"] && target != form["URLBACK"])
                return "";
            var query = System.Web.HttpUtility.ParseQueryString(parts[1].Contains('?') ? parts[1].Substring(parts[1].IndexOf('?') + 1) : "");
            var fields = query.AllKeys.Where(k => k != null).ToDictionary(k => k, k => query[k]);
            fields["NUMORD"] = form["NUMORD"];
            fields.TryAdd("esito", target == form["URLBACK"] ? "ANNULLO" : "KO");
            try
            {
                using var client = new HttpClient();
                client.PostAsync(form["URLMS"], new FormUrlEncodedContent(fields)).Wait();
                return "";
            }
            catch (AggregateException e)
            {
                return "error: the merchant's server did not answer: " + e.InnerException?.Message + "\n";
            }
        }
    }
}
