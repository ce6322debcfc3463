/*
 * Runs the invite-friends promo landing screen. The constructor reads the disservice flag once and
 * records tracking. OnViewReady fills the header and adds a regulation row when a PDF link
 * resolves. TapRow either opens the regulation or builds a Salesforce web container. On that path,
 * Salesforce constants are loaded into SessionManager on first use, the channel and sub-channel
 * are read from them, and the configured container goes to the view.
 */
using System;
using NewLoyalty.Helper.Dispositive;
using NewLoyalty.Interface;
using NewLoyalty.Managers;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Novita.Promo;
using NewLoyalty.Supporto;
using NewLoyalty.Utils;
using System.Threading.Tasks;
using static NewLoyalty.Models.AppConfig;

namespace NewLoyalty.Novita
{
    public class MgmPresenter
    {
        private readonly IMgm iview;
        private MgmInteractor interactor;
        private Promo.Promo promo;

        private const string Title1 = "Hai bisogno di maggiori Informazioni?";
        private const string Button2 = "Scarica il regolamento";

        /// <summary>
        /// Read once in the constructor, so TapRow uses the disservice state from when the
        /// presenter was built.
        /// </summary>
        bool IsDisservice;

        public MgmPresenter(IMgm iview, Promo.Promo promo)
        {
            IsDisservice = Models.AppConfig.Functionality.DisserviceControlAndWarning("MGM", true);

            this.iview = iview;
            this.interactor = new MgmInteractor();
            this.promo = promo;
            Helper.ConstantAnalytics.MgmTrackState();
            // The shared NovitaPresenter.CTA_CLICKED_MGM is cleared here and again in OnResume, so
            // each construction or resume of this screen starts with it null.
            NovitaPresenter.CTA_CLICKED_MGM = null;
        }

        public void OnResume()
        {
            NovitaPresenter.CTA_CLICKED_MGM = null;
        }

        public void OnViewReady()
        {
            // The null-conditional reads pass null for every header field when the promo has no
            // landing.
            iview.SetHeader(promo.landing?.title_section, promo.landing?.title_page, promo.landing?.description, promo.landing?.CTA_label);

            // The regulation row appears only when PDFregulation is non-empty and Link.GetUrl also
            // turns it into a non-empty URL; TapRow repeats the second check before opening it.
            if (!string.IsNullOrEmpty(promo.landing?.PDFregulation))
            {
                if (!string.IsNullOrEmpty(Link.GetUrl(promo.landing?.PDFregulation, true)))
                {
                    iview.SetRow(Title1, Button2);
                }
            }
        }

        async Task ConfigDispositiva()
        {
            // The constants are fetched once per session; later calls reuse
            // SessionManager.Instance.ConstantHtmlSfdc and skip the loader.
            if (SessionManager.Instance.ConstantHtmlSfdc == null)
            {
                iview.Loader(true);
                await ConfigurationSalesForce.GetPropertyAsync();
                iview.Loader(false);
            }

            var KEY_CANALE = "MGM_CANALE";
            var KEY_SOTTOCANALE = "MGM_SOTTOCANALE";

            // Keys match case-insensitively by upper-casing both sides; a missing key leaves
            // canale or sottocanale null.
            var canale = SessionManager.Instance.ConstantHtmlSfdc.Find(x=>x.chiave.ToUpper () == KEY_CANALE.ToUpper ())?.valore;
            var sottocanale = SessionManager.Instance.ConstantHtmlSfdc.Find(x => x.chiave.ToUpper() == KEY_SOTTOCANALE.ToUpper())?.valore;

            var urlEncriptedString = SalesForceHelper.GetEncriptedCfForSalesforce();

            var settings = new SFWebViewSettings(Enumerators.Dispositive.SectionColor.MAGENTA, "PORTA I TUOI AMICI");
            var container = new SalesForceContainer(4,settings);
            container.ConfigMgm(canale, sottocanale, urlEncriptedString,"");

            TrackingModel trackingModel = new TrackingModel(TrackingModel.SectionEnum.MGM, TrackingModel.PageName.MGM, TrackingModel.CTA.SHARED, string.Empty);
            container.trackingModel = trackingModel;

            iview.OpenDispositiva(container);
        }

        public void TapRow(TypeRow row)
        {
            if (row == TypeRow.PortaAmici)
            {
                // The action is tracked before the disservice check, so taps are recorded even
                // when the flow stops there.
                Helper.ConstantAnalytics.MgmTrackAction();
                if (IsDisservice)
                {
                    return;
                }

                // Not awaited: TapRow returns at once, and the continuation only writes a log line
                // when the task ends.
                ConfigDispositiva().ContinueWith(arg => {
                    Logger.Log("Config mgm okay");
                });
            }
            else if (row == TypeRow.Download)
            {
                if (!string.IsNullOrEmpty(Link.GetUrl(promo.landing?.PDFregulation, true)))
                {
                    string regolamento = Link.GetUrl(promo.landing?.PDFregulation, true);
                    iview.OpenRegolamento(regolamento, "Porta i tuoi amici");
                }
            }
        }
    }
}
