/*
 * Fills an overlay view with a title, footer CTA text and a three-item list, all read from the
 * session config, and handles the two ways to close it. OnViewReady must run before TapFooter,
 * because it is where shareSetting is fetched.
 */
using System.Collections.Generic;
using NewLoyalty.Consumi2G.Model;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Managers;
namespace NewLoyalty.Consumi2G
{
    public class Overlay2GPresenter
    {

        readonly IOverlay2G iView;
        ISharedSettingsManager shareSetting;

        public Overlay2GPresenter(IOverlay2G iView)
        {
            this.iView = iView;
        }

        public void OnViewReady() {
            // The settings store is fetched here rather than in the constructor, so TapFooter
            // relies on this call having run first.
            shareSetting = ServiceBoot.Instance.GetShareSettings;
            iView.SetTitle(SessionManager.Instance.AppConfig.app.consumi2G.consumi2GOverlay.titleSection);
            iView.SetCTATitle(SessionManager.Instance.AppConfig.app.consumi2G.consumi2GOverlay.footerMessage);
            iView.SetList(GetList());
        }


        /// <summary>
        /// The items come in a fixed order (first, second, third), each built from a title and
        /// description pair in config.
        /// </summary>
        private List<ItemOverlay2G> GetList() {
            List<ItemOverlay2G> items = new List<ItemOverlay2G>();
            items.Add(new ItemOverlay2G(SessionManager.Instance.AppConfig.app.consumi2G.consumi2GOverlay.titleFirstItem, SessionManager.Instance.AppConfig.app.consumi2G.consumi2GOverlay.desciptionFirstItem));
            items.Add(new ItemOverlay2G(SessionManager.Instance.AppConfig.app.consumi2G.consumi2GOverlay.titleSecondItem, SessionManager.Instance.AppConfig.app.consumi2G.consumi2GOverlay.descriptionSecondItem));
            items.Add(new ItemOverlay2G(SessionManager.Instance.AppConfig.app.consumi2G.consumi2GOverlay.titleThirdItem, SessionManager.Instance.AppConfig.app.consumi2G.consumi2GOverlay.descriptionThirdItem));
            return items;
        }

        public void TapFooter() {
            // The key is the username followed by "closeOverlay2G"; for example, user "u1" gives
            // "u1closeOverlay2G". This keeps the flag separate for each user.
            shareSetting.Set(SessionManager.Instance.Username + "closeOverlay2G", true);
            iView.ClosePage();
        }


        /// <summary>
        /// Closes the page without recording the per-user flag.
        /// </summary>
        public void TapClose() {
            iView.ClosePage();
        }
    }
}
