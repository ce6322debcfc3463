/*
 * Drives the supplies screen: InitHomeForniture starts the fibre consent fetch, the banner viewer
 * load (GetVisore), the registry load (GetAnagrafica) and the card load (GetCards) without
 * awaiting them, and each load ends in CloseLoader. CloseLoader keeps the loader up until cards
 * and viewer are both done, then runs analytics and one follow-up prompt per load: the maintenance
 * overlay, the app rating alert or a questionnaire. GetCards keeps the response in the shared
 * cards field and rebuilds the session lists of contract accounts. It also starts the status and
 * amount requests whose callbacks rewrite cards and reload the view, and asks for unread pushes
 * that set dots and badges. Taps on cards, banners and sections go to view navigation methods, and
 * fibre cards in activation first get tracking data from the provisioning list.
 */
using NewLoyalty.Forniture.Interface;
using NewLoyalty.Presenter;
using System;
using System.Collections.Generic;
using NewLoyalty.Managers;
using System.Threading.Tasks;
using System.Linq;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Fibra.autocomplete.Model;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.PushNotification.Services;
using Newtonsoft.Json;
using NewLoyalty.ServiceError.Interface;
using NewLoyalty.Helper.Boot;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Interface;
using NewLoyalty.ServiziStatoConti;
using NewLoyalty.Helper;
using NewLoyalty.Utils;
using NewLoyalty.Proxy;

namespace NewLoyalty.Forniture.Presenter
{
	/// <summary>
	/// Holds per-screen load state in instance fields, while account lists, supply payment states,
	/// unread pushes and the selected commodity go to the SessionManager singleton and rating and
	/// questionnaire flags go to shared settings.
	/// </summary>
	public class ForniturePresenter : BaseNavigatorPresenter
	{
		/// <summary>
		/// Raised from CallbackPushListUnreadSubscription with the number of unread push
		/// notifications returned by the push service.
		/// </summary>
		public event Action<int> OnUpdateExternalBadgeRequired;
		/// <summary>
		/// Raised right after the external badge event, once the card dots have been updated from
		/// the same push list.
		/// </summary>
		public event Action OnUpdateInternalBadgeRequired;
		public event Action OnUpdateBadgeCard;

		public const string TITLE_ASSISTENZA = "<b>Vuoi attivare<br>una nuova fornitura?</b>";
		public const string TITLE_DESC = "Scopri le offerte per la casa o per l'ufficio";
		public const string COLOR_ASSISTENZA = "#FF0F64";
        /// <summary>
        /// Reads the fibre banner title from the app config; any exception while walking the config
        /// chain, such as a null link, returns the literal fallback instead.
        /// </summary>
        public static string TITLE_FIBRA {
            get {
                try {
                    return SessionManager.Instance.AppConfig.app.fibra.Banner.title;
                } catch (Exception e) {
                    return "<b>MELITA OFFRE LA FIBRA AI CLIENTI EVVANIX ENERGIA</b>";
                }
            }
        }

        /// <summary>
        /// Same pattern as TITLE_FIBRA for the banner description: config value first, literal text
        /// if reading it throws.
        /// </summary>
        public static string TITLE_DESC_FIBRA {
            get { 
                try {
                    return SessionManager.Instance.AppConfig.app.fibra.Banner.desc;
                } catch (Exception e) {
                    return "Wifi super veloce, attivazione super semplice";
                }
            }
        }

        /// <summary>
        /// Banner background colour from config, with black as the fallback when the config chain
        /// cannot be read.
        /// </summary>
        public static string COLOR_FIBRA {
            get { 
                try { 
                    return SessionManager.Instance.AppConfig.app.fibra.Banner.imgBackground;
                } catch (Exception e) {
                    return "#000000";
                }
            }
        }

