/*
 * Receives calls from the front-end page's script and hands each one to the hosting activity. Each
 * exported method builds its request or response object from the raw strings on the calling
 * thread, then posts a call to the matching handler of the activity onto the UI thread. The
 * activity passed in must implement EEMWAActivityInterface, or the cast inside the posted action
 * throws on the UI thread.
 */
using Android.Webkit;
using Java.Interop;
using NewLoyalty.Models.Chat;
using NewLoyalty.Models.Eumetra;
using NewLoyalty.Models.Fibra;
using NewLoyalty.Models.IntegrazioneFE;
using NewLoyalty.Models.Merge;

namespace NewLoyalty.Droid.Application.Extensions.IntegrazioneFE
{
    /// <summary>
    /// The object the front-end pages call, registered in the web view as NAME. The page's script
    /// runs its calls on the bridge thread: each message is parsed there and handed to the screen
    /// on the UI thread.
    /// </summary>
    public class EEMWAInterface : Java.Lang.Object
    {
        public const string NAME = "EEMWA";

        private readonly Android.App.Activity activity;

        public EEMWAInterface(Android.App.Activity activity)
        {
            this.activity = activity;
        }

        /// <summary>
        /// The cast happens each time a posted action runs, not at construction. An activity that
        /// does not implement the interface therefore fails only at the first call from the page.
        /// </summary>
        private EEMWAActivityInterface Screen => (EEMWAActivityInterface)activity;

        [JavascriptInterface]
        [Export("callBackJS")]
        public void CallBackJS(string funcOK, string funcKO, string service, string action, string parametri)
        {
            var request = new RequestFE(funcOK, funcKO, service, action, parametri);
            // The request is built before posting, so the lambda captures a finished object. Views
            // may be touched only on the UI thread, so the handler is posted there, and the
            // script's call does not wait for it.
            activity.RunOnUiThread(() => Screen.OnCallBackJS(request));
        }

        [JavascriptInterface]
        [Export("callBackJSMerge")]
        public void CallBackJSMerge(string parametri)
        {
            // The four single-argument callbacks share one pattern: only the response type
            // differs, and the whole parametri string goes to its constructor.
            var response = new MergeResponse(parametri);
            activity.RunOnUiThread(() => Screen.OnCallBackJSMerge(response));
        }

        [JavascriptInterface]
        [Export("callBackJSFibra")]
        public void CallBackJSFibra(string parametri)
        {
            var response = new FibraResponse(parametri);
            activity.RunOnUiThread(() => Screen.OnCallBackJSFibra(response));
        }

        [JavascriptInterface]
        [Export("callBackJSChat")]
        public void CallBackJSChat(string parametri)
        {
            var response = new ChatResponse(parametri);
            activity.RunOnUiThread(() => Screen.OnCallBackJSChat(response));
        }

        [JavascriptInterface]
        [Export("callBackJSEumetra")]
        public void CallBackJSEumetra(string parametri)
        {
            var response = new EumetraResponse(parametri);
            activity.RunOnUiThread(() => Screen.OnCallBackJSEumetra(response));
        }
    }
}
