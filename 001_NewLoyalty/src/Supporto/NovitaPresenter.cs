/*
 * Runs the news screen. On resume it fetches the slider push-notification list and, unless the
 * "MGM" disservice check is on, a promo list, then sends sections to the INovita view. Neither
 * fetch is awaited, and each callback redraws the fixed footer table and the highlighted list, so
 * the view can get these calls more than once and in either order. A static CTA_CLICKED_MGM flag,
 * checked on resume and after the promo loads, either opens a pending promo or shows an error
 * alert, then clears itself.
 */
using System;

using NewLoyalty.Helper;
using NewLoyalty.Enumerators;
using NewLoyalty.Proxy;
using NewLoyalty.Models;
using System.Collections.Generic;
using NewLoyalty.Novita;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.PushNotification.Services;
using System.Threading.Tasks;
using NewLoyalty.Models.REST.Responses;
using System.Linq;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers.Navigation;
using NewLoyalty.Utils;
using NewLoyalty.Rest;
using NewLoyalty.Presenter;

namespace NewLoyalty.Supporto
{
    /// <summary>
    /// Display strings for the screen. TapRow routes taps by comparing a row's desc with these same
    /// constants, so editing a text here changes both the label and the tap routing.
    /// </summary>
    public class NovitaSupporto
    {
        public const string title = "Novità";
		public const string desc = "Rimani aggiornato sulle novità commerciali";

        public const string headerNovita = "In Evidenza";

		public const string headerCentroNotifica = "Centro notifiche";
		public const string rowMsg = "Messaggi";
		
        public const string headerAltriServizi = "Altri servizi";
        public const string rowAutolettura = "Invia autolettura conto terzi";
        public const string qrcode = "Paga in uno scatto";
        /// <summary>
        /// Appended last by GetListTableFooter as a header with blank text, serving as a spacer.
        /// </summary>
        public const string space = "    "; //4 spazi
    }

    public class NovitaPresenter : BaseNavigatorPresenter
    {
		readonly INovita iview;

        /// <summary>
        /// Last list taken from the push callback. It is null until CallbackResponse receives a
        /// List&lt;PushNotificationModel&gt;, and it is passed unchanged to analytics and to the
        /// highlighted list.
        /// </summary>
        List<PushNotificationModel> notification;
        /// <summary>
        /// Chosen promo. GetPromo sets it to null as it starts, so NavigateOnCTAClicked and TapRow
        /// act on a promo only after one has loaded.
        /// </summary>
        Novita.Promo.Promo promo;
        /// <summary>
        /// Raw promo response, kept so NavigateOnCTAClicked can tell an empty promo list from a
        /// response that has not arrived.
        /// </summary>
        Novita.Promo.PromoResponse responseTmp;

        /// <summary>
        /// Computed once in the constructor. When true, OnResume skips GetPromo, so promo keeps its
        /// earlier value (null on a new presenter).
        /// </summary>
        bool IsDisservice = false;

		public NovitaPresenter(INovita iview)
		{
			this.iview = iview;

            IsDisservice = AppConfig.Functionality.DisserviceControlAndWarning("MGM", false, null);
		}

		public void OnViewReady()
        {
		}

		/// <summary>
		/// GetPromo runs synchronously up to its first await, so promo is already null when
		/// NavigateOnCTAClicked runs below. That call can therefore only take its alert branch,
		/// based on an earlier responseTmp; GetPromo repeats the check once its data arrives.
		/// </summary>
		public void OnResume()
		{
            GetListNotifiche().ContinueWith((arg) =>
            {
                
            });
            if (!IsDisservice)
            {
                GetPromo().ContinueWith((arg) => { });
            }
            NavigateOnCTAClicked();
        }

        public string GetTitle()
        {
            return NovitaSupporto.title;
        }

		public string GetDesc()
		{
			return NovitaSupporto.desc;
		}