        /// <summary>
        /// Banner image from config; when reading fails the image is an empty string.
        /// </summary>
        public static string IMG_FIBRA {
            get {
                try {
                    return SessionManager.Instance.AppConfig.app.fibra.Banner.img;
                } catch(Exception e){
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Values of Provisioning.tipoProvisioning matched in PopulateFibraCardTracking: "L"
        /// entries fill codiceStato and descrizione, "T" entries fill codiceStatoFibra and
        /// descrizioneFibra.
        /// </summary>
        public const string ProvisioningLogico = "L";
        public const string ProvisioningTecnico = "T";

		private FornitureInteractor interactor;

		/// <summary>
		/// Both services are taken from ServiceBoot once, when the presenter is created.
		/// </summary>
		private readonly IErrorManager errorManager = ServiceBoot.Instance.GetErrorManager;
		private readonly ISharedSettingsManager sharedSetting = ServiceBoot.Instance.GetShareSettings;

		private IFornitureView iview;
		/// <summary>
		/// The card last opened through OpenDetailFornitura.
		/// </summary>
		private Model.CardResponse.Card cardSelection;
		/// <summary>
		/// Response of the last GetCards that returned data; a null or failed load leaves the
		/// previous value in place. Status, amounts, analytics, push dots and the BOLLETTAWEB
		/// banner all read it.
		/// </summary>
		private Model.CardResponse cards;
		/// <summary>
		/// Fibre provisioning entries; fetched in GetCards only while still null, so once loaded it
		/// is kept across reloads.
		/// </summary>
		private List<Provisioning> provisioningList;
		private NewLoyalty.WebViewFE.ConfigWebView configWebview;
		/// <summary>
		/// Viewer response; its banners feed the view, analytics and CTAClick, and its encrypted
		/// account fields feed internal web views.
		/// </summary>
		private Home.Model.GetVisoreResponse resultVisore;

		/// <summary>
		/// Completion flags for one load cycle; InitHomeForniture clears all three and CloseLoader
		/// reads them to decide on the loader and follow-ups.
		/// </summary>
		private bool isCompleteVisore = false;
		private bool isCompleteCard = false;
		private bool isFollowUpDone = false;

	    /// <summary>
	    /// Set when some card is a fibre supply in activation; nothing shown resets it, so once
	    /// true it stays true for this presenter.
	    /// </summary>
	    private bool isCallTrackFibra = false;

		public static bool isAssistenzaEnable {get;set;}
		public static bool isOrderEnable {get;set;}

        /// <summary>
        /// Evaluated once at construction; when true, fibre tracking is not fetched and fibre cards
        /// in activation cannot be opened.
        /// </summary>
        private bool isDisserviceFibraActive = Models.AppConfig.Functionality.DisserviceControlAndWarning("trackingFibra");

        /// <summary>
        /// Index of the banner shown in the viewer; FooterLabelClick advances it with wrap-around
        /// and InitHomeForniture resets it to 0.
        /// </summary>
        private int CurrentBannerVisore=0;

		private InteractorServiziStatoConti interactorServiziStatoConti;
		private Fibra.InteractorFibra interactorFibra;

		/// <summary>
		/// Unblocks taps on the home tabs and takes the shared fibre interactor instance rather
		/// than creating one.
		/// </summary>
		public ForniturePresenter(IFornitureView iview)
		{
			this.interactor = new FornitureInteractor();
			this.iview = iview;
			Home.Presenter.HomePresenter.Instance.SetBlockTapHome(false);
			interactorServiziStatoConti = new InteractorServiziStatoConti();
			interactorFibra = Fibra.InteractorFibra.Instance;
		}

		/// <summary>
		/// Prepares the view before data arrives: clears the alias flag, hides the fibre banner,
		/// fills the eumetra card only when its disservice entry is not closed, then handles a
		/// pending push navigation.
		/// </summary>
		public void OnViewReady()
		{
			// Pulizia variabile di sharedsetting per visualizzazione banner alias
			ClearAliasFromShared();

            iview.HiddenBannerFibra(true);

            if (!CheckEumetraCardHidden())
                SetEumetraCardParameter();

            CheckNextNavigationFromPush();
		}
        /// <summary>
        /// With REFRESH_ALIAS empty, the next InitHomeForniture skips ResetForAlias until another
        /// part of the app sets the key again.
        /// </summary>
        private void ClearAliasFromShared(){
			sharedSetting.Set("REFRESH_ALIAS", string.Empty);
		}

		/// <summary>
		/// Puts cards into a placeholder state: status text copied from the card's own stato and
		/// the default graph bills, so the view has content before the status and amount calls
		/// answer.
		/// </summary>
		private void Default(Model.CardResponse response)
		{
			if (response != null && response.Cards != null)
			{
				foreach (Model.CardResponse.Card c in response.Cards)
				{
					c.descStatoFornituraFromStatoConti = c.stato;
					c.listaBolletta = Bollette.Helper.BolletteHelper.BollettePerIlGraficoDefault();
					c.isGraphDefault = true;
				}
			}
		}

		/// <summary>
		/// Defaults are applied before the request so that, if the status call fails, cards keep
		/// the placeholder values; CompleteStatoFornitura overwrites them on success.
		/// </summary>
		private void BackgroundStatoForniture()
		{
			try
			{
				Default(cards);
				interactorServiziStatoConti.StatoForniture(CompleteStatoFornitura, ErrorStatoFornitura);
			}
			catch (Exception ex)
			{
				Logger.Log(ex);
			}
		}

		/// <summary>
		/// Failure only logs; cards keep the values set by Default.
		/// </summary>
		private void ErrorStatoFornitura(object sender, EventArgs e)
		{
			Logger.Log("Errore stato fornitura");
		}

		/// <summary>
		/// Starts one amounts request per card that is not OreFree and whose state is ATTIVA,
		/// SOSPESA or RIDOTTA; each callback updates only the card captured in c and reloads the
		/// view, so replies can arrive in any order.
		/// </summary>
		private void GraficoImporti()
		{
			try
			{
				if (cards != null && cards.Cards != null)
				{
					foreach (Model.CardResponse.Card c in cards.Cards)
					{
						if (c.isOreFree == false)
						{
							if (c.GetStatoFornitura == Model.CardResponse.StatoFornituraTipo.ATTIVA || c.GetStatoFornitura == Model.CardResponse.StatoFornituraTipo.SOSPESA 
								|| c.GetStatoFornitura == Model.CardResponse.StatoFornituraTipo.RIDOTTA)
							{
								interactorServiziStatoConti.GraficoImporti(c.codiceFornitura, (object responseImporti, EventArgs eImpo) =>
								{
									// Replies of any other type are ignored and trigger no reload.
									if (responseImporti is Graph.GraphResponse)
									{
										// With at least one invoice, the invoices are turned into
										// graph bills for the response commodity; an empty list
										// falls back to the default graph.
										if (((Graph.GraphResponse)responseImporti) != null && ((Graph.GraphResponse)responseImporti).fatture.Count > 0)
										{
											c.listaBolletta =ServiziStatoConti.Rest.HelperFattura.ConvertiFattureInBollette(((Graph.GraphResponse)responseImporti).fatture, ((Graph.GraphResponse)responseImporti).commodity);
											c.isGraphDefault = false;
										}
										else
										{
											c.listaBolletta = Bollette.Helper.BolletteHelper.BollettePerIlGraficoDefault();
											c.isGraphDefault = true;
										}
										iview.ReloadCards();
									}

								}, (object error, EventArgs eError) => 
	                            {
									// A failed request also falls back to the default graph, so
									// the card never keeps stale bills from an earlier load.
									c.listaBolletta = Bollette.Helper.BolletteHelper.BollettePerIlGraficoDefault();
									c.isGraphDefault = true;
									iview.ReloadCards();

									                            });

							}

						}


					}
				}
			}
			catch (Exception e)
			{
				Logger.Log(e);
			}
		}

		/// <summary>
		/// Rebuilds SessionManager.listaStatiForniture from scratch on each reply, mapping contract
		/// account to paid. The status text comes from the helper, or the card's stato when the
		/// helper gives an empty result.
		/// </summary>
		private void CompleteStatoFornitura(object sender, EventArgs e)
		{
			if (sender != null && sender is ServiziStatoConti.ResponseStatoFornitura && cards != null)
			{
				var responseStatoPagamento = sender as ResponseStatoFornitura;

				if (cards != null && cards.Cards != null && responseStatoPagamento.statoFornitura != null)
				{
					NewLoyalty.Managers.SessionManager.Instance.listaStatiForniture = new Dictionary<string, bool>();

					foreach (Model.CardResponse.Card Card in cards.Cards)
					{
						var stato = ServiziStatoConti.HelperStatoFornitura.GetStatoPagamentoFornitura(Card, responseStatoPagamento.statoFornitura);

						Card.descStatoFornituraFromStatoConti = string.IsNullOrEmpty(stato) ? Card.stato : stato;

						if (!String.IsNullOrEmpty(Card.contoContrattuale))
						{
							try
							{
								if (NewLoyalty.Managers.SessionManager.Instance.listaStatiForniture.ContainsKey(Card.contoContrattuale))
								{
									// Paid means the lower-cased text does not contain "da
									// pagare"; for example "Da Pagare" gives false. When two cards
									// share an account, the later card's value wins.
									NewLoyalty.Managers.SessionManager.Instance.listaStatiForniture[Card.contoContrattuale] = !Card.descStatoFornituraFromStatoConti.ToLower().Contains("da pagare");
								}
								else
								{
                                    NewLoyalty.Managers.SessionManager.Instance.listaStatiForniture.Add(Card.contoContrattuale, !Card.descStatoFornituraFromStatoConti.ToLower().Contains("da pagare"));
								}
							}
							catch (Exception ex)
							{
								Logger.Log(ex);
							}
						}

						// The view is reloaded once per card inside the loop.
						iview.ReloadCards();
					}
				}
			}
		}

		/// <summary>
		/// Finds a card by contract account given as a string sender, comparing upper-cased values;
		/// returns the first match or null when the sender is not a string, cards is null or
		/// nothing matches.
		/// </summary>
		private Model.CardResponse.Card GetCard(object sender, EventArgs e)
		{
			if (sender != null && sender is String && cards != null)
			{
				var contoContrattuale = sender as String;
				var list = cards.Cards.Where(Card => Card.contoContrattuale != null && Card.contoContrattuale.ToUpper() == contoContrattuale.ToUpper()).ToList();

				if (list != null && list.Count > 0)
				{
					return list.ElementAt(0);
				}
			}

			return null;
		}


		/// <summary>
		/// Replaces message with a fixed informational card: one colour constant used for both
		/// background and image, no CTA and ctaValue "none".
		/// </summary>
		private void TestCard()
		{
			message = new Forniture.Model.CardInformativa();
			message.backgroundColor = ColorApp.BLUE_BACKGROUND_GRAFICO_SELECT;
			message.body = "PHAgc3R5bGUgPSAnY29sb3I6d2hpdGUnPiBUaSBpbmZvcm1pYW1vIGNoZSBub24gw6ggcG9zc2liaWxlIGVmZmV0dHVhcmUgaWwgY2FtYmlvIHBpYW5vIDwvcD4=";
			message.bgImgUrl = ColorApp.BLUE_BACKGROUND_GRAFICO_SELECT;
			message.cta = null;
			message.ctaValue = "none";
		}

        /// <summary>
        /// Informational card shown above the list; filled by SetMessage and read by Tap for
        /// CardInformativa.
        /// </summary>
        private Model.CardInformativa message;

        /// <summary>
        /// Chooses the iOS or Android disservice entry from the device OS, tells the view to hide
        /// the card when that entry is closed and returns the same flag.
        /// </summary>
        private bool CheckEumetraCardHidden(){
			Models.AppConfig.Functionality functionality = ServiceBoot.Instance.GetDevice.OS == Helper.Constants.iOS ?
														   Models.AppConfig.Functionality.DisserviceRecoveryObj("eumetraiOS") : Models.AppConfig.Functionality.DisserviceRecoveryObj("eumetraAndroid");
			iview.HiddenCardEumetra(functionality.isClosed);

			return functionality.isClosed;
		}

		private void SetEumetraCardParameter(){
			iview.SetCardEumetraTitle(SessionManager.Instance.AppConfig.app.eumetra.cardTitle);
			iview.SetCardEumetraDescription(SessionManager.Instance.AppConfig.app.eumetra.cardDescription);
			iview.SetCardEumetraImageUrl(SessionManager.Instance.AppConfig.app.eumetra.urlCardImage);
		}

        /// <summary>
        /// Copies cards.message and normalises it in place so Tap can call Equals on its fields.
        /// Null strings become empty and the body is decoded when it looks like Base64. Any
        /// exception logs and clears message.
        /// </summary>
        private void SetMessage(){
			try
			{
				message = cards.message;
				if (message != null)
				{
					// A missing colour, or one without '#' such as "FF0000", is replaced by the
					// default banner colour.
					message.backgroundColor = message.backgroundColor ?? ColorApp.COLOR_BANNER_EVVANIX_X;
                    if(!message.backgroundColor.Contains("#")){
                        message.backgroundColor = ColorApp.COLOR_BANNER_EVVANIX_X;
                    }
					message.body = message.body ?? string.Empty;
					message.body = StringExt.IsStringBase64(message.body) ? SessionManager.Instance.Base64Decode(message.body) : message.body;
					message.ctaValue = message.ctaValue ?? string.Empty;
					message.bgImgUrl = message.bgImgUrl ?? string.Empty;
					message.cta = message.cta ?? string.Empty;
				}
                else{
					message = null;               
                }
			}
			catch (Exception ex)
			{
				Logger.Log(ex);
				message = null;
			}
		}

        /// <summary>
        /// isCompleteCard is set before the response is processed, and again in the catch, so
        /// CloseLoader counts the card load as finished even when it fails or returns null.
        /// </summary>
        private async Task GetCards()
        {
            try
            {
                var cardsService = await this.interactor.GetCards();


                isCompleteCard = true;
                if (cardsService != null)
                {
                    this.cards = cardsService;
                  
                    // Both session collections are recreated on each load, so accounts from an
                    // earlier load do not pile up.
                    SessionManager.Instance.ListaContiContrattuali = new List<string>();
                    //Evo 19-08-2019 -> B2B
                    SessionManager.Instance.listaContiPerBusinessPartner = new Dictionary<string, List<string>>();

                    var listaDataCoppia = new List<DataCoppia>();
                    // Local alias to the same dictionary stored in the session; adding to it
                    // updates the session.
                    Dictionary<string, List<string>>
                    listaContiPerBusinessPartner = SessionManager.Instance.listaContiPerBusinessPartner;
                    string businessPartner = String.Empty;

                    // The message is normalised before the view receives it at the end of this
                    // branch.
                    SetMessage();

                    foreach (var Card in cardsService.Cards)
                    {
                        // B2B
                        businessPartner = Card.businessPartner;

                        // For a known partner, TryGetValue swaps in the stored list, so the Add
                        // below appends to it; a new partner gets this fresh list. Example: two
                        // cards with partner "100" and accounts A and B end as {"100": [A, B]}.
                        // With an empty partner the list stays local and is dropped.
                        List<string> listaConti = new List<string>();
                        if (!String.IsNullOrEmpty(businessPartner) && listaContiPerBusinessPartner.ContainsKey(businessPartner))
                        {
                            listaContiPerBusinessPartner.TryGetValue(businessPartner, out listaConti);
                        }
                        else if (!String.IsNullOrEmpty(businessPartner)){
                            listaContiPerBusinessPartner.Add(businessPartner, listaConti);
                        }
                        if (!String.IsNullOrEmpty(Card.contoContrattuale))
                        {
                            SessionManager.Instance.ListaContiContrattuali.Add(Card.contoContrattuale);
                            //B2B
                            listaConti = listaConti == null ? new List<string>() : listaConti;
                            listaConti.Add(Card.contoContrattuale);
                        }

                        // One fibre card in activation is enough to request tracking later in this
                        // method.
                        if(!isDisserviceFibraActive && !isCallTrackFibra
                            && Card.IsFibra && Card.GetStatoFornitura == Model.CardResponse.StatoFornituraTipo.IN_ATTIVAZIONE)
                            isCallTrackFibra = true;
                    }

                    // Status and amount requests complete through callbacks, so the code below
                    // does not wait for them.
                    BackgroundStatoForniture();

                    // Tracking is fetched only once per presenter, and only when the fibre
                    // disservice is off.
                    if(!isDisserviceFibraActive && isCallTrackFibra && provisioningList == null)
                        provisioningList = await interactorFibra.FibraTracking();

                    
                    // The view gets the list and message first; the amounts requests and the push
                    // list then update cards already on screen.
                    this.iview.GetListCards(cardsService.Cards);
                    this.iview.SetCardInformativa(message);
                    GraficoImporti();

					CallGetPushList();
                }
                else
                {
                    // A null response shows an empty list but keeps the previous cards field.
                    this.iview.GetListCards(null);
                    this.iview.SetCardInformativa(message);
                }

            }
            catch (Exception e)
            {
				Logger.Log("****** Exception ********");
                Logger.Log(e.Message);
                this.iview?.GetListCards(null);
                this.iview?.SetCardInformativa(message);
                isCompleteCard = true;
            }

            CloseLoader();
        }

        /// <summary>
        /// The registry result is not used here; it sets no flag, so its CloseLoader call only
        /// re-checks the card and viewer flags.
        /// </summary>
        private async Task GetAnagrafica()
        {
            await this.interactor.GetAnagrafica();
            CloseLoader();
        }

        /// <summary>
        /// Passes the banners only when there is at least one, otherwise null so the view can clear
        /// the viewer.
        /// </summary>
        private void ReloadVisore()
            {
            if (resultVisore != null && resultVisore.entityList != null && resultVisore.entityList.banners != null && resultVisore.entityList.banners.Count>0 )
            {
                
                iview.ReloadVisore(resultVisore.entityList.banners);
            }
            else
                iview.ReloadVisore(null);
        }

        /// <summary>
        /// The flag is set before CloseLoader so that, if cards are already done, the loader closes
        /// and follow-ups run on this call.
        /// </summary>
        private async Task GetVisore()
        {
            this.resultVisore = await Rest.BackgroundRequest.Instance.BackgroundGetVisore(TypeRequest.ManualShowAlert);
            isCompleteVisore = true;
            CloseLoader();
            ReloadVisore();
        }

		/// <summary>
		/// Clears the cached data first; the tab services are reset and the screen reloaded only in
		/// the callback, once the cache is gone.
		/// </summary>
		public void PullToRefresh()
		{
			interactorServiziStatoConti.EliminaCacheForRateizzaEPullToRefresch((object sender, EventArgs e) =>
			{
				Rest.BackgroundRequest.Instance.ResetServiceTabFornitureForPullToRefresh();
				InitHomeForniture();
			});
		}

        /// <summary>
        /// Starts a load cycle: flags, follow-up marker and banner index are reset and the loader
        /// shown before the four loads start. The loads run concurrently and are not awaited; each
        /// reports its end through CloseLoader.
        /// </summary>
        public void InitHomeForniture()
        {
			// Pulizia variabile di sharedsetting per visualizzazione banner alias
            if (!String.IsNullOrEmpty(this.sharedSetting.GetString("REFRESH_ALIAS", true))){
				// A non-empty REFRESH_ALIAS makes the background cache reset its alias data before
				// reloading.
				Rest.BackgroundRequest.Instance.ResetForAlias();
			}
            
            isCompleteCard = false;
            isCompleteVisore = false;
            isFollowUpDone = false;
            CurrentBannerVisore=0;
            this.iview.Loader(true);

			Fibra.InteractorFibra.Instance.GetConsensiFibra(iview).ContinueWith(arg =>
            {
            });

            this.GetVisore().ContinueWith(arg =>
            {
            });
            this.GetAnagrafica().ContinueWith(arg =>
              {
              });

            this.GetCards().ContinueWith(arg =>
              {
              });
        }

		private void CallRegistrationPush()
		{
			// Registers the stored push token with the push service.
			PushInteractor.Instance.RegPushNotification(SessionManager.Instance.PushRegistrationToken);
		}

        /// <summary>
        /// Sends home page analytics with the current banner subtitle and a layout from the card
        /// mix. GAS, in any case, counts as gas and anything else as energy; a null commodity is
        /// written back as a space. One card gives "single", two energy "dual ele", two gas "dual
        /// gas", one of each "dual", and any other non-empty mix, such as two energy and one gas,
        /// "multi".
        /// </summary>
        private void Analytics()
        {
            try
            {
                Home.Model.GetVisoreResponse banner = Rest.BackgroundRequest.Instance.GetVisore();
                string nameContentBanner = string.Empty;
                string layout = string.Empty;

                if (banner == null || (banner.entityList == null 
                                       && banner.entityList.banners.Count > 0))
                    return;

                nameContentBanner = banner?.entityList.banners[CurrentBannerVisore].sottotitolo;

                int countContiAttivi = 0;
                int countEnergia = 0;
                int countGas = 0;
				for (int i = 0; cards != null && cards.Cards != null && i < cards.Cards.Count; i++)
                {
                    if (cards.Cards.Count > i)
                    {
                        Model.CardResponse.Card Card = cards.Cards[i];
                        Card.commodity = Card.commodity == null ? " " : Card.commodity;

                        countContiAttivi++;
                        if (Card.commodity.ToUpper().Equals("Gas".ToUpper()))
                        {
                            countGas++;
                        }
                        else
                        {
                            countEnergia++;
                        }
                    }
                }
                
                if(countContiAttivi== 1)
                {
                    layout = "single";
                }else if (countEnergia == 2 && countGas==0)
                {
                    layout = "dual ele";
                }
                else if (countEnergia == 0 && countGas == 2)
                {
                    layout = "dual gas";
                }
                else if (countEnergia == 1 && countGas == 1)
                {
                    layout = "dual";
                } else if (countContiAttivi>=1)layout = "multi";
                Helper.ConstantAnalytics.HomePage(cards?.Cards,layout , nameContentBanner.ToLower());
            }
            catch(Exception e)
            {
                Logger.Log(e.Message);
            }
        }

        private void CloseLoader()
        {
			// Order of follow-ups: the maintenance overlay first, the rating alert only if no
			// overlay was shown, and a questionnaire only if neither was shown.
			try
			{
				// The loader stays visible until both the card list and the banner viewer have
				// finished; GetCards, GetVisore and GetAnagrafica each call this method, and the
				// follow-up prompts run once per load, at the first call that finds both finished.
				bool loader = !(isCompleteCard && isCompleteVisore);
				Logger.Log("isCompleteCard ?? " + isCompleteCard);
				Logger.Log("isCompleteVisore ?? " + isCompleteVisore);
				this.iview.Loader(loader);

				if (!loader && !isFollowUpDone)
				{
					isFollowUpDone = true;
					Analytics();
                    if (ViewerDisservice()){
                    }
                    else if (ViewerValutaApp())
					{
					}
					else { ViewerQuestions(); }
				}
			}
			catch (Exception e)
			{
				Logger.Log(e);
			}
        }

        public string GetTitleSection()
        {
            return "Forniture";
        }

        public void ItemSelectionSubscriptionPush(Model.CardResponse.Card cardSelection, string data)
        {
        }

        /// <summary>
        /// ClickManager.CanClick, keyed by this presenter's string, drops repeated taps. Fibre
        /// cards in activation are filled from tracking when the provisioning list exists, or with
        /// default codes otherwise; with the fibre disservice active such cards do nothing. All
        /// other cards open directly.
        /// </summary>
        public void ItemSelection(Model.CardResponse.Card cardSelection)
        {
            if (!ClickManager.CanClick(this.ToString())) return;

            if (!isDisserviceFibraActive && cardSelection.IsFibra
                && cardSelection.GetStatoFornitura == Model.CardResponse.StatoFornituraTipo.IN_ATTIVAZIONE
                && provisioningList != null) cardSelection = PopulateFibraCardTracking(cardSelection);
            else if (!isDisserviceFibraActive && cardSelection.IsFibra
                && cardSelection.GetStatoFornitura == Model.CardResponse.StatoFornituraTipo.IN_ATTIVAZIONE
                && provisioningList == null) cardSelection = PopulateFibraCardTrackingDefault(cardSelection);
            else if (isDisserviceFibraActive && cardSelection.IsFibra
                     && cardSelection.GetStatoFornitura == Model.CardResponse.StatoFornituraTipo.IN_ATTIVAZIONE)
                return;

            OpenDetailFornitura(cardSelection);
            
        }

        /// <summary>
        /// Same routing as ItemSelection for cards opened from a push, without the repeated-tap
        /// guard.
        /// </summary>
        public void ItemSelectionPush(Model.CardResponse.Card cardSelection)
        {
            if (!isDisserviceFibraActive && cardSelection.IsFibra
                && cardSelection.GetStatoFornitura == Model.CardResponse.StatoFornituraTipo.IN_ATTIVAZIONE
                && provisioningList != null) cardSelection = PopulateFibraCardTracking(cardSelection);
            else if (!isDisserviceFibraActive && cardSelection.IsFibra
                && cardSelection.GetStatoFornitura == Model.CardResponse.StatoFornituraTipo.IN_ATTIVAZIONE
                && provisioningList == null) cardSelection = PopulateFibraCardTrackingDefault(cardSelection);
            else if (isDisserviceFibraActive && cardSelection.IsFibra
                     && cardSelection.GetStatoFornitura == Model.CardResponse.StatoFornituraTipo.IN_ATTIVAZIONE)
                return;
            
            OpenDetailFornitura(cardSelection);
        }

        /// <summary>
        /// Clears descrizione, then checks every provisioning entry whose numeroUtente equals the
        /// card's codiceFornitura. Each match sets famiglia_tipologia to "3" and copies its state
        /// into the logical or technical fields, so a later entry of the same type overwrites an
        /// earlier one. With no match the default codes are used. The card passed in is modified
        /// and returned.
        /// </summary>
        private Model.CardResponse.Card PopulateFibraCardTracking(Model.CardResponse.Card selectedCard)
        {
            bool isFoundPodPdr = false;
		
            selectedCard.descrizione = string.Empty;
		
            foreach (Provisioning provisioning in provisioningList)
            {
                if (provisioning.numeroUtente.Equals(selectedCard.codiceFornitura))
                {
                    isFoundPodPdr = true;
                    selectedCard.famiglia_tipologia = "3";
                    switch (provisioning.tipoProvisioning)
                    {
                        case ProvisioningLogico:
                            selectedCard.codiceStato = provisioning.stato;
                            selectedCard.descrizione = provisioning.descrizioneStato;
                            break;
                        case ProvisioningTecnico:
                            selectedCard.codiceStatoFibra = provisioning.stato;
                            selectedCard.descrizioneFibra = provisioning.descrizioneStato;
                            break;
                    }
                }
            }

            if (!isFoundPodPdr)
            {
                return PopulateFibraCardTrackingDefault(selectedCard);
            }

            return selectedCard;
        }

        /// <summary>
        /// Default tracking state: family "3" and "00" for both the logical and technical state
        /// codes, without touching descrizione.
        /// </summary>
        private Model.CardResponse.Card PopulateFibraCardTrackingDefault(Model.CardResponse.Card selectedCard)
        {
            selectedCard.famiglia_tipologia = "3";
            selectedCard.codiceStato = "00";
            selectedCard.codiceStatoFibra = "00";
            return selectedCard;
        }

        /// <summary>
        /// Keeps the selection, clears the alias flag, navigates, and records the card's commodity
        /// in the session.
        /// </summary>
        private void OpenDetailFornitura(Model.CardResponse.Card card)
        {
            this.cardSelection = card;

			// Pulizia variabile di sharedsetting per visualizzazione banner alias
			ClearAliasFromShared();

			iview.GoToAttivazione(cardSelection);
            NewLoyalty.Managers.SessionManager.Instance.CommoditySelected = card.commodity;
        }

        /// <summary>
        /// Routes a section tap to the matching view navigation; Assistenza also sends the lead
        /// analytics event and Fibra marks the section as "forniture" first.
        /// </summary>
        public void Tap(Type type)
        {
            Logger.Log("Tap " + type.ToString());
            if (type == Type.Assistenza)
            {
                Helper.ConstantAnalytics.LeadACaldo(Helper.ConstantAnalytics.Type.LeadACaldo_Apertura);
                iview.GoToAssistenza();
            }
            else if (type == Type.Order)
            {
                iview.GoToOrderCard();
            }else if(type == Type.Fibra)
            {
                Helper.ConstantAnalytics.SEZIONE_FIBRA = "forniture";
                iview.GoToFibra();
            } else if (type == Type.CardInformativa)
            {
                // The informational card acts only for the three link CTA types and a non-empty
                // value; other types do nothing.
                if (message != null && (message.cta.Equals("LINK_INT") || message.cta.Equals("LINK_EXT") || message.cta.Equals("LINK_WEBVIEW_INT")) && !string.IsNullOrEmpty(message.ctaValue))
                {


                    if (message.cta.Equals("LINK_WEBVIEW_INT")){
                        iview.GoToInternalLink(message.ctaValue, string.Empty);
                        return;
                    }
	                
	                // Other link types reuse the banner handler through a temporary banner; any
	                // result other than success, including a blocked repeated tap, falls back to
	                // GoToNavigateCardInfo.
	                var b = new Home.Model.GetVisoreResponse.Banner();
	                b.ctaValue = message.ctaValue;
	                b.cta = message.cta;
	
	                if(CTAClick(b) != OperationBanner.success)
	                   iview.GoToNavigateCardInfo(message.ctaValue);
                }
            } else if(type == Type.Eumetra){
                // Builds a POST web view whose parameters come from the web view utility and whose
                // URL comes from the link config key "eumetraUrl".
                WebViewFE.ConfigWebView configWebview = new WebViewFE.ConfigWebView();
                configWebview.typeWebView = WebViewFE.TypeWebView.EUMETRA;
                Dictionary<string, string> parameters = WebViewFE.WebViewUtility.CreateEumetraParametersDictionary();
                string url = Models.AppConfig.Link.GetUrl("eumetraUrl");

                configWebview.SetParameters(parameters).SetMethod(WebViewFE.ConfigWebView.HttpMethodEnum.POST).SetUrl(url);
                                
                iview.GoToEumetra(configWebview);
            }
        }

        /// <summary>
        /// Runs only with more than one banner. It reports the skipped banner, advances the index
        /// with wrap-around (with 3 banners, index 2 becomes 0), reloads the viewer and sends
        /// analytics for the new banner.
        /// </summary>
        public void FooterLabelClick()
        {
            try
            {
                if (resultVisore != null && resultVisore.entityList != null&& resultVisore.entityList.banners != null && resultVisore.entityList.banners.Count>1 )
                {
                    // gestione analytics 
                    Helper.ConstantAnalytics.HomePageSkipBanner(resultVisore.entityList.banners[CurrentBannerVisore].sottotitolo);
                    CurrentBannerVisore = (CurrentBannerVisore+1) % resultVisore.entityList.banners.Count;
                    iview.ReloadVisore(resultVisore.entityList.banners);
                    //gestione analytics 
                    Analytics();
                }
                    
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        private bool CheckNetwork()
        {
            return Helper.Boot.ServiceBoot.Instance.GetDevice.HasInternetConnection();
        }
        /// <summary>
        /// Returns none for a blocked repeated tap, a missing CTA or an unhandled value, network
        /// when offline, error on exception, and success otherwise. The Solrivex reset runs before
        /// the network check, so it happens even when offline.
        /// </summary>
        public OperationBanner CTAClick(Home.Model.GetVisoreResponse.Banner banner)
        {
            try
            {
                if (!ClickManager.CanClick(ToString()))
                    return OperationBanner.none;

                if (banner == null || string.IsNullOrEmpty(banner?.cta))
                    return OperationBanner.none;
	            
                Rest.BackgroundRequest.Instance.ResetServiceForSolrivex();

                if (!CheckNetwork())
                {
                    Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorNetwork());
                    return OperationBanner.network;
                }

                // The CTA type is compared upper-cased and the internal path lower-cased against
                // onboarding, member-get-member landing, the BOLLETTAWEB banner type and the fibre
                // offers path, in that order.
                if (banner.cta.ToUpper().Equals("LINK_INT"))
                {

                    var isFibraCheck = banner.ctaValue.ToLower().Equals("/forniture/offertefibra/".ToLower());
                    if (banner.ctaValue.ToLower().Equals("/loyalty/onboarding"))
                    {
                        iview.OpenIscrizioneLoyalty();
                    }
                    else if (banner.ctaValue.ToLower().Equals("/mgm/landing"))
                    {
                        // A support callback is passed to the disservice check; only when the
                        // check returns false is the current banner subtitle logged and the home
                        // switched to the NOVITA tab with the CTA marker set.
                        if(!Models.AppConfig.Functionality.DisserviceControlAndWarning("MGM", true, (sender, e) => { iview.GoToSupport(); }))
						{
							var c = resultVisore.entityList?.banners[CurrentBannerVisore]?.sottotitolo?.ToLower();
							c = c == null ? "" : c;
							NewLoyalty.Helper.ConstantAnalytics.MgmClickBanner(c);
							Supporto.NovitaPresenter.CTA_CLICKED_MGM = "/mgm/landing";
							Home.Presenter.HomePresenter.Instance.ClickTabHome(Home.Enums.Tabs.NOVITA, false);
						}
                    }
                    else if (banner.TipoBanner == Home.Model.GetVisoreResponse.Banner.BannerType.BOLLETTAWEB)
                    {
                        // For BOLLETTAWEB banners the CTA value is a supply code; the static
                        // marker is set before the first card with that codiceFornitura is opened.
                        string codiceFornitura = banner.ctaValue;
                        if (!string.IsNullOrEmpty(codiceFornitura))
                        {
                            FornitureDetail.Presenter.FornitureDetailPresenter
                                              .CTA_CLICKED = "BOLLETTAWEB";
                            Forniture.Model.CardResponse.Card card = cards.Cards?.Where(
                                arg => arg.codiceFornitura == codiceFornitura).FirstOrDefault();
                            OpenDetailFornitura(card);
                        }
                        else
                            return OperationBanner.none;
                        
                    }
                    else if(isFibraCheck){
                        iview.GoToFibra();
                    } else {
                        return OperationBanner.none; 
                    }
                    
                }
                else if (banner.cta.ToUpper().Equals("LINK_EXT"))
                {
                    // External links open with the analytics visitor data appended to the URL.
                    iview.OpenExternalLink(Helper.Boot.ServiceBoot.Instance.GetAnalyticsManager.VisitorAppend(banner?.ctaValue));
                }
                else if (banner.cta.ToUpper().Equals("LINK_WEBVIEW_INT") && !string.IsNullOrEmpty(banner.ctaValue))
                {
                    // Internal web views are opened by POST with the encrypted account id and UPN
                    // from the viewer response, and the config is kept in the configWebview field.
                    configWebview = new WebViewFE.ConfigWebView();

                    string accountIdCrypt = resultVisore.entityList.accountIdCrypt;
                    string userUPNCrypt = resultVisore.entityList.userUPNCrypt;
                    Dictionary<string, string> parameters = WebViewFE.WebViewUtility.CreateParametersDictionary(accountIdCrypt, userUPNCrypt);

                    configWebview.SetParameters(parameters).SetMethod(WebViewFE.ConfigWebView.HttpMethodEnum.POST).SetUrl(banner.ctaValue);

                    iview.OpenUrlInterno(Helper.Boot.ServiceBoot.Instance.GetAnalyticsManager.VisitorAppend(banner?.ctaValue), banner.cta, ColorApp.MAGENTA, configWebview);
                }else {
                    return OperationBanner.none;
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
                return OperationBanner.error;
            }

            return OperationBanner.success;

        }

        #region GESTIONE VALUTAMI & QUESTIONARIO & DISSERVICE
        /// <summary>
        /// Shows the maintenance overlay and returns true when maintenance was not closed in this
        /// session and its eventID is not in the JSON list of dismissed IDs in shared settings. A
        /// missing list counts as nothing dismissed. The overlay opens only when the disservice
        /// check reports active.
        /// </summary>
        private bool ViewerDisservice()
        {
            if (!SessionManager.Instance.closeManutenzioneStraordinaria)
            {
                Functionality functionality = Functionality.DisserviceRecoveryObj("manutenzioneStraordinaria".ToLower());

                List<string> disabledDisServiceCode = JsonConvert.DeserializeObject<List<string>>(ServiceBoot.Instance.GetShareSettings.GetString("manutenzioneStraordinaria", true));

                if (disabledDisServiceCode == null || (disabledDisServiceCode != null && !disabledDisServiceCode.Contains(functionality.eventID)))
                {
                    if(Functionality.DisserviceControlAndWarning("manutenzioneStraordinaria".ToLower(),false)){
                        iview.GoToOverlayDisservice();
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Shows at most one questionnaire per call: the first key without a stored flag for key
        /// plus username. If that question is null or hidden the loop stops without showing
        /// anything; otherwise it is shown and the flag is stored so that user does not see it
        /// again.
        /// </summary>
        private void ViewerQuestions()
        {            
            Dictionary<string, Question> questions = SessionManager.Instance.AppConfig.app.questions;
            Question questionToShow = null;
    
            if (questions != null)
            {
                foreach (string questionKey in questions.Keys)
                {
                    if (string.IsNullOrEmpty(ServiceBoot.Instance.GetShareSettings.GetString(questionKey + SessionManager.Instance.Username, true)))
                    {
                        questions.TryGetValue(questionKey, out questionToShow);
                        if (questionToShow == null || questionToShow.hidden)
                            break;
                        questionToShow.id_question = questionKey;
                        this.iview.GoToQuestions(questionToShow);
                        
                        // questionario visualizzato
                        ServiceBoot.Instance.GetShareSettings.Set(questionKey + SessionManager.Instance.Username, "true");
                        break;
                    }
                }
            }
        }


        private const string RATING_DISABILITATO = "RATING_DISABILITATO";
        private const string ULTIMA_VISUALIZZAZIONE = "ULTIMA_VISUALIZZAZIONE";
        private const string LANCI_EFFETTUATI = "LANCI_EFFETTUATI";
        /// <summary>
        /// Decides whether to ask for an app rating, returning true when the alert was shown.
        /// Nothing happens if rating is disabled, already checked this session or missing or off in
        /// config. The first run stores now as the last display time, and each call adds one
        /// launch.
        /// </summary>
        public bool ViewerValutaApp() 
        {

            if(!sharedSetting.GetBoolean(RATING_DISABILITATO) && !SessionManager.Instance.IsRatingChecked
               && SessionManager.Instance.AppConfig != null && SessionManager.Instance.AppConfig.app != null)
            {
                Boolean showValuta = false;

                if(SessionManager.Instance.AppConfig.app?.rating != null && SessionManager.Instance.AppConfig.app.rating.enabled)
                {
                    int NUMERO_MASSIMO_LANCI = SessionManager.Instance.AppConfig.app.rating.numMaxLanci;
                    // Days are turned into milliseconds to match GetCurrentTimeMillis: 7 days
                    // gives 604,800,000.
                    long NUMERO_MASSIMO_GIORNI = SessionManager.Instance.AppConfig.app.rating.numMaxGiorni * 24L * 60L * 60L * 1000L;

					long ora = ClickManager.GetCurrentTimeMillis();

					var ultimaVisualizzazione = sharedSetting.GetLong(ULTIMA_VISUALIZZAZIONE, 0);

					if(ultimaVisualizzazione == 0)
					{
						ultimaVisualizzazione = ora;
						sharedSetting.Set(ULTIMA_VISUALIZZAZIONE, ultimaVisualizzazione);
					}


					int passaggi = sharedSetting.GetInt(LANCI_EFFETTUATI, 0) + 1;

					// Both limits must be passed: with a maximum of 5 launches and 7 days, a
					// stored count of 5 becomes 6 and shows the alert only if more than 7 days
					// have passed since the last display.
					if(passaggi > NUMERO_MASSIMO_LANCI && ora > ultimaVisualizzazione + NUMERO_MASSIMO_GIORNI)
                    {
                        showValuta = true;
                    }

					sharedSetting.Set(LANCI_EFFETTUATI, passaggi);

					if (showValuta)
					{
						// Showing the alert restarts both counters; IsRatingChecked is not set on
						// this path.
						sharedSetting.Set(LANCI_EFFETTUATI, 0);
						sharedSetting.Set(ULTIMA_VISUALIZZAZIONE, ora);
                        errorManager.ShowAlert(ErrorModel.ErrorValutaApp(), HandleEventHandlerOK, HandleEventHandlerKO, HandleEventHandlerNeutral);
						return true;
					} 

					// Marks the session as checked so later loads in the same session do not add
					// more launches.
					SessionManager.Instance.IsRatingChecked = true;
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Accepting disables future prompts permanently and opens the store.
        /// </summary>
        private void HandleEventHandlerOK(object sender, EventArgs e)
        {
			sharedSetting.Set(RATING_DISABILITATO, true);

            iview.GoToStore();
        }

        /// <summary>
        /// Declining only disables future prompts.
        /// </summary>
        private void HandleEventHandlerKO(object sender, EventArgs e)
        {
			sharedSetting.Set(RATING_DISABILITATO, true);
        }

        /// <summary>
        /// The neutral button stores nothing, so the prompt can return once both limits are passed
        /// again.
        /// </summary>
        private void HandleEventHandlerNeutral(object sender, EventArgs e)
        {
        }
        #endregion
        // GESTIONE DELLE NOTIFICHE

        public void CallGetPushList()
        {
            // The reply comes back in CallbackPushListUnreadSubscription.
            PushInteractor.Instance.GetPushListForBageOnCard(CallbackPushListUnreadSubscription);
        }

        /// <summary>
        /// Acts only when the sender is a list of notifications: saves it in the session, marks
        /// card dots, raises the external badge with the count and then the internal badge, and
        /// then looks for a subscription notification to navigate to.
        /// </summary>
        private void CallbackPushListUnreadSubscription(object sender, EventArgs e)
        {
            if (sender != null && sender is List<PushNotificationModel>)
            {
                List<PushNotificationModel> listaPush = sender as List<PushNotificationModel>;
                SessionManager.Instance.ListPushNotificationUnread = listaPush;
                UpdateDotsInCards(listaPush);
                if (OnUpdateExternalBadgeRequired != null)
                    OnUpdateExternalBadgeRequired?.Invoke(GetBadgeCounter(listaPush));
                if (OnUpdateInternalBadgeRequired != null)
                    OnUpdateInternalBadgeRequired?.Invoke();

                PushInteractor.Instance.SearchNotificationSubscriptionForNavigation();
            }
        }

        /// <summary>
        /// The badge value is the number of entries in the list, read or not.
        /// </summary>
        private int GetBadgeCounter(List<PushNotificationModel> listPush)
        {
            int counter = 0;
            foreach (PushNotificationModel pushModel in listPush)
            {
                counter += 1;
            }

            return counter;
        }

        /// <summary>
        /// For each notification, the first card with the same codiceFornitura gets its push dot;
        /// dots are only set here, never cleared, and the whole list is sent back to the view once
        /// at the end.
        /// </summary>
        private void UpdateDotsInCards(List<PushNotificationModel> listPush)
        {
            foreach (PushNotificationModel push in listPush)
            {
                Model.CardResponse.Card currentSelectedCard = cards.Cards.Where(x => x.codiceFornitura.Equals(push.codiceFornitura)).FirstOrDefault();
                if (currentSelectedCard != null)
                {
                    int selectedPosition = cards.Cards.IndexOf(currentSelectedCard);
                    cards.Cards[selectedPosition].visibilityDotPush = true;
                }
            }
            iview.GetListCards(cards.Cards);
        }
    }
}
