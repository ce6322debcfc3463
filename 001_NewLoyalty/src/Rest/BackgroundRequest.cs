/*
 * Keeps one shared, lazily created object that caches the results of several backend POST calls
 * (cards, visore, hpLoy and anagrafica) so screens can reuse them without calling again. Each
 * fetch method returns the cached field when it is set. Otherwise it posts through
 * Connector.Instance, stores the typed Data on success and returns it. The Reset methods clear
 * chosen caches, so the next fetch goes back to the network; Reset also drops the shared object
 * itself. RequestCard always fetches, then reorders the cards through OrderCard, and GetPushList
 * reports notification results through caller-supplied handlers.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Home.Model;
using NewLoyalty.Forniture.Model;
using NewLoyalty.Interface;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Proxy;
using NewLoyalty.Loyalty.Home;
using NewLoyalty.Account.Model;
using NewLoyalty.ServiziStatoConti;
using NewLoyalty.Bollette.TopBollette.Model;
using System.Collections.Generic;
using Card = NewLoyalty.Forniture.Model.CardResponse.Card;

namespace NewLoyalty.Rest
{
    public sealed class BackgroundRequest
    {
        /// <summary>
        /// Guards the check-and-create in Instance, so concurrent first accesses build only one
        /// object.
        /// </summary>
        private static object lockerSFInterface = new object();
        private static BackgroundRequest instance;
        /// <summary>
        /// Read once, when the object is built; its GetVersion() supplies the app version field of
        /// every request sent from here.
        /// </summary>
        IAppVersionManager _versionManager = ServiceBoot.Instance.GetVersionManager;
        private CardResponse cardResponse;
        private GetVisoreResponse visore;
        private HomeLoyaltyResponse hpLoy;
        private DatiAnagraficiResponse datiAnagraficiResponse;
        private InteractorServiziStatoConti interactorServiziStatoConti;
        /// <summary>
        /// Keyed StatoContiResponse cache; cleared by Reset and by the supply-tab pull-to-refresh.
        /// </summary>
        Dictionary<String, StatoContiResponse> listaStatoConti = new Dictionary<string, StatoContiResponse>();

        /// <summary>
        /// Private, so new objects come only from Instance.
        /// </summary>
        private BackgroundRequest()
        {
            this.interactorServiziStatoConti = new InteractorServiziStatoConti();
        }

        /// <summary>
        /// Returns only the cached value and never fetches; it is null until BackgroundGetVisore
        /// succeeds and again after any reset that clears visore.
        /// </summary>
        public GetVisoreResponse GetVisore()
        {
            return this.visore;
        }

        /// <summary>
        /// Clears visore and hpLoy, so the next BackgroundGetVisore and CallHpLoy calls post again.
        /// </summary>
        public void ResetServiceForSolrivex()
        {
            this.visore = null;
            this.hpLoy = null;
        }

        /// <summary>
        /// Clears the cards and the static Card.UpdateFasciaOdierna, so card data is rebuilt by the
        /// next RequestCard.
        /// </summary>
        public void ResetForAlias()
        {
            this.cardResponse = null;
            Card.UpdateFasciaOdierna = null;
        }

        /// <summary>
        /// Clears every cache the supply tab relies on, including the static cache of
        /// InteractorServiziStatoConti, so a pull-to-refresh reloads all of it.
        /// </summary>
        public void ResetServiceTabFornitureForPullToRefresh()
        {
            this.cardResponse = null;
            Card.UpdateFasciaOdierna = null;
            this.listaStatoConti.Clear();
            this.visore = null;
            this.datiAnagraficiResponse = null;
            InteractorServiziStatoConti.ResetCache();
        }

        public void ResetServiceTabWowForPullToRefresh()
        {
            this.hpLoy = null;
        }

        private HomeLoyaltyRequest CreateRequest()
        {
            return new HomeLoyaltyRequest
            {
                Content = new HomeLoyaltyRequest.DataContent
                {
                    appVer = _versionManager.GetVersion()
                }
            };
        }

        /// <summary>
        /// Analytics tracking runs on both the cached and the fetched path, so each call is tracked
        /// once. The method returns null when the response, its Data or its type does not match,
        /// and in that case nothing is cached, so the next call retries.
        /// </summary>
        public async Task<HomeLoyaltyResponse> CallHpLoy()
        {
            if (hpLoy != null)
            {
                ConstantAnalytics_Loyalty(hpLoy);
                return hpLoy;
            }
            BaseResponse stuffResponse =
                await
                    Connector.Instance.PostRequestAsync<HomeLoyaltyResponse>
                    ("v1/gethploy", CreateRequest(), Enumerators.MicroservicesNames.FEINTEGRATION,TypeRequest.ManualShowAlert);
            if (stuffResponse != null && stuffResponse.Data != null && stuffResponse.Data is HomeLoyaltyResponse)
            {
                hpLoy = stuffResponse.Data as HomeLoyaltyResponse;
                ConstantAnalytics_Loyalty(hpLoy);
                return hpLoy;
            }
            return null;
        }

        /// <summary>
        /// Sends a LOYALTY_PAGE tracking event; when entityList is null, null is passed instead of
        /// the tiles.
        /// </summary>
        private void ConstantAnalytics_Loyalty(HomeLoyaltyResponse hpLoy_)
        {
            NewLoyalty.Helper.ConstantAnalytics.Loyalty(NewLoyalty.Helper.ConstantAnalytics.TypeTrackFornitura.LOYALTY_PAGE, hpLoy_.entityList?.tiles);
        }

        /// <summary>
        /// After Reset sets instance to null, the next access builds a fresh object with empty
        /// caches; callers still holding the old reference keep the old object.
        /// </summary>
        public static BackgroundRequest Instance
        {
            get
            {
                lock (lockerSFInterface)
                {
                    if (instance == null)
                    {
                        instance = new BackgroundRequest();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// A card matches when its four fields, joined with no separator, equal the saved key. For
        /// example, codiceFornitura "A1", pod "P", contoContrattuale "C" and offertaAttiva "O"
        /// match "A1PCO". The first match wins. Callers must ensure cardResponse.Cards is not null,
        /// as OrderCard does.
        /// </summary>
        bool CodiceFornituraTrovato(String value, out Card cardTmp)
        {
            cardTmp = null;

            foreach (var card in this.cardResponse.Cards)
            {
                if (card.codiceFornitura + card.pod + card.contoContrattuale + card.offertaAttiva == value)
                {
                    cardTmp = card;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Moves cards whose keys appear in the JSON list saved under "REFRESH_ORDER_CARD" to the
        /// front, in the list's order; the unmatched cards follow in their original order. For
        /// example, cards [X, Y, Z] with keys [keyZ, keyX] become [Z, X, Y]. Keys with no card are
        /// ignored, and an empty list leaves the order unchanged.
        /// </summary>
        public void OrderCard()
        {
            if (this.cardResponse != null && this.cardResponse.Cards != null)
            {
                var value = ServiceBoot.Instance.GetShareSettings.GetString("REFRESH_ORDER_CARD", true);
                var codiceFornitura = Newtonsoft.Json.JsonConvert.DeserializeObject<List<String>>(value);
                if (codiceFornitura != null && codiceFornitura.Count > 0)
                {
                    // Without removing duplicates, a repeated key would add the same card to
                    // cardList twice.
                    codiceFornitura = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Distinct(codiceFornitura)); //senza doppioni
                    List<Card> cardList = new List<Card>();

                    List<Card> CardRimanenti = new List<Card>();
                    CardRimanenti.AddRange(this.cardResponse.Cards);

                    foreach (var fp in codiceFornitura)
                    {
                        Card card = null;
                        if (CodiceFornituraTrovato(fp, out card) && card != null)
                        {
                            cardList.Add(card);
                            CardRimanenti.Remove(card);
                        }
                    }

                    if (System.Linq.Enumerable.Any(CardRimanenti))
                    {
                        cardList.AddRange(CardRimanenti);
                    }

                    this.cardResponse.Cards = cardList;
                    // Cleared after the reorder, as every other change to the card list here does.
                    Card.UpdateFasciaOdierna = null;
                }
            }
        }

        /// <summary>
        /// Saves the session token to shared settings before posting, then clears
        /// UpdateFasciaOdierna. On success it sets the date formatter and session dates from the
        /// server's Today, reorders the cards and invokes eventHandler with the card list as
        /// sender. A missing or wrong-typed response, or any exception, invokes errorHandler with
        /// nulls and returns null.
        /// </summary>
        public async Task<CardResponse> RequestCard(TypeRequest typeRequest, EventHandler eventHandler = null, EventHandler errorHandler = null)
        {
            try
            {
                ServiceBoot.Instance.GetShareSettings.Set("Login_token", Managers.SessionManager.Instance.Token, true);
                BaseResponse stuffResponse = new BaseResponse();
                Utils.Logger.Log("RequestCard -> Chiamata onkue");
                Card.UpdateFasciaOdierna = null;
                CardRequest request = new CardRequest
                {
                    Content = new CardRequest.DataContent
                    {
                        AppVer = _versionManager.GetVersion(),
                    }
                };
                stuffResponse =
                await Connector.
                Instance.PostRequestAsync<CardResponse>("v3/getcards", request, Enumerators.MicroservicesNames.SUPPLY, typeRequest);
                if (stuffResponse != null && stuffResponse.Data != null && stuffResponse.Data is CardResponse)
                {
                    cardResponse = stuffResponse.Data as CardResponse;
                    OreFree.Utilities.DataFormatter.Today = cardResponse.Today;
                    Managers.SessionManager.Instance.dataAggiornamento = cardResponse.Today;

                    // Yesterday is derived from the server's Today with a "-1" offset, not from
                    // the device clock.
                    OreFree.Utilities.DataFormatter.Yesterday = OreFree.Utilities.DataFormatter.TodayPlus(cardResponse.Today, "-1");

                    // A null list becomes an empty one, so OrderCard and eventHandler always
                    // receive a list.
                    cardResponse.Cards = cardResponse.Cards ?? new List<Card>();
                    OrderCard();

                    if (eventHandler != null)
                    {
                        eventHandler.Invoke(cardResponse.Cards, null);
                    }
                       
                    return cardResponse;
                }
                if (errorHandler != null)
                {
                    errorHandler.Invoke(null, null);
                }
            }
            catch (Exception exception)
            {
                Utils.Logger.Log(exception.Message);
                if (errorHandler != null)
                {
                    errorHandler.Invoke(null, null);
                }
            }
            
            return null;
        }

        /// <summary>
        /// There are three outcomes. Typed data is parsed and passed to eventHandler, and the
        /// response is returned. A SUBSCRIPTION search with a response but no data passes an empty
        /// list to eventHandler. Anything else calls errorHandler. The last two outcomes return
        /// BaseResponse.DefaultResponse() rather than null.
        /// </summary>
        public async Task<BaseResponse> GetPushList(EventHandler eventHandler, EventHandler errorHandler, Enumerators.ChiaviRicercaNotificheEnum tipoCodifica,List<Models.Rest.NotificationExtract> notifications = null, String cdTreatment = "")
        {
            var stuffResponse = await PushNotification.Services.PushInteractor.Instance.GetPushList(tipoCodifica, cdTreatment, notifications);
            
            if (stuffResponse != null && stuffResponse.Data != null && stuffResponse.Data is Models.Rest.GetPushListModelResponse)
            {
                if (eventHandler != null)
                {
                    // The list is parsed only when a handler exists to receive it.
                    var resultList = Helper.ServiceHelper.ParseAndSaveGetPushList((stuffResponse.Data as Models.Rest.GetPushListModelResponse).pushNotificationList);
                    eventHandler.Invoke(resultList, null);
                }
                return stuffResponse;
            }
            else
                if(stuffResponse != null && stuffResponse.Data == null && tipoCodifica == Enumerators.ChiaviRicercaNotificheEnum.SUBSCRIPTION)
            {
               if (eventHandler != null)
               {
                    eventHandler.Invoke(new  List<Models.Rest.Notification>(), null);
               }
            }
            else
            {
                if (errorHandler != null)
                {
                    errorHandler.Invoke(null, null);
                }
            }
            return BaseResponse.DefaultResponse();
        }

        /// <summary>
        /// Besides clearing every cache and the session contatti, this sets instance to null, so
        /// the next Instance access builds a new object.
        /// </summary>
        public void Reset()
        {
            Card.UpdateFasciaOdierna = null;
            cardResponse = null;
            visore = null;
            this.ResetGetAnagrafica();
            hpLoy = null;
            this.listaStatoConti.Clear();
            instance = null;
            Managers.SessionManager.Instance.contatti = null;
        }

        /// <summary>
        /// Returns the cache when it is set. Any exception is logged and gives null, and nothing is
        /// cached on failure.
        /// </summary>
        public async Task<GetVisoreResponse> BackgroundGetVisore(TypeRequest typeRequest)
        {
            try
            {
                if (visore != null)
                {
                    return visore;
                }
                GetVisoreRequest request = new GetVisoreRequest
                {
                    Content = new GetVisoreRequest.DataContent
                    {
                        AppVer = _versionManager.GetVersion()
                    }
                };

                var stuffResponse =
                await Connector.Instance.PostRequestAsync<GetVisoreResponse>("v1/getvisore", request, Enumerators.MicroservicesNames.UTILITY, typeRequest);
                if (stuffResponse != null && stuffResponse.Data != null && stuffResponse.Data is GetVisoreResponse)
                {
                    visore = stuffResponse.Data as GetVisoreResponse;
                    // Copies the account id from the response onto the session manager as a side
                    // effect of each successful fetch.
                    Managers.SessionManager.Instance.AccountIdJakala = visore.entityList.accountIdCrypt;
                    return visore;
                }

            }
            catch (Exception exception)
            {
                Utils.Logger.Log(exception);
            }

            return null;
        }

        /// <summary>
        /// Returns true whenever the connector hands back any response object; the response's
        /// status is not inspected.
        /// </summary>
        public async Task<Boolean> EliminaCacheVerifica(String pod, String commodity)
        {
            Dispositive.Autolettura.EliminaCacheRequest request = new Dispositive.Autolettura.EliminaCacheRequest()
            {
                content = new Dispositive.Autolettura.EliminaCacheRequest.DataContent()
                {
                    AppVer = _versionManager.GetVersion(),
                    pod = pod,
                    commodity = commodity
                }
            };
            var stuffResponse =
               await Connector.Instance.PostRequestAsync<BaseResponse>("v1/eliminacacheverifica", request, Enumerators.MicroservicesNames.SUPPLY, TypeRequest.ManualShowAlert);

            return stuffResponse != null;
        }

        public DatiAnagraficiResponse GetAnagrafica()
        {
            return this.datiAnagraficiResponse;
        }

        public void ResetGetAnagrafica()
        {
            this.datiAnagraficiResponse = null;
        }

        /// <summary>
        /// Returns the cached or freshly fetched DatiAnagraficiResponse. On failure it returns
        /// BaseResponse.DefaultResponse(), and because nothing is cached, the next call posts
        /// again.
        /// </summary>
        public async Task<BaseResponse> GetStaticAnagrafica(TypeRequest tipo)
        {
            if (this.datiAnagraficiResponse != null)
            {
                return this.datiAnagraficiResponse;
            }
            var request = new DatiAnagraficiRequest
            {
                Content = new DatiAnagraficiRequest.DataContent
                {
                    AppVer = _versionManager.GetVersion()
                }
            };
            var stuffResponse = await Connector.Instance.PostRequestAsync<DatiAnagraficiResponse>("v1/getanagrafica", request, Enumerators.MicroservicesNames.AUTHENTICATION, tipo);

            if (stuffResponse != null && stuffResponse.Data != null && stuffResponse.Data is DatiAnagraficiResponse)
            {
                this.datiAnagraficiResponse = stuffResponse.Data as DatiAnagraficiResponse;
                return (DatiAnagraficiResponse)stuffResponse.Data;
            }
            return BaseResponse.DefaultResponse();
        }
    }
}