		/// <summary>
		/// Builds the fixed rows: a header with Messaggi, a header with autolettura, an optional QR
		/// row, then the spacer. Example: with the qrcode check returning false the list has 6
		/// items, otherwise 5.
		/// </summary>
		List<ItemNovita> GetListTableFooter() 
		{
			List<ItemNovita> list = new List<ItemNovita>();

            ItemNovita itemHeaderCentroNotifiche = new ItemNovita(TypeNovita.header, NovitaSupporto.headerCentroNotifica);
            ItemNovita itemRowMsg = new ItemNovita(TypeNovita.row, NovitaSupporto.rowMsg);

			list.Add(itemHeaderCentroNotifiche);
			list.Add(itemRowMsg);

			ItemNovita itemHeaderAltriServizi = new ItemNovita(TypeNovita.header, NovitaSupporto.headerAltriServizi);
			ItemNovita itemRowAutolettura = new ItemNovita(TypeNovita.row, NovitaSupporto.rowAutolettura);
			list.Add(itemHeaderAltriServizi);
			list.Add(itemRowAutolettura);

			// The QR row is added only when the disservice check for "qrcode" returns false.
			if (!AppConfig.Functionality.DisserviceControlAndWarning("qrcode".ToLower(),false, null))
            {
                ItemNovita itemRowQrCode = new ItemNovita(TypeNovita.row, NovitaSupporto.qrcode);
                list.Add(itemRowQrCode);
            }

            ItemNovita itemEmpty = new ItemNovita(TypeNovita.header, NovitaSupporto.space);
			list.Add(itemEmpty);

            return list;
		}

