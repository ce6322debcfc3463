using Android.Content;
using AndroidX.Fragment.App;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Models.Alert;
using NewLoyalty.WebViewFE;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.Supporto.Fragments
{
    /// <summary>
    /// Navigation of the support page to the web pages and screens it opens.
    /// </summary>
    public class SupportoFragmentService
    {
        public void GoToAltriCanali(FragmentActivity activity, string url, string title, string color, ConfigWebView config)
        {
            (activity as BaseActivity)?.OpenFEWebView(url, title, color, config);
        }

        public void GoToTrovaci(FragmentActivity activity, string url, string title, string color, ConfigWebView config)
        {
            (activity as BaseActivity)?.OpenFEWebView(url, title, color, config);
        }

        /// <summary>
        /// A prospect gets the plain web view, without the customer's web view configuration.
        /// </summary>
        public void GoToTrovaciProspect(FragmentActivity activity, string url, string title, string color, ConfigWebView config)
        {
            (activity as BaseActivity)?.OpenWebView(url, title, color);
        }

        public void OpenExternalLink(SupportoLoginActivity activity, string url)
        {
            activity?.OpenExternalLink(url);
        }

        /// <summary>
        /// The answer comes back to the fragment's OnActivityResult under ALERT_PAGE_REQUEST.
        /// </summary>
        public void ShowAlert(SupportoFragment fragment, FragmentActivity activity, ConfermaModel confermaModel)
        {
            if (fragment == null || activity == null)
            {
                return;
            }
            var intent = new Intent(activity, typeof(ConfermaActivity));
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(confermaModel));
            fragment.StartActivityForResult(intent, SupportoFragment.ALERT_PAGE_REQUEST);
            activity.OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.slide_out_up);
        }
    }
}
