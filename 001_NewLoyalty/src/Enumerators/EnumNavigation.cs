/*
 * Navigation targets the app can open, from bill and supply details through landing pages to web
 * views, plus None and Undefined.
 */
namespace NewLoyalty.Enumerators
{
    public enum EnumNavigation
    {
        DettaglioBolletta,
        DettaglioFornitura,
        DettaglioAutolettura,
        HomePage,
        Loyalty,
        Novita,
        Supporto,
        Account,
        None,
        BollettaWeb,
        Apri_Fibra,
        url_est,
        Faq,
        LandingBollettaWeb,
        LandingAutolettura,
        LandingMoge,
        LeadACaldo,
        Subscription,
        WebView,
        Undefined
    }
}