		/// <summary>
		/// The awaited task is the continuation, so CheckNextNavigationFromPush runs before
		/// tracking and before the loader is hidden. Tracking gets notification, which is still
		/// null if no list callback has filled it.
		/// </summary>
		async Task GetListNotifiche()
		{
			iview.Loader(true);
            await BackgroundRequest.Instance.GetPushList(
                                   new EventHandler(CallbackResponse),
                                   new EventHandler(CallbackErrorResponse),
                                   Enumerators.ChiaviRicercaNotificheEnum.SLIDER,
                                   null
                                   ).ContinueWith((arg) =>
                                   {
                                       CheckNextNavigationFromPush();
                                   });
			ConstantAnalytics.RootNovitaTrackState(notification);
            iview.Loader(false);
		}
        #region PROMO
        /// <summary>
        /// Static, so a click recorded before this presenter exists is still seen. Any non-null
        /// value counts as pending, and NavigateOnCTAClicked resets it after acting.
        /// </summary>
        public static string CTA_CLICKED_MGM { get; set; }
        /// <summary>
        /// CTA label of the chosen promo. TapRow treats a row whose desc equals it as the promo
        /// row; it stays null until a promo is found.
        /// </summary>
        public string tap_value_mgm { get; set; }
        /// <summary>
        /// Posts a RES/MGM request and keeps the first promo whose category upper-cases to "MGM".
        /// Example: categories ["mgm", "X"] select the first item. Whatever the outcome, it returns
        /// the default response; exceptions are logged.
        /// </summary>
        async Task<BaseResponse> GetPromo()
        {
            try
            {
                promo = null;
                Novita.Promo.PromoRequest request = new Novita.Promo.PromoRequest();
                request.Content = new Novita.Promo.PromoRequest.DataContent()
                {
                    userProfile = "RES",
                    category = "MGM"
    };

                BaseResponse response = await Connector.Instance.PostRequestAsync<Novita.Promo.PromoResponse>("v2/getpromo", request, MicroservicesNames.UTILITY);
                if (response != null && response.Data != null && response.Data is Novita.Promo.PromoResponse)
                {
                    responseTmp = response.Data as Novita.Promo.PromoResponse;
                    // If responseTmp.promo is null, Where throws and the catch logs it, leaving
                    // promo null.
                    IEnumerable<Novita.Promo.Promo> promoList = responseTmp.promo.Where(tmp => tmp.category?.ToUpper() == "MGM");
                    // An empty list leaves a blank, non-null Promo with nothing shown. The alert
                    // for this case comes from NavigateOnCTAClicked reading responseTmp.
                    if (responseTmp?.promo?.Count == 0)
                    {
                        promo = new Novita.Promo.Promo();
                    }
                    if (promoList != null && promoList.Any())
                    {
                        promo = promoList.ToList().ElementAt(0);
                        tap_value_mgm = promo.CTA_label;
                        // Only link_img is normalized on the promo itself; the other null fields
                        // become "" just in the arguments passed to the view.
                        promo.link_img = promo.link_img == null ? "" : promo.link_img;
                        iview.ShowListMgm(promo.titleSection != null ? promo.titleSection : "",
                                          promo.title != null ? promo.title : "",
                                          promo.CTA_label != null ? promo.CTA_label : "",
                                          promo.link_img);
                        iview.ShowListTable(GetListTableFooter());
                        iview.ShowListNovitaEPromozioni(NovitaSupporto.headerNovita, notification);
                        NavigateOnCTAClicked();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
            return BaseResponse.DefaultResponse();
        }

        /// <summary>
        /// A pending click with a loaded promo clears the flag and opens the promo. A pending click
        /// with a loaded but empty list clears the flag and shows an alert. If responseTmp is still
        /// null, the flag stays set for a later call.
        /// </summary>
        void NavigateOnCTAClicked() {
            if (CTA_CLICKED_MGM != null && promo != null)
            {
                CTA_CLICKED_MGM = null;
                iview.OpenMgm(promo);
                return;
            }
            if (CTA_CLICKED_MGM != null)
            {
                if (responseTmp?.promo?.Count == 0)
                { 
                    CTA_CLICKED_MGM = null;
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorMGM());
                }
            }
        }
        #endregion

		/// <summary>
		/// The footer is redrawn on every call, but the highlighted list changes only when sender
		/// is a List&lt;PushNotificationModel&gt;; otherwise notification keeps its previous value.
		/// </summary>
		void CallbackResponse(object sender, EventArgs e)
		{
            iview.ShowListTable(GetListTableFooter());
			if (sender != null && sender is List<PushNotificationModel>)
			{
				notification = sender as List<PushNotificationModel>;
                iview.ShowListNovitaEPromozioni(NovitaSupporto.headerNovita, notification);
			}
		}

		/// <summary>
		/// Shows the footer and a null highlighted list, leaving notification unchanged.
		/// </summary>
		void CallbackErrorResponse(object sender, EventArgs e)
		{
            iview.ShowListTable(GetListTableFooter());
            iview.ShowListNovitaEPromozioni(NovitaSupporto.headerNovita, null);
        }

        /// <summary>
        /// Repeat taps are filtered by ClickManager, keyed on this presenter's ToString. Call CTAs
        /// open the dialer; every other CTA goes through push navigation.
        /// </summary>
        public void TapNovita(PushNotificationModel model)
        {
            if (!ClickManager.CanClick(ToString())) return;
            NotificationCTA cta = NotificationHelper.GetNotificationCTA(model);
            ConstantAnalytics.RootNovitaAction(model.titoloOfferta,model.codiceUnicaUnivoco,"");
			if (cta.cta == CTANotificationType.ACTION_CALL)
            {
                iview?.OpenCall(cta);
            }
            else
            {
				if (cta.cta == CTANotificationType.ACTION_URL)
                {
					// For URL CTAs, cta.content is rewritten in place with visitor and app-cid
					// parameters.
					string content = ServiceBoot.Instance.GetAnalyticsManager.VisitorAppend(cta.content);
                    content = ConstantAnalytics.AddAppCid(content, ConstantAnalytics.TypeAddAppCid.AppCidNovitaBanner, "null");
                    cta.content = content;
                }
                PushPresenter.Instance.NavigateToFromPushNotificationAsync(model, Home.Enums.Tabs.NOVITA);

			}

            // An unread item is marked read and the list refreshed, whatever its CTA type.
            if (model != null && !model.isRead)
            {
                PushInteractor.Instance.SegnaComeLetta(model);
                iview?.RefreshList();
            }

        }

        /// <summary>
        /// Branches are tested in order: Messaggi, then the MGM label (only when a promo is
        /// loaded), then autolettura, then QR. If the promo label equals a later text, the MGM
        /// branch wins.
        /// </summary>
        public void TapRow(ItemNovita row)
        {
            if (!ClickManager.CanClick(ToString())) return;
            
            if (row == null)
                return;

            if (row.desc == NovitaSupporto.rowMsg)
            {
                ConstantAnalytics.RootNovitaMsgTrackState();
                iview.OpenMessaggi();
            }
            else if (row.desc==tap_value_mgm && promo !=null)
            {
                ConstantAnalytics.MgmClickEvent();
                iview.OpenMgm(promo);
                return;
            }
            else if (row.desc == NovitaSupporto.rowAutolettura)
            {
                // Opens the register only when the disservice check returns false.
                if (!AppConfig.Functionality.DisserviceControlAndWarning("AUTOLETTURA".ToLower(),true,null))
                {
                    iview.OpenRegistroContoTerzi();
                }
            }
            else if (row.desc == NovitaSupporto.qrcode)
            {
                iview.GoToQRCode();
            }

        }
    }

}
