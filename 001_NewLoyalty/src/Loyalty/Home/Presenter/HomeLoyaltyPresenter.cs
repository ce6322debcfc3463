/*
 * Drives the loyalty home screen. When the view is ready it sets the legal note's visibility from
 * app config, then loads the home data, unless the user is already marked as not enrolled.
 * GetHPLoy awaits the interactor and branches on the member type. Ended or unknown members get the
 * not-enrollable card. Enrollable or withdrawn members without the per-user first-opening flag are
 * sent to enrollment. All others get the header and the tiles. The loaded response is kept in a
 * field so that CtaClicked can read its encrypted ids when it opens POST webview links.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Newtonsoft.Json;
using NewLoyalty.Managers.Dispositive;
using NewLoyalty.Utils;
using NewLoyalty.WebViewFE;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Loyalty.Home.Interface;
using NewLoyalty.Loyalty.Home.Model;
using NewLoyalty.Helper;
using NewLoyalty.Home.Presenter;
using NewLoyalty.Home.Enums;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Rest;

namespace NewLoyalty.Loyalty.Home.Presenter
{
    public class HomeLoyaltyPresenter : NewLoyalty.Presenter.BaseNavigatorPresenter
    {

        private IHomeLoyalty iview;
        private HomeLoyaltyInteractor interactor;
        private WebViewFE.ConfigWebView configWebview;

        /// <summary>
        /// Set only in GetHPLoy's display branch, and holds the last response shown. CtaClicked
        /// reads accountIdCrypt and userUPNCrypt from it.
        /// </summary>
        private HomeLoyaltyResponse homeLoyaltyResponse;
        /// <summary>
        /// Fetched once when the presenter is created. It holds the per-user first-opening flag
        /// that GetHPLoy reads.
        /// </summary>
        NewLoyalty.Interface.ISharedSettingsManager sharedSetting = Helper.Boot.ServiceBoot.Instance.GetShareSettings;

        public HomeLoyaltyPresenter(IHomeLoyalty iview)
        {
            this.iview = iview;
            interactor = new HomeLoyaltyInteractor();
        }

        public void OnViewReady()
        {
            try
            {
                // The note is hidden only when the configured value is the text "false", in any
                // letter case. A missing value, an empty value or any other text shows it.
                if (!string.IsNullOrEmpty(Managers.SessionManager.Instance.AppConfig.app.notaLegaleWowVisibile) &&
                   !string.IsNullOrEmpty(Managers.SessionManager.Instance.AppConfig.app.notaLegaleWowVisibile) &&
                   Managers.SessionManager.Instance.AppConfig.app.notaLegaleWowVisibile.ToLower() == "false")
                {
                    iview.SetNotaLegale(false);
                }
                else
                {
                    iview.SetNotaLegale(true);
                }

                // InitHomeLoyalty returns once the request has started, so the push navigation
                // check runs while the load is still in progress.
                InitHomeLoyalty();

                CheckNextNavigationFromPush();
            }
            catch (Exception e)
            {
                // An exception from the config read or from the view calls is logged and not
                // rethrown.
                Logger.Log(e);
            }
        }

        public void PullToRefresh()
        {
            // Resets the background state tied to the WOW tab, then reloads along the same path as
            // OnViewReady.
            BackgroundRequest.Instance.ResetServiceTabWowForPullToRefresh();
            InitHomeLoyalty();
        }

        private void InitHomeLoyalty()
        {
            // Users already flagged by the home presenter skip the network call and see the
            // not-enrollable card directly.
            if (NewLoyalty.Home.Presenter.HomePresenter.Instance.NonIscritto)
            {
                ShowUtenteNonIscrivibile();
                return;
            }
            // The task is not awaited, and the empty continuation lets the caller return at once.
            GetHPLoy().ContinueWith(arg => { });
        }

        public void ShowUtenteNonIscrivibile()
        {
            // The header title is fixed. The card texts and the CTA come from the loyalty config,
            // and each one is null when any level of that config chain is null.
            var header = new HeaderLoyalty();
            header.title = "enelpremia WOW!";
            iview.GetHeader(header);
            var utenteNonIscrivibile = new UtenteNonIscrivibileLoyalty();
            utenteNonIscrivibile.cardTitle = Managers.SessionManager.Instance.AppConfig?.app?.loyalty?.subscriptionNotAllowedTitle;
            utenteNonIscrivibile.cardDesc = Managers.SessionManager.Instance.AppConfig?.app?.loyalty?.subscriptionNotAllowedText;
            utenteNonIscrivibile.ctaValue = Managers.SessionManager.Instance.AppConfig?.app?.loyalty?.callCTA;
            utenteNonIscrivibile.ctaLabel = Managers.SessionManager.Instance.AppConfig?.app?.loyalty?.callCTALabel;
            iview.ShowUtenteNonIscrivibileView(utenteNonIscrivibile);
        }

        public async Task GetHPLoy()
        {
            // The loader is hidden before any branch runs, including the error alert branch.
            iview.Loader(true);
            HomeLoyaltyResponse loy = await interactor.CallHpLoy();
            iview.Loader(false);
            var header = new HeaderLoyalty();
			var cardList = new List<Tile>();
            if (loy != null && loy.entityList != null)
            {
                // The member code maps to a type through HomeLoyaltyUtility. For example, "C"
                // gives CESSATO and an empty code gives NON_TROVATO, and both lead to the
                // not-enrollable card.
                HomeLoyaltyUtility.UserTypeLoyalty member = HomeLoyaltyUtility.GetTipoUtente(loy.member);
                if (member == HomeLoyaltyUtility.UserTypeLoyalty.CESSATO || member == HomeLoyaltyUtility.UserTypeLoyalty.NON_TROVATO)
                {
					Helper.Boot.ServiceBoot.Instance.GetCrashLytics.Log("HomeLoyaltyPresenter - 114");
                    ShowUtenteNonIscrivibile();
                }
                else if ((member == HomeLoyaltyUtility.UserTypeLoyalty.ISCRIVIBILE || member == HomeLoyaltyUtility.UserTypeLoyalty.RECESSO)
                         && sharedSetting.GetBoolean(Managers.SessionManager.Instance.Username + "Iscrizione_Loyalty_First_Opening", false) == false)
                {
                    NewLoyalty.Home.Presenter.HomePresenter.Instance.ClickTabHome(Tabs.FORNITURE, false);
                    NewLoyalty.Home.Presenter.HomePresenter.Instance.GoToIscrizioneLoyalty();
                }
                else
                {
                    // Enrolled members, and enrollable or withdrawn members whose flag is set,
                    // reach this branch. The response is stored for later CTA clicks.
                    homeLoyaltyResponse = loy;
                    header.title = loy.entityList.title;
                    header.cta = loy.entityList.cta;
                    header.ctaLabel = loy.entityList.ctaLabel;
                    header.ctaValue = loy.entityList.ctaValue;
					cardList = loy.entityList.tiles;
                    iview.GetHeader(header);
                    iview.GetListCards(cardList);
                }
            }
            else if(!Helper.Boot.ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
				Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorHpLoyNonDisponibile(), HandleHpLoyEventOk, null, null);
            }
        }

        /// <summary>
        /// Runs on the alert's OK and moves the home screen to the FORNITURE tab.
        /// </summary>
        private void HandleHpLoyEventOk(object sender, EventArgs e)
        {
            NewLoyalty.Home.Presenter.HomePresenter.Instance.ClickTabHome(Tabs.FORNITURE, false);
        }

        public string ScopriLabel
        {
            get
            {
                return "Scopri come funziona";
            }
        }

        public string RegolamentoLabel
        {
            get
            {
                return "Concorso a premi valido dal 07/11/18 al 31/12/18 con estrazione finale dei premi entro il 31/01/19. " +
                       "L’operazione a premio relativa al concorso è valida dal 07/11/18 al 31/10/19. Regolamento completo e modalità di partecipazione " +
                       "su <b><u>www.concorso.example</u></b> e sull’App Evvanix Energia. Montepremi stimato del concorso a premi misto Euro 6.526.320,00 iva esclusa.";
            }
        }

        public void ScropriClick()
        {
			// Resolves the configured "scopriLoyalty" link and opens it with a fixed title and the
			// magenta theme.
			var url = Link.GetUrl("scopriLoyalty", true);
            iview.OnScropriClick(url, "Scopri come funziona", ColorApp.MAGENTA);
        }

       

        public void RegolamentoClick()
        {
            var url = Link.GetUrl("regolamentoLoyaltyPdf", true);
            iview.OnRegolamentoClick(url);
        }

        private bool CheckNetwork()
        {
            return Helper.Boot.ServiceBoot.Instance.GetDevice.HasInternetConnection();
        }

        /// <summary>
        /// Clicks are debounced through ClickManager, keyed by this presenter's ToString. When both
        /// arguments are given, the header's CTA wins and the tile is used only for analytics.
        /// </summary>
        public void CtaClicked(HeaderLoyalty headerLoyalty,Tile tile)
        {
            if (!ClickManager.CanClick(ToString()))
                return;

            if (headerLoyalty == null && tile == null)
                return;

            string typeAction = string.Empty;
            string value = string.Empty;
            if(headerLoyalty != null)
            {
                typeAction = headerLoyalty.cta;
                value = headerLoyalty.ctaValue;
            }
            else if(tile != null)
            {
                typeAction = tile.cta;
                value = tile.ctaValue;
            }

		
            // The network check comes after the CTA is resolved but before the background reset,
            // so an offline tap only shows the alert.
            if (!CheckNetwork())
            {
				Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorNetwork(), null, null, null);
				return;
			}

            // Runs for every CTA type once the device is online, including types that open
            // nothing.
            BackgroundRequest.Instance.ResetServiceForSolrivex();
			

            // Types are matched case-insensitively through ToUpper. An unknown type opens nothing,
            // but tile analytics still fire.
            if (typeAction != null)
            {
                // Unlike the webview case, the internal and external link cases open even an empty
                // value.
                if (typeAction.ToUpper().Equals("LINK_INT"))
                {
                    iview.OpenInternalLink(Helper.Boot.ServiceBoot.Instance.GetAnalyticsManager.VisitorAppend(value));
                }
                else if (typeAction.ToUpper().Equals("LINK_EXT"))
                {
                    iview.OpenUrlEsterno(Helper.Boot.ServiceBoot.Instance.GetAnalyticsManager.VisitorAppend(value));
                }
                else if (typeAction.ToUpper().Equals("LINK_WEBVIEW_INT") && !string.IsNullOrEmpty(value))
                {
					// Webview links are sent as POST, with parameters built from the stored
					// response's encrypted account and user ids. The same visitor-appended URL
					// goes both to the config and to the view.
					configWebview = new ConfigWebView();
					var accountId = homeLoyaltyResponse.accountIdCrypt;
					var userId = homeLoyaltyResponse.userUPNCrypt;
					Dictionary<string, string> parameters = WebViewUtility.CreateParametersDictionary(accountId, userId);

					var url = Helper.Boot.ServiceBoot.Instance.GetAnalyticsManager.VisitorAppend(value);
					configWebview.SetParameters(parameters).SetMethod(ConfigWebView.HttpMethodEnum.POST).SetUrl(url);
                    iview.OpenUrlInterno(url, typeAction, ColorApp.MAGENTA, configWebview);

                }

                if(tile != null)
                {
                    // Analytics are recorded for tile CTAs only, never for header CTAs.
                    ConstantAnalytics.PositiveEnergyActionCard(tile);
                }
            }
        }
    }
}
