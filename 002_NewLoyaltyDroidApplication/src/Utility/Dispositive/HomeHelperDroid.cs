/*
 * Opens SalesForceActivity for a result, passing the container as JSON in an extra. The screen
 * opens only when the caller is a BaseActivity; for any other activity the method returns without
 * doing anything.
 */
using Android.App;
using Android.Content;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Dispositive;
using NewLoyalty.Models.Dispositive;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.Utility.Dispositive
{
    public class HomeHelperDroid
    {
        public static void OpenSalesForceWebView(Activity activity, SalesForceContainer container)
        {
            Intent intent = null;
            if (activity is BaseActivity)
            {
                intent = new Intent(((BaseActivity)activity), typeof(SalesForceActivity));
            }
            if (intent == null)
            {
                return;
            }
            intent.PutExtra(SalesForceActivity.CONTAINER, JsonConvert.SerializeObject(container));
            // The result comes back to the calling activity's OnActivityResult with request code
            // 906.
            activity.StartActivityForResult(intent, 906);
            // Sets a slide transition for the screen being opened.
            activity.OverridePendingTransition(Resource.Animation.enter_rigth, Resource.Animation.enter_left);
        }
    }
}
