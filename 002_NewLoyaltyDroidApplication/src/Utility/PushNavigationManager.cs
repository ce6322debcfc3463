/*
 * Sends the user to a section of the home screen in response to a push notification or a deep
 * link. A single instance, created lazily through Instance, maps a notification type or a
 * NavigationModel destination to one call on HomeActivity, such as GoToTab, GoToPromoFibra or
 * GoToDettaglioFornitura. The deep link and bill methods find that activity by casting the
 * foreground activity reported by CrossCurrentActivity. IsCurrActivityHome is the static check for
 * whether that foreground activity is the home screen.
 */
using Android.App;
using Android.Content;
using NewLoyalty.Droid.Application.Home;
using NewLoyalty.Enumerators;
using NewLoyalty.Enums;
using NewLoyalty.Home.Enums;
using NewLoyalty.Managers.Navigation;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.Utils;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;

namespace NewLoyalty.Droid.Application.Utility
{
    public class PushNavigationManager
    {
        /// <summary>
        /// Created on the first read of Instance and then kept in this static field for the life of
        /// the process.
        /// </summary>
        private static PushNavigationManager _instance;

        private PushNotificationModel _currentNotification;

        /// <summary>
        /// Private so that Instance is the only way to obtain an object.
        /// </summary>
        private PushNavigationManager()
        {
        }

        public static PushNavigationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PushNavigationManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Casts the foreground activity to HomeActivity and passes null, not a Bolletta, to
        /// GoToDettaglioBolletta.
        /// </summary>
        public void GoToBolletta()
        {
            (Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as HomeActivity).GoToDettaglioBolletta(null);
        }

        public void NavigateFromDeepLink(NewLoyalty.Enums.NotificationTypeEnum notificationType)
        {
            Logger.Log("PushNavigationManager - NavigateTo - START");

            // The as cast yields null when another activity is in front, and then the method does
            // nothing beyond the start log.
            var homeActivity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as HomeActivity;
            if (homeActivity != null)
            {
                // Types not listed here, like the three no-redirect cases, leave the user on the
                // current screen; for example FIBRA_DARK and APRI_OFFERTA_FIBRA both end in
                // GoToPromoFibra.
                switch (notificationType)
                {
                    //no redirect
                    case NotificationTypeEnum.OFFERTA_PERSONALIZZATA:
                    case NotificationTypeEnum.JOKER:
                    case NotificationTypeEnum.JOKER_DARK:
                        break;
                    //redirect fibra tab
                    case NotificationTypeEnum.FIBRA:
                    case NotificationTypeEnum.FIBRA_DARK:
                        homeActivity.GoToPromoFibra();
                        break;
                    //redirect forniture tab
                    case NotificationTypeEnum.HOMEPAGE:
                        homeActivity.GoToTab(Tabs.FORNITURE);
                        break;
                    //redirect servizi tab
                    case NotificationTypeEnum.SERVIZI:
                        homeActivity.GoToTab(Tabs.FORNITURE);
                        break;
                    //redirect profilo tab
                    case NotificationTypeEnum.CASHBACK:
                        homeActivity.GoToTab(Tabs.ACCOUNT);
                        break;
                    case NotificationTypeEnum.ACCOUNT:
                        homeActivity.GoToTab(Tabs.ACCOUNT);
                        break;
                    //redirect offers tab
                    case NotificationTypeEnum.OFFERTE:
                        homeActivity.GoToTab(Tabs.NOVITA);
                        break;
                    case NotificationTypeEnum.OFFERTE_DARK:
                        homeActivity.GoToTab(Tabs.NOVITA);
                        break;

                    //customer care
                    case NotificationTypeEnum.ASSISTENZA:
                        homeActivity.GoToAssistenza();
                        // After opening assistance, the PUTEXTRA_DEEPLINK_DATASTRING setting is
                        // overwritten with an empty string through the shared settings.
                        ServiceBoot.Instance.GetShareSettings.Set("PUTEXTRA_DEEPLINK_DATASTRING", "", true);
                        break;

                        //promo fibra
                    case NotificationTypeEnum.APRI_OFFERTA_FIBRA:
                        homeActivity.GoToPromoFibra();
                        break;
                }
            }
        }

        /// <summary>
        /// The caller supplies the activity, and only nModel is checked for null. Model must match
        /// the destination: a Bolletta for DettaglioBolletta, a Tabs value for the tab
        /// destinations, or a Card for the fornitura destinations, otherwise the cast throws
        /// InvalidCastException. Args needs at least one entry for url_est and two for WebView.
        /// </summary>
        public void NavigateToSectionUsingPushNotification(HomeActivity homeActivity, NavigationModel nModel)
        {
            if (nModel != null)
            {
                switch (nModel.Destination)
                {
                    //BOLLETTE
                    case EnumNavigation.DettaglioBolletta:
                        homeActivity.GoToDettaglioBolletta((Bollette.Model.Bolletta)nModel.Model);
                        break;
                    //casi con TABS
                    case EnumNavigation.HomePage:
                    case EnumNavigation.Loyalty:
                    case EnumNavigation.Novita:
                    case EnumNavigation.Account:
                    case EnumNavigation.Supporto:
                        homeActivity.GoToTab((Tabs)nModel.Model);
                        break;
                    //CARD FORNITURE o COMPLETE DETAIL
                    case EnumNavigation.DettaglioFornitura:
                    case EnumNavigation.DettaglioAutolettura:
                    case EnumNavigation.Subscription:
                        homeActivity.GoToDettaglioFornitura((Forniture.Model.CardResponse.Card)nModel.Model);
                        break;
                    case EnumNavigation.Apri_Fibra:
                        homeActivity.GoToPromoFibra();
                        break;
                    case EnumNavigation.url_est:
                        homeActivity.GoToExternalLink(nModel.Args[0]);
                        break;
                    case EnumNavigation.WebView:
                        homeActivity.OpenWebView(nModel.Args[0], nModel.Args[1], NewLoyalty.Helper.ColorApp.MAGENTA);
                        break;
                    default:
                        // Any other destination navigates nowhere and only calls Loader(false) on
                        // the activity.
                        homeActivity.Loader(false);
                        break;
                }
            }
            else
            {
                // Reached when nModel is null, so no navigation happens.
                Logger.Log("PushNavigationManager - NavigateToSectionUsingPushNotification - ACTIVITY NULL");
            }
        }

        //methodutilizzato per verificare se siamo nella home
        public static bool IsCurrActivityHome()
        {
             // True when the foreground activity is a HomeActivity or a subclass of it, and false
             // when it is another activity or null.
             return (((Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity is HomeActivity)));
            }
    }
}
