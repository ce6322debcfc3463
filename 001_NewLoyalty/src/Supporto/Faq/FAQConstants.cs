/*
 * Holds the FAQ page title and three placeholder strings that FaqPresenter.ReplaceTags looks for
 * in FAQ detail descriptions and replaces with session and device values.
 */
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Supporto.Faq;
using NewLoyalty.Interface;

namespace NewLoyalty.Supporto.Faq
{
    public class FAQConstants
    {
        public const string title = "Domande frequenti";
        public const string TAG_ACCOUNT_ID = "TAG_ACCOUNT_ID";
        public const string TAG_TOKEN = "TAG_TOKEN";
        public const string TAG_DEVICE_NAME = "TAG_DEVICE_NAME";
    }
}
