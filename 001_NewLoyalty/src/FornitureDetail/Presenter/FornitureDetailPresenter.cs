/*
 * Drives the supply-detail screen. From one Card it decides which sections the view shows and in
 * what order, and it fills each section. Some section models are built at once; others come from
 * network calls that are started without being awaited and update the view when they finish.
 * Section models live in the sezioni dictionary, keyed by section type. listsezioni holds the
 * display order, and its IndexOf gives the position passed to every UpdateSection call.
 * OnViewReady has to run before InitByCard, because several paths read sezioni without a null
 * check. Taps come back through ItemSelected and the Call* methods, which check a section's
 * loading state before they navigate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NewLoyalty.Bollette.Helper;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Bollette.TopBollette;
using NewLoyalty.Bollette.TopBollette.Model;
using NewLoyalty.Consumi2G.Rest;
using NewLoyalty.Enumerators.Dispositive;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.FornitureDetail.Interface;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Lettura;
using NewLoyalty.Models.Alert;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Models.Configuration;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.ScegliTu;
using NewLoyalty.ScegliTu.Model;
using NewLoyalty.Graph;
using NewLoyalty.Managers;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.PushNotification.Services;
using NewLoyalty.Rest;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.ServiziStatoConti;
using NewLoyalty.ServiziStatoConti.Rest;
using NewLoyalty.Subscription;
using NewLoyalty.Subscription.Helper;
using NewLoyalty.Subscription.Rest;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.FornitureDetail.Presenter
{
    public class FornitureDetailPresenter
    {
        /// <summary>
        /// Passed as the last UpdateSection argument wherever a whole section is resent. Its value,
        /// -1, can never be a row index, unlike the 0 or the computed row positions passed in other
        /// calls.
        /// </summary>
        internal int _RELOAD_ALL_SECTION = -1;
        /// <summary>
        /// This field is never assigned, so it keeps the int default of 0. It serves two purposes:
        /// it is the index of the reading window taken from a lettura response, and it is the
        /// Autolettura row inside GESTISCI when no Scegli Tu row comes before it.
        /// </summary>
        internal int _RELOAD_ROW_AUTOREAD;

        /// <summary>
        /// These three keys are fibre activation timeline step keys. CalculateFibraState returns
        /// one of them, and SetInfoStatoAttivazione compares each configured step key against them
        /// to decide which steps are active or completed.
        /// </summary>
        public const string RichiestaFornituraFibra = "FT_11";
        public const string AttivazioneInCorsoFornituraFibra = "FT_12";
        public const string RichiestaCompletaFornituraFibra = "FT_13";

        private readonly BolletteInteractor interactorBollette;
        private readonly IFornitureDetail iview;

        /// <summary>
        /// Section models keyed by section type. AddSection replaces any earlier entry of the same
        /// type, so each type maps to at most one model. The dictionary is created by OnViewReady,
        /// or lazily by AddSection, and several methods read it without a null check.
        /// </summary>
        private Dictionary<TipoSezioneFornitura, DettaglioFornituraModel> sezioni = null;
        /// <summary>
        /// Set from lastChangePlan.planId in SetPianoAttivo. GetPlanDetail sends it to the
        /// interactor, GetAllPlans passes it to the plan list, and CallGetPlanDetail does nothing
        /// while it is empty.
        /// </summary>
        private string idPianoAttivo;
        /// <summary>
        /// The last lettura result. GetLettura resets it to null at the start of each reload.
        /// Autolettura and the AUTOLETTURA branch of NavigateOnCTAClicked read it to choose between
        /// an alert and the reading form.
        /// </summary>
        private LetturaResponse letturaResponse = null;
        private SectionGrafico sectionGrafico;

        private DettaglioFornituraModel modelSectionGrafico;
        /// <summary>
        /// The display order of sections, handed to the view by GetSectionsByCard. It is appended
        /// to there and inserted into by SetConsumi2G. Each UpdateSection call gets its section
        /// position from IndexOf on this list, which returns -1 for a type that is not listed yet.
        /// </summary>
        private List<TipoSezioneFornitura> listsezioni = new List<TipoSezioneFornitura>();
        private ISharedSettingsManager sharedSetting;
        private DettaglioFornituraModel modelSectionPianoAttivo;
        private DettaglioFornituraModel modeSectionGraficoCircolare;
        private DettaglioFornituraModel modelSectionConsumi2G;
        private Dictionary<string, string> offerte;
        private string titleOfferta = "";
        private string descOfferta = "";

        private SectionGestioneOreFree sectionGestioneOreFree;
        private SectionGestioneOreFree sectionDescGestioneOreFree;
        private DettaglioFornituraModel modelGestioneOreFree;

        private readonly InteractorServiziStatoConti interactorServiziStatoConti;

        private readonly InteractorSubscription interactorSubscription;
        private readonly InteractorConsumi2G interactorConsumi2G;
        private readonly ScegliTuInteractor interactorScegliTu;
        /// <summary>
        /// The supply shown on screen, set by InitByCard. Most methods dereference it without a
        /// null check, so they assume InitByCard has already run.
        /// </summary>
        public Card card { get; set; }
		/// <summary>
		/// GetConsumi2G sets this from the 2G precheck before it calls Analtycs, so the light and
		/// gas tracking event carries the precheck outcome.
		/// </summary>
		public bool isConsumi2GVisibile { get; set; }

        /// <summary>
        /// Stored by GetPianoAttivo after any missing plan has been rebuilt from the card.
        /// CallGetAllPlans reads its psmSmart to ask for the plan list.
        /// </summary>
        private ResponseLastPlan lastPlan = null;

        /// <summary>
        /// Because it is static, this value is shared by every presenter instance.
        /// NavigateOnCTAClicked acts only on BOLLETTAWEB or AUTOLETTURA and resets it to null once
        /// it has handled it.
        /// </summary>
        public static string CTA_CLICKED { get; set; }
        /// <summary>
        /// Cap text written by SetTopEbox: the value followed by "€", or "- " when the card has
        /// none. TapInfo ignores eBox info taps while this is still empty.
        /// </summary>
        private string cap;

        public int RELOAD_ALL_SECTION
        {
            get
            {
                return _RELOAD_ALL_SECTION;
            }
        }

        public int RELOAD_ROW_AUTOREAD
        {
            get
            {
                return _RELOAD_ROW_AUTOREAD;
            }
        }

        /// <summary>
        /// Takes the shared settings from ServiceBoot and creates one instance of each interactor.
        /// No network call starts until InitByCard or RefreshView runs.
        /// </summary>
        public FornitureDetailPresenter(IFornitureDetail iview)
        {
            this.iview = iview;

            sharedSetting = ServiceBoot.Instance.GetShareSettings;

            interactorBollette = new BolletteInteractor();
            interactorServiziStatoConti = new InteractorServiziStatoConti();
            interactorSubscription = new InteractorSubscription();
			interactorConsumi2G = new InteractorConsumi2G();
            interactorScegliTu = new ScegliTuInteractor();
        }

        //TEST ONLY
        public FornitureDetailPresenter(IFornitureDetail iview, string unitTest)
        {
            this.iview = iview;
            interactorBollette = new BolletteInteractor();
            interactorServiziStatoConti = new InteractorServiziStatoConti();
            interactorSubscription = new InteractorSubscription();
			interactorConsumi2G = new InteractorConsumi2G();
            interactorScegliTu = new ScegliTuInteractor();
        }
        /// <summary>
        /// Creates the empty section dictionary that later methods index directly. It also clears
        /// REFRESH_PUSH_SUBSCRIPTION, so a flag left over from an earlier visit cannot trigger a
        /// push-list reload in RefreshView.
        /// </summary>
        public void OnViewReady()
        {
            sezioni = new Dictionary<TipoSezioneFornitura, DettaglioFornituraModel>();
            SetVarForRefreshPushList(false);
        }

        /// <summary>
        /// Re-runs only the parts that other screens flagged as stale in shared settings, then
        /// resends the affected sections. REFRESH_TOP_BILLS and REFRESH_PIANO_ATTIVO are reset
        /// right after their loads start, so each flag triggers exactly one reload. REFRESH_ALIAS
        /// is only read here, so the alias is pushed to the view on every call while that value
        /// stays set.
        /// </summary>
        public void RefreshView()
        {
            string refreshAlias = sharedSetting.GetString("REFRESH_ALIAS", true);
            string refreshBills = sharedSetting.GetString("REFRESH_TOP_BILLS", true);
            bool refreshPianoAttivo = sharedSetting.GetBoolean("REFRESH_PIANO_ATTIVO", false);
            bool refreshPushList = sharedSetting.GetBoolean("REFRESH_PUSH_SUBSCRIPTION", false);
            if (!string.IsNullOrEmpty(refreshAlias))
            {
                iview.RefreshAlias(refreshAlias);
            }

            if (!string.IsNullOrEmpty(refreshBills))
            {
                // The bills reload runs without being awaited; the BOLLETTE section updates
                // whenever GetBills finishes.
                GetBills().ContinueWith(ct => { });
                sharedSetting.Set("REFRESH_TOP_BILLS", "", true);
            }

            if (refreshPianoAttivo)
            {
                // The plan and the circular chart are reset to their loading placeholders and sent
                // right away, so the view shows loaders until GetPianoAttivo replaces both models
                // with real data.
                modelSectionPianoAttivo = SetPianoAttivo(null);
                modeSectionGraficoCircolare = SetGraficoCircolare(null);
                GetPianoAttivo().ContinueWith(ct => { });

                sharedSetting.Set("REFRESH_PIANO_ATTIVO", false);

                iview.UpdateSection(modelSectionPianoAttivo, listsezioni.IndexOf(TipoSezioneFornitura.PIANO_ATTIVO),RELOAD_ALL_SECTION);
                iview.UpdateSection(modeSectionGraficoCircolare, listsezioni.IndexOf(TipoSezioneFornitura.GRAFICO_CIRCOLARE), RELOAD_ALL_SECTION);
            }

            // Passing false means the reading is fetched again only when another screen has set
            // DELETE_CACHE_VERIFICA; otherwise GetLettura returns without a call.
            GetLettura(false).ContinueWith(ct => { });
            // A selected calendar day means the graph has to be drawn again, so the model built by
            // SetGrafico is resent whole.
            if (DataFormatter.CalendardaySelected != null)
            {
                iview.UpdateSection(modelSectionGrafico, listsezioni.IndexOf(TipoSezioneFornitura.GRAFICO),
                    RELOAD_ALL_SECTION);
            }

            // A non-empty static Card.UpdateFasciaOdierna makes GetDatiOreFree show that band
            // instead of the band stored on the card.
            if (!string.IsNullOrEmpty(Card.UpdateFasciaOdierna))
            {
                GetDatiOreFree(true);
            }

            // OnItemPushClick sets this flag when the user opens push-related content, so coming
            // back to this screen reloads the push list.
            if (refreshPushList)
            {
                CallGetPushListSubscrition();
            }
        }

        /// <summary>
        /// Sends at most one tracking event. Subscription cards are tracked only when a value is
        /// passed, which GetPianoAttivo does with its plan summary. With a null value, a
        /// subscription card reaches only the Scegli Tu branch, if it has that flag, and otherwise
        /// sends nothing. Other cards are tracked as Scegli Tu with the active offer, or as gas,
        /// light or fibre with the 2G flag. The EE values are cleared first so the previous event's
        /// values are not carried over.
        /// </summary>
        private void Analtycs(string value)
        {
            //faccio in modo da annullare tutti i valori in ee ogni volta che mi archisco
            ConstantAnalytics.EeVecchioPianoValue = string.Empty;
            ConstantAnalytics.EeVecchioPianoValue = string.Empty;
            ConstantAnalytics.EeMotivoKoValue = string.Empty;

            //Tracciatura dell'analitycs relative alla Subscription
            if (value != null && card.isSubscription)
            {
                ConstantAnalytics.EeVecchioPianoValue = value;
                ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.dettaglioFornitura, value, "", IsInfoMessageVisbile());
                return;
            }

            //Tracciatura dell'analitycs relative alla ScegliTu
            if (card.isScegliTu)
            {
                ConstantAnalytics.RootFornitureTrackState(ConstantAnalytics.TypeTrackFornitura.DETTAGLIO_FORNITURA_SCEGLI_TU, card?.offertaAttiva);
                return;
            }

            //Tracciatura dell'analitycs relative alla Luce / Gas
            if (!card.isSubscription)
            {
                //invia l'analitycs 6 se foritura non è subscription gas, 7: luce
                ConstantAnalytics.TypeTrackFornitura type = card.commodity == "Gas" ?
                    ConstantAnalytics.TypeTrackFornitura.DETAIL_FORNITURE_GAS :
                    ConstantAnalytics.TypeTrackFornitura.DETAIL_FORNITURE_LUCE;
                // Gas is matched only on the exact string "Gas", while fibre is matched ignoring
                // case. A fibre commodity overrides the light default chosen just above.
                if (card.commodity.ToLower() == "fibra".ToLower())
                    type = ConstantAnalytics.TypeTrackFornitura.DETAIL_FORNITURE_FIBRA;

                ConstantAnalytics.RootFornitureTrackState(type, string.Empty, isConsumi2GVisibile);
            }
        }

        /// <summary>
        /// Entry point after OnViewReady. Depending on the supply state and the kind of card, it
        /// builds the immediate section models, starts remote loads without awaiting them, and
        /// finally sends the section order to the view. GetSectionsByCard runs last, so any
        /// UpdateSection call made synchronously before it gets -1 from IndexOf. Results that
        /// arrive after it find their real position.
        /// </summary>
        public void InitByCard(Card card)
        {
            this.card = card;

            //inizializzo chiamata solo per app che si sono aperte per push
            if (SessionManager.Instance.dataPushSubscription != null)
            {
                // OnItemPushClick with null acts only when the pending push date is non-empty. It
                // then opens the consumption detail for that push's month and clears the date.
                OnItemPushClick(null);
            }
             
            SessionManager.Instance.businessPartner = card.businessPartner;
            SetInfoGeneriche();

            // A state outside the listed cases, such as EMPTY, gets only the generic header built
            // above. GetSectionsByCard then lists nothing but INFO_GENERICHE for it.
            if (card?.GetStatoFornitura != null)
            {
                switch (card.GetStatoFornitura)
                {
                    case StatoFornituraTipo.IN_ATTIVAZIONE:
                        // A supply being activated gets the timeline, the detail rows and, for Ore
                        // Free, an information note. No remote load is started for it, and its
                        // tracking event is sent at once.
                        SetInfoStatoAttivazione();
                        SetInfoDettaglio();
                        SetInfoOreFreeForAttivazione();
                        Analtycs(null);
                        break;
                    case StatoFornituraTipo.CESSATA:
                        Analtycs(null);
                        // A ceased subscription gets the same placeholders and loads as an active
                        // one, except for the plan model. Its bills come from the archive through
                        // GetStatoContiCessate, because SetInfoTopBollette adds no rows for a
                        // ceased supply. Its Gestisci section has only the instalment row.
                        if (card.isSubscription)
                        {
                            GetPianoAttivo().ContinueWith(ct => { });
                            SetGraficoCircolare(null);
                            SetPushNotification(null, string.Empty, true, true);
                            CallGetPushListSubscrition();
                            SetTopEbox(null);
                            GetTopEbox().ContinueWith(ct => { });
                            SetInfoTopBollette();
                            GetStatoContiCessate();
                            SetInfoDettaglio();
                            SetInfoGestisciSubscription(true);
                        }
                        else
                        {
                            // A ceased light or gas supply gets an empty bills model first, which
                            // the archive call then fills. If that call fails, closing the alert
                            // takes the user back through HandleEventHandler.
                            SetInfoTopBollette();
                            GetStatoContiCessate();
                        }
                        break;
                    case StatoFornituraTipo.ATTIVA:
                    case StatoFornituraTipo.SOSPESA:
                    case StatoFornituraTipo.RIDOTTA:
                        if (card.isRvc)
                        {
                            // This branch shows bills, reading and management, with no graph or 2G
                            // section. The reading fills the Autolettura subtitle when it arrives.
                            SetInfoTopBollette();
                            GetBills().ContinueWith(ct => { });
                            GetLettura(true).ContinueWith(ct => { });
                            SetInfoDettaglio();
                            SetInfoGestisci();
                            Analtycs(null);
                        }
                        else if (card.isSubscription)
                        {
                            // Each placeholder (plan, chart, push loading row, eBox, bills) is
                            // registered before or next to its load, so the view has a model for
                            // every section straight away. Each Get* call replaces its model when
                            // its response arrives.
                            GetPianoAttivo().ContinueWith(ct => { });
                            SetPianoAttivo(null);
                            SetGraficoCircolare(null);
                            SetPushNotification(null, string.Empty, true, true);
                            CallGetPushListSubscrition();
                            SetTopEbox(null);
                            GetTopEbox().ContinueWith(ct => { });
                            SetInfoDettaglio();
                            SetInfoGestisciSubscription(false);
                            SetInfoTopBollette();
                            GetBills().ContinueWith(ct => { });
                            Analtycs(null);
                        }
                        else if (!card.IsFibra)
                        {
                            // SetGrafico has to run before GraficoImporti and GetDatiOreFree. It
                            // creates sectionGrafico, which the importi callbacks change, and
                            // through SetOreFree it creates the Ore Free row that GetDatiOreFree
                            // fills in.
                            SetGrafico();
                            if (!card.isOreFree)
                            {
								// The 2G precheck runs only for cards that are not Ore Free.
								// SetConsumi2G(false) builds nothing and returns null; the section
								// appears only if the precheck later returns true.
								GetConsumi2G().ContinueWith(t => { });
                                SetConsumi2G(false);
                            }
                            GraficoImporti();
                            GetDatiOreFree();
                            GetLettura(true).ContinueWith(ct => { });
                            SetInfoDettaglio();
                            SetInfoGestisci();
                            SetInfoTopBollette();
                            GetBills().ContinueWith(ct => { });
                        }
                        else
                        {
                            // Fibre supplies get no bill fetch. The bills section shows the
                            // configured fibre description as its placeholder, between a header
                            // row and an archive row.
                            Analtycs(null);
                            SetInfoDettaglio();
                            SetInfoTopBollette(null, SessionManager.Instance.AppConfig.app.fibra.FibraForniture
                                .descrizioneFibra);
                        }
                        break;
                }
            }
            // The display order is sent only after every model above exists or has started
            // loading. After that, subscription cards may get the notifications overlay, and any
            // pending call-to-action is handled.
            GetSectionsByCard();
            CheckShowPushNotificationOverlaySubscription();
            NavigateOnCTAClicked();
        }

        private void CallGetPushListSubscrition()
        {
            // The result comes back through CallbackPushListSubscription, with the list passed as
            // sender.
            PushInteractor.Instance.GetPushListSubscription(CallbackPushListSubscription);
        }

        /// <summary>
        /// Receives the push list as sender. The list is stored in the session so that the HEADER
        /// tap can open the full list later. The section is then rebuilt: a placeholder when the
        /// sender is not a list or the list is empty, otherwise the first push plus an archive row,
        /// with the first push hidden on ceased supplies.
        /// </summary>
        private void CallbackPushListSubscription(object sender, EventArgs e)
        {
            if (sender != null && sender is List<PushNotificationModel>)
            {
                List<PushNotificationModel> listPushSubscription = sender as List<PushNotificationModel>;
                SessionManager.Instance.ListPushNotificationSubscription = listPushSubscription;
                if (listPushSubscription == null || (listPushSubscription != null && listPushSubscription.Count == 0))
                {
                    SetPushNotification(null,
                        SessionManager.Instance.AppConfig.app.subscription.placeholderPushNotification);
                }
                else
                {
                    SetPushNotification(listPushSubscription, string.Empty, card.GetStatoFornitura == StatoFornituraTipo.CESSATA);
                }
            }
            else
            {
                SetPushNotification(null,
                    SessionManager.Instance.AppConfig.app.subscription.placeholderPushNotification);
            }
        }

        /// <summary>
        /// Builds the push section, registers it in sezioni and resends it whole. With the default
        /// arguments it shows the latest push; InitByCard passes hideFirtsPush and isLoading as
        /// true to get a header row plus a loading row.
        /// </summary>
        private void SetPushNotification(List<PushNotificationModel> listPushSubscription, string placeholder, bool hideFirtsPush = false, bool isLoading = false)
        {
            DettaglioFornituraModel modelSectionPushNotification =
                SetSectionComponents(listPushSubscription, isLoading, placeholder, hideFirtsPush);
            if (sezioni.ContainsKey(TipoSezioneFornitura.PUSH_NOTIFICATION))
            {
                sezioni.Remove(TipoSezioneFornitura.PUSH_NOTIFICATION);
            }
            AddSection(TipoSezioneFornitura.PUSH_NOTIFICATION, modelSectionPushNotification);
            iview.UpdateSection(modelSectionPushNotification, listsezioni.IndexOf(TipoSezioneFornitura.PUSH_NOTIFICATION), RELOAD_ALL_SECTION);
        }

        /// <summary>
        /// Rows are built in this order: HEADER always, then one of three cases. IS_LOADING when
        /// loading; PLACEHOLDER when the text is non-empty; otherwise FIRST_PUSH (unless hidden)
        /// followed by STORICO. Example: not loading, empty placeholder, three pushes, not hidden
        /// gives HEADER, FIRST_PUSH holding element 0, STORICO. The non-hidden case reads element
        /// 0, so it needs a non-empty list.
        /// </summary>
        private DettaglioFornituraModel SetSectionComponents(
            List<PushNotificationModel> listPushSubscription, bool isLoading, string placeholder, bool hideFirtsPush)
        {
            DettaglioFornituraModel modelSectionPushNotification = new DettaglioFornituraModel("Notifiche",
                TipoSezioneFornitura.PUSH_NOTIFICATION);
            modelSectionPushNotification.list.Add(new SectionPush("Notifiche", TypePushNotfication.HEADER));
            if (!isLoading)
            {
                if (!string.IsNullOrEmpty(placeholder))
                {
                    modelSectionPushNotification.list.Add(new SectionPush(placeholder, TypePushNotfication.PLACEHOLDER));
                }
                else
                {
                    if (!hideFirtsPush)
                    {
                        modelSectionPushNotification.list.Add(new SectionPush(listPushSubscription[0],
                                TypePushNotfication.FIRST_PUSH));
                    }
                    modelSectionPushNotification.list.Add(new SectionPush("Archivio notifiche",
                        TypePushNotfication.STORICO));
                }
            }
            else
            {
                modelSectionPushNotification.list.Add(new SectionPush(string.Empty, TypePushNotfication.IS_LOADING));
            }

            return modelSectionPushNotification;
        }

        /// <summary>
        /// Only subscription cards ask the view whether notifications are enabled; the answer
        /// arrives in CallbackPushAreEnabled.
        /// </summary>
        private void CheckShowPushNotificationOverlaySubscription()
        {
            if (card.isSubscription)
            {
                CheckForShowPushNotificationOverlay();
            }
        }

        private void CheckForShowPushNotificationOverlay()
        {
            iview.AreNotificationsEnabled(CallbackPushAreEnabled);
        }

        /// <summary>
        /// The overlay opens only when the sender is the boolean false and the pushOverlayCounter
        /// setting is 0; a missing key also reads as 0. A sender of any other type does nothing.
        /// </summary>
        private void CallbackPushAreEnabled(object sender, EventArgs e)
        {
            if (sender is bool enabled && enabled == false && IsCounterZero())
            {
                iview.GoToOverlayPushNotificationNotEnabled();
            }
        }
        
        private bool IsCounterZero()
        {
           return ServiceBoot.Instance.GetShareSettings.GetInt("pushOverlayCounter", 0) == 0;
        }	

        private void MostraPopUpOreFree()
        {

        }

        /// <summary>
        /// Runs only for Ore Free cards. It builds the GESTISCI_ORE_FREE model with a load-mode row
        /// of blank labels, which GetDatiOreFree later fills in. It adds a description row when the
        /// dynamic-features config provides one. If the checkOreFree key is missing, TryGetValue
        /// leaves obj at its default, and the null-conditional chain below handles that. Any
        /// exception is logged, and the section may then be missing from sezioni.
        /// </summary>
        private void SetOreFree()
        {
            try
            {
                if (card != null && card.isOreFree)
                {
                    MostraPopUpOreFree();

                    modelGestioneOreFree = new DettaglioFornituraModel("Gestisci Ore Free", TipoSezioneFornitura.GESTISCI_ORE_FREE);
                    sectionGestioneOreFree = new SectionGestioneOreFree("Gestisci Ore Free", "                          ", "                          ", "                          ", "                          ", true);
                    modelGestioneOreFree.list.Add(sectionGestioneOreFree);
                    var obj = new FunzionalitaDinamiche();
                    if (SessionManager.Instance.CheckAppConfigNotNull())
                    {
                        SessionManager.Instance.AppConfig.app.funzionalitaDinamiche.TryGetValue("checkOreFree", out obj);
                    }

                    if (obj?.label?.ContainsKey("labelDetailForniturareFree") ?? false)
                    {
                        var label = new Label();

                        if (SessionManager.Instance.CheckAppConfigNotNull())
                        {
                            obj.label.TryGetValue("labelDetailForniturareFree", out label);
                        }

                        // The description row is added only when the label exists, is not hidden
                        // and has text; it uses the colour from config.
                        if (label != null && !label.hidden && !string.IsNullOrEmpty(label.desc))
                        {
                            sectionDescGestioneOreFree =
                                new SectionGestioneOreFree(true, label.desc, label.color);
                            modelGestioneOreFree.list.Add(sectionDescGestioneOreFree);
                        }
                    }

                    AddSection(TipoSezioneFornitura.GESTISCI_ORE_FREE, modelGestioneOreFree);
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        //INIZIO CESSATE

        private void GetStatoContiCessate()
        {
            if (iview != null)
            {
                iview?.Loader(true);
                try
                {
                    interactorServiziStatoConti.ArchivioBollette(card.contoContrattuale, card.IsFibra, (complete, e) =>
                    {
                        iview?.Loader(false);
                        if (complete is ResponseArchivioBolletta bills)
                        {
                            DettaglioFornituraModel model = BolletteHelper.GetSectionBollette(bills,
                                card.contoContrattuale,
                                card.codiceFornitura, card.commodity);
                            if (model != null)
                            {
                                if (sezioni.ContainsKey(TipoSezioneFornitura.BOLLETTE))
                                {
                                    sezioni.Remove(TipoSezioneFornitura.BOLLETTE);
                                }

                                AddSection(TipoSezioneFornitura.BOLLETTE, model);
                                // An empty model is still stored but not sent, so the view keeps
                                // the header-less bills section it already had.
                                if (model.list.Count > 0)
                                {
                                    iview.UpdateSection(model, listsezioni.IndexOf(TipoSezioneFornitura.BOLLETTE), RELOAD_ALL_SECTION);
                                }
                            }
                        }
                    }, (error, e) =>
                    {
                        if (card.IsFibra)
                        {
                            ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.PopupNoBolletteFibra);
                        }
                        iview?.Loader(false);
                        // The error text is chosen in priority order: the server title and
                        // description from GenericKeyValueCodeModel, then a non-empty string
                        // error, then the default from ErrorServiziNonDisponibileRiprovare.
                        if (error is GenericKeyValueCodeModel model)
                        {
                            ServiceBoot.Instance.GetErrorManager.ShowAlert(
                                ErrorModel.CustomError(model.titolo, model.descrizione, "Chiudi"), HandleEventHandler);
                        }
                        else
                        {
                            string descError = ErrorModel.ErrorServiziNonDisponibileRiprovare().descr;
                            if (error != null && error is string & !string.IsNullOrEmpty(error as string))
                            {
                                descError = error as string;
                            }

                            ServiceBoot.Instance.GetErrorManager.ShowAlert(
                                ErrorModel.CustomError("Attenzione", descError, "Chiudi"), HandleEventHandler);
                        }
                    });
                }
                catch (Exception e)
                {
                    // Only exceptions raised while starting the call end up here. The alert is
                    // skipped if another one is already showing, so two alerts are never stacked.
                    Logger.Log(e);
                    iview?.Loader(false);
                    if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                    {
                        ServiceBoot.Instance.GetErrorManager.ShowAlert(
                            ErrorModel.ErrorServiziNonDisponibile(), HandleEventHandler);
                    }
                }
            }
        }

        /// <summary>
        /// The close handler for every alert raised by GetStatoContiCessate. Non-subscription cards
        /// leave the screen; subscription cards stay on the detail page.
        /// </summary>
        void HandleEventHandler(object sender, EventArgs e)
        {
            if (!card.isSubscription)
                iview.GoToBack();
        }

        #region FasceOree

        /// <summary>
        /// Fills in the Ore Free row that SetOreFree built, and does nothing if that row was never
        /// built. It turns off load mode and writes today's date and the band. The row is removed
        /// and appended again, so it ends up after the description row when one exists. The same
        /// model is registered again and resent whole. With update set, the band comes from the
        /// static Card.UpdateFasciaOdierna instead of card.fasciaOdierna.
        /// </summary>
        private void GetDatiOreFree(bool update = false)
        {
            if (card.isOreFree && sectionGestioneOreFree != null)
            {
                modelGestioneOreFree.list?.Remove(sectionGestioneOreFree);
                sectionGestioneOreFree.isLoadMode = false;
                sectionGestioneOreFree.LabelUpLeft = "Oggi";
                sectionGestioneOreFree.LabelUpRight = "Fascia Ore Free";
                sectionGestioneOreFree.LabelDownLeft =
                    DataFormatter.TodayFormatted(DataFormatter.Today);
                sectionGestioneOreFree.LabelDownRight =
                    DataFormatter.FasciaFormatted(card.fasciaOdierna, card.numeroOreFree);

                if (update)
                {
                    sectionGestioneOreFree.LabelDownRight = DataFormatter.FasciaFormatted
                        (Card.UpdateFasciaOdierna, card.numeroOreFree);
                }

                modelGestioneOreFree.list?.Add(sectionGestioneOreFree);
                AddSection(TipoSezioneFornitura.GESTISCI_ORE_FREE, modelGestioneOreFree);
                iview.UpdateSection(modelGestioneOreFree, listsezioni.IndexOf(TipoSezioneFornitura.GESTISCI_ORE_FREE),
                    RELOAD_ALL_SECTION);
            }
        }

        #endregion

        #region Consumo2G

        /// <summary>
        /// Returns null and changes nothing when the section should not be visible. When it should,
        /// it inserts CONSUMI_2G at position 1 of listsezioni, just after INFO_GENERICHE, which
        /// GetSectionsByCard always puts first. It then fills the single row with the description,
        /// the news text and its visibility from config, and registers the model. An exception is
        /// logged, and null is returned.
        /// </summary>
        private DettaglioFornituraModel SetConsumi2G(bool consumi2GVisible)
        {
            DettaglioFornituraModel model = new DettaglioFornituraModel(SessionManager.Instance.AppConfig.app.consumi2G.consumi2GSection,
                TipoSezioneFornitura.CONSUMI_2G);
            SectionConsumi2G section2G = new SectionConsumi2G();
            if (consumi2GVisible)
            {
                try
                {
                    listsezioni.Insert(1, TipoSezioneFornitura.CONSUMI_2G);
                    section2G.description =
                        SessionManager.Instance.AppConfig.app.consumi2G.descrizioneConsumi;
                    section2G.novita =
                        SessionManager.Instance.AppConfig.app.consumi2G.novitaConsumi;
                    section2G.novitaVisibility =
                        SessionManager.Instance.AppConfig.app.consumi2G.novitaConsumiVisibility;
                    if (sezioni != null)
                    {
                        if (sezioni.ContainsKey(TipoSezioneFornitura.CONSUMI_2G))
                        {
                            sezioni.Remove(TipoSezioneFornitura.CONSUMI_2G);
                        }
                    }
                    // The first AddSection stores the model before the row is added and the second
                    // stores it again afterwards. Both store the same object, so sezioni ends up
                    // holding the filled row.
                    AddSection(TipoSezioneFornitura.CONSUMI_2G, model);
                    model.list.Add(section2G);
                    AddSection(TipoSezioneFornitura.CONSUMI_2G, model);
                    return model;
                }
                catch (Exception e)
                {
                    Logger.Log(e);
                }
            }
            return null;
        }

        /// <summary>
        /// Awaits the precheck for the card's pod and supply code; its boolean decides whether the
        /// 2G section exists at all. The section is sent with row index 0. On the light and gas
        /// path of InitByCard, this is where the screen gets tracked, after isConsumi2GVisibile is
        /// set. If the precheck throws, the error is only logged and nothing is tracked.
        /// </summary>
        public async Task GetConsumi2G()
        {
            try
            {
                bool canGo = await interactorConsumi2G?.GetPrecheck2G(card?.pod, card?.codiceFornitura);

                DettaglioFornituraModel model = SetConsumi2G(canGo);
                isConsumi2GVisibile = canGo;
                if (model != null)
                {
                    iview.UpdateSection(model,
                        listsezioni.IndexOf(TipoSezioneFornitura.CONSUMI_2G), 0);
                }
                Analtycs(null);
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        #endregion


        #region Importi

        /// <summary>
        /// Applies only to cards that are not Ore Free. It asks for the billed amounts of the
        /// supply code. When at least one invoice comes back, the invoices are converted to bills
        /// for the graph, the default graph is turned off and gestures are enabled. An empty list,
        /// the error callback or a thrown exception all fall back to ErrorServiceImporti. A
        /// response of any other type leaves the graph as SetGrafico built it.
        /// </summary>
        private void GraficoImporti()
        {
            if (card != null && !card.isOreFree)
            {
                try
                {
                    interactorServiziStatoConti.GraficoImporti(card.codiceFornitura, (responseImporti, eImpo) =>
                    {
                        if (responseImporti is GraphResponse)
                        {
                            var graphResponse = responseImporti as GraphResponse;
                            if (graphResponse != null && graphResponse.fatture.Count > 0)
                            {
                                sectionGrafico.isGraphDefault = false;
                                sectionGrafico.IsEnableGestureGraph = true;
                                sectionGrafico.listaBolletta =
                                    HelperFattura.ConvertiFattureInBollette(graphResponse.fatture, ((GraphResponse)responseImporti).commodity);
                                iview.UpdateSection(modelSectionGrafico, listsezioni.IndexOf(TipoSezioneFornitura.GRAFICO), RELOAD_ALL_SECTION);
                            }
                            else
                            {
                                ErrorServiceImporti();
                            }
                        }
                    }, (error, eError) => { ErrorServiceImporti(); });
                }
                catch (Exception e)
                {
                    Logger.Log(e);
                    ErrorServiceImporti();
                }
            }
        }

        /// <summary>
        /// Switches the graph to its default rendering, with gestures disabled, and resends the
        /// section. It relies on SetGrafico having created both sectionGrafico and
        /// modelSectionGrafico.
        /// </summary>
        private void ErrorServiceImporti()
        {
            sectionGrafico.IsEnableGestureGraph = false;
            sectionGrafico.isGraphDefault = true;
            iview.UpdateSection(modelSectionGrafico, listsezioni.IndexOf(TipoSezioneFornitura.GRAFICO),
                RELOAD_ALL_SECTION);
        }
        #endregion

        #region Bollette

        /// <summary>
        /// Has three outcomes. A non-empty top-bills list gives one row per bill. A
        /// TopBolletteResponse with no bills gives a message placeholder plus the archive row. No
        /// response, another data type or an exception falls through to UpdateErrorTopbill with the
        /// list hidden, which leaves only the header and the archive link. The return inside the
        /// handled case is what skips that fallback.
        /// </summary>
        private async Task GetBills()
        {
            try
            {
                BaseResponse response =
                    await interactorServiziStatoConti?.GetTopBollette(card.contoContrattuale, card.codiceFornitura, card.commodity);
                if (iview != null && response != null &&
                    response.Data is TopBolletteResponse)
                {
                    TopBolletteResponse topupResponse = response.Data as TopBolletteResponse;
                    if (topupResponse?.listTopBill != null && topupResponse.listTopBill.Count > 0)
                    {
                        DettaglioFornituraModel model =
                            SetInfoTopBollette(topupResponse);
                        iview.UpdateSection(model, listsezioni.IndexOf(TipoSezioneFornitura.BOLLETTE),
                            RELOAD_ALL_SECTION);
                    }
                    else
                    {
                        UpdateErrorTopbill("Presto riceverai la bolletta riferente all’ultimo periodo di consumi.", false);
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
            UpdateErrorTopbill(string.Empty, true);
        }

        /// <summary>
        /// Rebuilds BOLLETTE without bill data, using the given message as placeholder, and sends
        /// it whole. When nascondiTopBollette is true, the placeholder row is left out as well.
        /// </summary>
        private void UpdateErrorTopbill(string msg, bool nascondiTopBollette)
        {
            DettaglioFornituraModel model =
                SetInfoTopBollette(null, msg, nascondiTopBollette);
            iview?.UpdateSection(model, listsezioni.IndexOf(TipoSezioneFornitura.BOLLETTE),
                RELOAD_ALL_SECTION);
        }

        #endregion

        #region Ebox

        /// <summary>
        /// When the money box has an amount but no start date, the contract start date fills both
        /// the start date and the invoice date, so the section still shows a period. Any other
        /// response leaves the eBox placeholder with isLoader true, so CallGetAllEbox keeps doing
        /// nothing.
        /// </summary>
        public async Task GetTopEbox()
        {
            try
            {
                BaseResponse response =
                        await interactorSubscription?.GetTopEbox(card.codiceFornitura, card.pod);
                if (iview != null && response != null && response is ResponseTopEbox)
                {
                    var topEboxResponse = response as ResponseTopEbox;

                    if (string.IsNullOrEmpty(topEboxResponse.moneyBox.cumulativeValidityStartDate) && !string.IsNullOrEmpty(topEboxResponse.moneyBox.cumulativeAmount))
                    {
                        topEboxResponse.moneyBox.cumulativeValidityStartDate = card?.dataInizioFormaContrattuale;
                        topEboxResponse.moneyBox.invoiceIssueDate = card?.dataInizioFormaContrattuale;
                    }

                    DettaglioFornituraModel model = SetTopEbox(topEboxResponse);
                    iview.UpdateSection(model, listsezioni.IndexOf(TipoSezioneFornitura.EBOX), 0);
                    return;
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        #endregion

        #region PianoAttivo

        /// <summary>
        /// The loader is switched off after the await, whatever the result. If the server returns
        /// no last change plan, one is built from card.subscriptionInfo, with cost "-" when it is
        /// empty and a formatted amount otherwise. The plan is then stored, the plan and chart
        /// models are rebuilt, and a "max-label" summary is tracked: maxMonthlyConsumption 150 with
        /// label Base gives "150-Base". Both sections are sent with row 0. Any other response
        /// leaves the loading placeholders in place.
        /// </summary>
        private async Task GetPianoAttivo()
        {
            try
            {
                BaseResponse response =
                        await interactorSubscription?.GetPianoAttivo(card.codiceFornitura, card.pod);
                iview?.Loader(false);
                if (iview != null && response != null && response is ResponseLastPlan)
                {
                    ResponseLastPlan lastPlanResult = response as ResponseLastPlan;

                    if (lastPlanResult.lastChangePlan == null)
                    {
                        lastPlanResult.lastChangePlan = new LastChangePlan();
                        lastPlanResult.lastChangePlan.label = card.subscriptionInfo.label;
                        lastPlanResult.lastChangePlan.planId = card.subscriptionInfo.sfid;
                        lastPlanResult.lastChangePlan.maxMonthlyConsumption =
                            card.subscriptionInfo.maxConsumo;
                        lastPlanResult.lastChangePlan.measureDate = card.subscriptionInfo.dataConsumo;
                        lastPlanResult.lastChangePlan.psmSmart = card.subscriptionInfo.psmSmart;
                        lastPlanResult.lastChangePlan.packageId = card.subscriptionInfo.idPacchetto;
                        lastPlanResult.lastChangePlan.textColor = card.subscriptionInfo.coloreLabel;
                        lastPlanResult.lastChangePlan.threshold = card.subscriptionInfo.soglia;
                        lastPlanResult.lastChangePlan.backgroundColor = card.subscriptionInfo.coloreSfondo;
                        lastPlanResult.lastChangePlan.consumption = card.subscriptionInfo.consumo;
                        lastPlanResult.lastChangePlan.cost= string.IsNullOrEmpty(card.subscriptionInfo.costo) ? "-" : 
                            SubscriptionHelper.FormatDecimalImport(card.subscriptionInfo.costo);
                    }

                    this.lastPlan = lastPlanResult;
                    modelSectionPianoAttivo = SetPianoAttivo(lastPlanResult);
                    modeSectionGraficoCircolare = SetGraficoCircolare(lastPlanResult);

                    string psmInfo =
                        lastPlanResult?.lastChangePlan?.maxMonthlyConsumption + "-" + lastPlanResult?.lastChangePlan?.label;
                    Analtycs(psmInfo);
                    iview.UpdateSection(modelSectionPianoAttivo,
                        listsezioni.IndexOf(TipoSezioneFornitura.PIANO_ATTIVO), 0);
                    iview.UpdateSection(modeSectionGraficoCircolare,
                        listsezioni.IndexOf(TipoSezioneFornitura.GRAFICO_CIRCOLARE), 0);

                    return;
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        /// <summary>
        /// CallGetPlanDetail turns the loader on before calling this, and this method turns it off.
        /// If the plan is missing or its full description is empty, a configured information alert
        /// is shown instead of navigating to the plan detail.
        /// </summary>
        public async Task GetPlanDetail()
        {
            try
            {
                BaseResponse response =
                        await interactorSubscription?.GetPlanDetail(idPianoAttivo,card?.subscriptionInfo?.FuturePsmSmart);
                iview?.Loader(false);
                if (iview != null && response != null && response is ResponsePlanDetail)
                {
                    ResponsePlanDetail detailPlanResult = response as ResponsePlanDetail;

                    if (detailPlanResult.plan == null ||
                        string.IsNullOrEmpty(detailPlanResult.plan.fullDescription))
                    {
                        ConfermaModel modelAlert = new ConfermaModel();
                        modelAlert.Title =
                            SessionManager.Instance.AppConfig.app.subscription.dettaglioPiano.title;
                        modelAlert.SubTitle =
                            SessionManager.Instance.AppConfig.app.subscription.dettaglioPiano.description;
                        modelAlert.FirstButton = string.Empty;
                        modelAlert.SecondButton = string.Empty;
                        modelAlert.HiddenCloseButton = false;
                        modelAlert.HiddenFirstButton = true;
                        modelAlert.ShowCancelButton = false;
                        modelAlert.CloseOnResult = false;
                        iview.ShowAlert(modelAlert);
                        return;
                    }
                    iview.GoToPlanDetail(idPianoAttivo, detailPlanResult);
                    return;
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        #endregion

        #region TopEbox
        /// <summary>
        /// Without a result, returns a loading model (isLoader true) whose only row carries the
        /// description text. With a result, it also fills the dates, the trend text, the subtitle
        /// and the balance. isLoader becomes false only if every one of those steps succeeds; if
        /// one throws, the error is logged and the model stays in loading state. In every case the
        /// row is added, the model is registered and it is returned.
        /// </summary>
        public DettaglioFornituraModel SetTopEbox(ResponseTopEbox result = null)
        {
            DettaglioFornituraModel model = new DettaglioFornituraModel(SessionManager.Instance.AppConfig.app.subscription.eBoxSection, TipoSezioneFornitura.EBOX,true);
            model.isLoader = true;
            SectionEbox modelEbox = new SectionEbox();
            modelEbox.description =
                SessionManager.Instance.AppConfig.app.subscription.eboxDescriptionCell;
            if (result != null)
            {
                try
                {
					// The cap text is stored for TapInfo: "50" becomes "50€", and a missing cap
					// becomes "- ". Once a result has been processed, it is never empty.
					cap = !string.IsNullOrEmpty(card.subscriptionInfo?.cap) ? card.subscriptionInfo?.cap + "€" : "- ";

                    //GET DATA DA inizio accumulo
                    string data = GetFormattedData(result.moneyBox.cumulativeValidityStartDate);
                    modelEbox.dataInizio = data;

                    //GET DATA DA data aggiornmanto
                    string dataInvoice = GetFormattedData(result.moneyBox.invoiceIssueDate);
                    modelEbox.dataAggiornamento = dataInvoice;

                    //Tipo accumulo reale
                    modelEbox.cumulativeTypeIsReal = result.moneyBox.cumulativeTypeIsReal;

                    //GET Saldo giornaliero
                    modelEbox.saldoDinamico =
                        SessionManager.Instance.AppConfig.app.subscription.totalEbox.Replace("{0}",
                            result.summary == null || string.IsNullOrEmpty(result.summary.cumulativeTrend)
                            ? "Zero"
                            : result.summary.cumulativeTrend);

                    //GET SALDO SUBTITLE
                    modelEbox.saldoSubtitle =
                        SessionManager.Instance.AppConfig.app.subscription.totalEboxSubtitle;

                    //GET SALDO
                    BalanceFormatted balance = SubscriptionHelper.FormatBalance(result.moneyBox.cumulativeAmount);

                    modelEbox.saldo = balance;

                    if (sezioni != null)
                    {
                        if (sezioni.ContainsKey(TipoSezioneFornitura.EBOX))
                        {
                            sezioni.Remove(TipoSezioneFornitura.EBOX);
                        }
                    }
                    model.isLoader = false;
                    AddSection(TipoSezioneFornitura.EBOX, model);
                }
                catch (Exception e)
                {
                    Logger.Log(e);
                }
            }
            model.list.Add(modelEbox);
            AddSection(TipoSezioneFornitura.EBOX, model);
            return model;
        }

        /// <summary>
        /// Reads the value with the "dd.MM.yyyy" pattern through DataFormatter.TryParse and writes
        /// it back out in the same pattern. Any exception during parsing or formatting yields an
        /// empty string.
        /// </summary>
        public string GetFormattedData(string data)
        {
            try
            {
                DateTime dataConsumo = DataFormatter.TryParse(data, "dd.MM.yyyy");
                return dataConsumo.ToString("dd.MM.yyyy");
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion


        #region Lettura
        /// <summary>
        /// Works in two phases. First, if DELETE_CACHE_VERIFICA is non-empty, it blanks the
        /// Autolettura subtitle, deletes the cached check for the pod and commodity, and clears the
        /// flag. Then, when init is true or the flag was set, it reloads the reading and builds the
        /// subtitle from window 0. Result TEL01 gives "Ultima telelettura" plus the date. Any other
        /// result with a date gives "Ultima lettura" plus the date. Otherwise the subtitle reads
        /// "Attualmente non disponibile".
        /// </summary>
        private async Task GetLettura(bool init)
        {
            var value_delete_cache_verifica = sharedSetting.GetString("DELETE_CACHE_VERIFICA", true);
            if (!string.IsNullOrEmpty(value_delete_cache_verifica))
            {
                SetTextAutoread(string.Empty);
                await BackgroundRequest.Instance.EliminaCacheVerifica(card.pod, card.commodity);
                sharedSetting.Set("DELETE_CACHE_VERIFICA", string.Empty, true);
            }

            if (init || !string.IsNullOrEmpty(value_delete_cache_verifica))
            {
                BaseResponse response = await interactorBollette?.GetLettura(card.pod, card.commodity);
                string desc = String.Empty;

                // The field is cleared before the checks, so after a failed reload Autolettura
                // finds null instead of the previous reading, and the subtitle is set to the empty
                // desc.
                letturaResponse = null;
                if (response != null && response.Data is LetturaResponse && iview != null &&
                    (response.Data as LetturaResponse).infoLetturaWindow != null &&
                    (response.Data as LetturaResponse).infoLetturaWindow.Count > 0)
                {
                    string dataLettura = (response.Data as LetturaResponse)
                        .infoLetturaWindow[RELOAD_ROW_AUTOREAD].dataLettura;
                    letturaResponse = response.Data as LetturaResponse;

                    if (letturaResponse.infoLetturaWindow[RELOAD_ROW_AUTOREAD].result == "TEL01")
                    {
                        desc = "Ultima telelettura " + (response.Data as LetturaResponse)
                                   .infoLetturaWindow[RELOAD_ROW_AUTOREAD].dataLettura;
                    }
                    else if (!string.IsNullOrEmpty(dataLettura))
                    {
                        desc = "Ultima lettura " + (response.Data as LetturaResponse)
                                   .infoLetturaWindow[RELOAD_ROW_AUTOREAD].dataLettura;
                    }
                    else
                    {
                        desc = "Attualmente non disponibile";
                    }
                    // The reading is now available, so a pending AUTOLETTURA call-to-action that
                    // InitByCard could not serve yet is handled here.
                    NavigateOnCTAClicked();
                }
                SetTextAutoread(desc);
            }
        }
        #endregion

        /// <summary>
        /// The section title is "Gestisci " followed by the configured active-offer text. Without a
        /// response the model stays loading and holds an empty plan row. With a response it stores
        /// the plan id, shows the label or a fallback, formats the cost and adds the renewal
        /// message. Example: label "-" sets isPlanHidden and shows "Informazioni al momento non
        /// disponibili".
        /// </summary>
        public DettaglioFornituraModel SetPianoAttivo(ResponseLastPlan response)
        {
            DettaglioFornituraModel model = new DettaglioFornituraModel(
                "Gestisci " + SessionManager.Instance
                    .AppConfig
                    .app
                    .subscription
                    .offertaAttiva,
                TipoSezioneFornitura.PIANO_ATTIVO);
            model.isLoader = true;
            SectionPianoAttivo modelPianoAttivo = new SectionPianoAttivo();
            if (response != null)
            {
                idPianoAttivo = response.lastChangePlan.planId;
                modelPianoAttivo.nomePiano = string.IsNullOrEmpty(response.lastChangePlan.label) || response.lastChangePlan.label.Equals("-")
                    ? "Informazioni al momento non disponibili" :
                    response.lastChangePlan.label;
                modelPianoAttivo.colorePiano = response.lastChangePlan.backgroundColor;
                modelPianoAttivo.importo =
                    SubscriptionHelper.FormatDecimalImport(response.lastChangePlan.cost);
                modelPianoAttivo.isPlanHidden = string.IsNullOrEmpty(response.lastChangePlan.label) || response.lastChangePlan.label.Equals("-");
                // IsInfoMessageVisbile needs both a future plan and a renewal date. The configured
                // text has its "{0}" replaced by that date.
                if (IsInfoMessageVisbile())
                {
                    string message = string.Empty;
                    SessionManager.Instance.AppConfig.app.subscription.strings.TryGetValue(SessionManager.Instance
                        .AppConfig
                        .app
                        .subscription.Key_labelPianoAttivoInfo, out message);
                    modelPianoAttivo.InfoMessage =
                        message.Replace("{0}",
                            card.subscriptionInfo
                                .DataDecorrenzaRinnovo);
                }

                if (sezioni != null)
                {
                    if (sezioni.ContainsKey(TipoSezioneFornitura.PIANO_ATTIVO))
                    {
                        sezioni.Remove(TipoSezioneFornitura.PIANO_ATTIVO);
                    }
                }
                model.isLoader = false;
                AddSection(TipoSezioneFornitura.PIANO_ATTIVO, model);
            }
            model.list.Add(modelPianoAttivo);
            AddSection(TipoSezioneFornitura.PIANO_ATTIVO, model);
            return model;
        }

        /// <summary>
        /// Builds the circular consumption chart. Without a response it is a loading model with an
        /// empty graph row. With one, it takes the start date, the integer consumption, the monthly
        /// maximum, the threshold colour, the type, and the update and error flags from the plan
        /// and its helpers. The update description comes from the configured strings. sezioni is
        /// read here without a null check.
        /// </summary>
        private DettaglioFornituraModel SetGraficoCircolare(ResponseLastPlan response)
        {
            DettaglioFornituraModel model = new DettaglioFornituraModel(
                SessionManager.Instance.AppConfig.app.subscription.sectionCircularConsumption,
                TipoSezioneFornitura.GRAFICO_CIRCOLARE, true);
            model.isLoader = true;
            SectionGraficoCircolare modelGraph = new SectionGraficoCircolare();
            if (response != null)
            {

                modelGraph.dataAggiornamento =
                    response.lastChangePlan.startDateConsumption;
                modelGraph.consumoAttuale = response.GetIntegerConsumptionPart();

                string defaultDescriptionUpdate = string.Empty;
                SessionManager.Instance.AppConfig.app.subscription.strings.TryGetValue(SessionManager.Instance
                    .AppConfig
                    .app
                    .subscription.Key_labelUpdateCircularChart, out defaultDescriptionUpdate);
                modelGraph.descriptionTop = defaultDescriptionUpdate;
                modelGraph.consumoTotale = response.lastChangePlan.maxMonthlyConsumption;
                modelGraph.coloreSoglia = response.lastChangePlan.threshold;
                modelGraph.consumiSubscriptionType = response.GetConsumiSubscriptionType;

                modelGraph.inUpdate = response.GetInUpdate();
                modelGraph.inError = response.GetInError();
                if (sezioni.ContainsKey(TipoSezioneFornitura.GRAFICO_CIRCOLARE))
                {
                    sezioni.Remove(TipoSezioneFornitura.GRAFICO_CIRCOLARE);
                }

                model.isLoader = false;
                AddSection(TipoSezioneFornitura.GRAFICO_CIRCOLARE, model);
            }
            model.list.Add(modelGraph);
            AddSection(TipoSezioneFornitura.GRAFICO_CIRCOLARE, model);
            return model;
        }

        /// <summary>
        /// Writes desc into the subtitle of the Autolettura row and resends just that row. For
        /// Scegli Tu cards, SetInfoGestisci puts the Scegli Tu row first, which moves Autolettura
        /// to position 1; otherwise it sits at RELOAD_ROW_AUTOREAD, which is 0. Nothing happens
        /// while GESTISCI is not built or has no rows.
        /// </summary>
        private void SetTextAutoread(string desc)
        {
            DettaglioFornituraModel section = GetDataBySection(TipoSezioneFornitura.GESTISCI);
            if (section != null && section.list != null && section.list.Count > 0)
            {
                int position = card.isScegliTu ? 1 : RELOAD_ROW_AUTOREAD;
                SectionGestisci item = section.list[position] as SectionGestisci;
                item.subTitle = desc;
                section.list[position] = item;
                iview.UpdateSection(section, listsezioni.IndexOf(TipoSezioneFornitura.GESTISCI),
                    position);
            }
        }

        /// <summary>
        /// Builds the header row from the address, the description and the colours for the state
        /// and card kind. The description is blanked for supplies in activation, for the EMPTY
        /// state and for subscriptions.
        /// </summary>
        private void SetInfoGeneriche()
        {
            string desc = string.Empty;
            desc = card.descrizione ?? string.Empty;
            
            if (card.GetStatoFornitura == StatoFornituraTipo.IN_ATTIVAZIONE ||
                card.GetStatoFornitura == StatoFornituraTipo.EMPTY || card.isSubscription)
            {
                desc = string.Empty;
            }

            DettaglioFornituraModel model = new DettaglioFornituraModel(string.Empty,
                TipoSezioneFornitura.INFO_GENERICHE);

            SectionIndirizzoDescrizione section = new SectionIndirizzoDescrizione
                (card.GetIndirizzo, desc,
                    GestioneColoreHeaderFornitura.GetColors(card.GetStatoFornitura, card.isSubscription),
                    card.isSubscription);
            model.list.Add(section);
            AddSection(TipoSezioneFornitura.INFO_GENERICHE, model);
        }

        /// <summary>
        /// The rows depend on the card. An active light or gas card gets five: Numero Cliente, POD
        /// or PDR from the commodity, Data di attivazione, Stato di pagamento, Offerta attiva. A
        /// fibre card gets four: Numero Cliente, Data attivazione, Offerta from config, In
        /// abbinamento a. In activation, the labels become Data della richiesta, Tipo di
        /// attivazione and Offerta.
        /// </summary>
        private void SetInfoDettaglio()
        {
            DettaglioFornituraModel model = new DettaglioFornituraModel("Dettaglio fornitura",
                TipoSezioneFornitura.DETTAGLIO_FORNITURA);
            model.list.Add(new SectionDettaglioFornitura("Numero Cliente", card?.codiceFornitura));

            if (!card.IsFibra)
            {
                model.list.Add(new SectionDettaglioFornitura(HelperFornitureDetail.GetPodPdrByCommodity(card?.commodity), card?.pod));
            }

            if (!card.IsFibra)
            {
                model.list.Add(new SectionDettaglioFornitura(card?.GetStatoFornitura != StatoFornituraTipo.IN_ATTIVAZIONE ? "Data di attivazione" : "Data della richiesta", card?.dataAttivazione));
            }
            else
            {
                model.list.Add(new SectionDettaglioFornitura("Data attivazione", card?.dataAttivazione));
            }

            if (card.IsFibra)
            {
                model.list.Add(new SectionDettaglioFornitura("Offerta",
                        SessionManager.Instance.AppConfig.app.fibra.FibraForniture.dettaglioFibra));
            }
            else if (card.GetStatoFornitura == StatoFornituraTipo.IN_ATTIVAZIONE)
            {
                model.list.Add(new SectionDettaglioFornitura("Tipo di attivazione", card?.tipoAttivazione ?? string.Empty));
            }
            else
            {
                model.list.Add(new SectionDettaglioFornitura("Stato di pagamento", card?.descStatoFornituraFromStatoConti ?? string.Empty));
            }

            if (card.IsFibra)
            {
                model.list.Add(new SectionDettaglioFornitura("In abbinamento a", card?.categoriaFornituraCommodity ?? string.Empty));
            }
            else
            {
                string keyFornitura = card?.GetStatoFornitura == StatoFornituraTipo.IN_ATTIVAZIONE
                    ? "Offerta"
                    : "Offerta attiva";

                model.list.Add(new SectionDettaglioFornitura(keyFornitura, card?.offertaAttiva ?? string.Empty));
            }

            AddSection(TipoSezioneFornitura.DETTAGLIO_FORNITURA, model);
        }

        /// <summary>
        /// Only Ore Free cards in activation get this fixed note explaining that the bands can be
        /// changed once the supply is active.
        /// </summary>
        private void SetInfoOreFreeForAttivazione()
        {
            if (card.isOreFree)
            {
                DettaglioFornituraModel model = new DettaglioFornituraModel(string.Empty,
                    TipoSezioneFornitura.INFO_ORE_FREE_ATTIVAZIONE);
                model.list.Add(new SectionInfoOreFree(string.Empty,
                    "Potrai modificare la tua Fascia Base o scegliere la tua Fascia Giornaliera per l’offerta <b>Scegli Tu Ore Free</b> non appena la fornitura sarà attiva"));
                AddSection(TipoSezioneFornitura.INFO_ORE_FREE_ATTIVAZIONE, model);
            }
        }

        /// <summary>
        /// Calls SetOreFree first, so the Ore Free management section exists before the graph. Ore
        /// Free cards get the daily consumption title, the extra constructor flag and the CONSUMI
        /// graph. Other cards get the configured amounts title and the IMPORTI graph. The
        /// placeholder text is shared by the model and its graph row.
        /// </summary>
        private void SetGrafico()
        {
            SetOreFree();

            modelSectionGrafico = new DettaglioFornituraModel(
                card.isOreFree ? "Consumi giornalieri" 
                : SessionManager.Instance.AppConfig.app.importoBolletteSection,
                TipoSezioneFornitura.GRAFICO, card.isOreFree);

            modelSectionGrafico.placeholder = "Il grafico dei costi sarà presto disponibile";
            sectionGrafico = new SectionGrafico(modelSectionGrafico.placeholder, card?.codiceFornitura, card?.commodity,
                card.isOreFree ? SectionGrafico.GraphType.CONSUMI : SectionGrafico.GraphType.IMPORTI, card);
            modelSectionGrafico.list.Add(sectionGrafico);
            AddSection(TipoSezioneFornitura.GRAFICO, modelSectionGrafico);
        }

        /// <summary>
        /// Combines the two status codes into a timeline key. Logistic "00" with technical "00"
        /// gives RichiestaFornituraFibra. "02" with "03" gives RichiestaCompletaFornituraFibra.
        /// Every other pair, including null codes, gives AttivazioneInCorsoFornituraFibra.
        /// </summary>
        private string CalculateFibraState()
        {
            if (card.codiceStato != null && card.codiceStatoFibra != null && card.codiceStato.Equals("00") && card.codiceStatoFibra.Equals("00"))
            {
                return FornitureDetailPresenter.RichiestaFornituraFibra;
            }
            else if (card.codiceStato != null && card.codiceStatoFibra != null && card.codiceStato.Equals("02") && card.codiceStatoFibra.Equals("03"))
            {
                return FornitureDetailPresenter.RichiestaCompletaFornituraFibra;
            }
            else
            {
                return FornitureDetailPresenter.AttivazioneInCorsoFornituraFibra;
            }
        }

        /// <summary>
        /// Builds the activation timeline. The key is codiceStato, or the computed fibre key for
        /// fibre cards, and the steps come from the config timeline of the card's family. Each step
        /// is copied, its tags are filled, and it is given a state relative to the step whose key
        /// matches. For fibre cards a footer row is added at the end. The section is registered
        /// even when the config or the family gives no steps, in which case it has no rows.
        /// </summary>
        private void SetInfoStatoAttivazione()
        {
            string chiave = card.codiceStato != null ? card.codiceStato : string.Empty;
            if (card.IsFibra)
            {
                chiave = CalculateFibraState();
            }
            string famiglia = card.famiglia_tipologia != null ? card.famiglia_tipologia : string.Empty;
            DettaglioFornituraModel model = new DettaglioFornituraModel("Stato di attivazione", TipoSezioneFornitura.STATO_DI_ATTIVAZIONE);
            if (SessionManager.Instance.AppConfig != null && SessionManager.Instance.AppConfig.app != null &&
                SessionManager.Instance.AppConfig.app.timeline != null)
            {
                bool activeStep = false;
                List<SectionStatoDiAttivazione> list = new List<SectionStatoDiAttivazione>();
                List<SectionStatoDiAttivazione> steps = null;
                // Family "3" also marks the model as fibre. Any other value leaves steps null, so
                // no rows are added.
                switch (famiglia)
                {
                    case "1":
                        steps = SessionManager.Instance.AppConfig.app.timeline.Famiglia1;
                        break;
                    case "2":
                        steps = SessionManager.Instance.AppConfig.app.timeline.Famiglia2;
                        break;
                    case "3":
                        steps = SessionManager.Instance.AppConfig.app.timeline.Famiglia3;
                        model.isFibra = true;
                        break;
                }
                if (steps != null)
                {
                    List<SectionStatoDiAttivazione> listFibra = steps.Where(timeline =>
                                           timeline.chiave.ToUpper().Equals(chiave.ToUpper())).ToList();
                    // The starting state is ABILITATO when the key matches some step,
                    // ignoring case, and DISABILITATO when it matches none. The loop below
                    // compares keys case-sensitively.
                    StateItemTimeLine stato = (listFibra != null && listFibra.Count > 0)
                        ? StateItemTimeLine.ABILITATO
                        : StateItemTimeLine.DISABILITATO;

                    // Steps are copied into new objects so the config timeline itself is not
                    // changed. Example: with keys K1, K2, K3 and key K2, step K1 keeps ABILITATO,
                    // K2 becomes ATTIVO, and K3 becomes DISABILITATO because activeStep is already
                    // set. If the key matches no step, every step stays DISABILITATO.
                    foreach (SectionStatoDiAttivazione timeline in steps)
                    {
                        SectionStatoDiAttivazione step = new SectionStatoDiAttivazione();
                        step.categoria = timeline.categoria;
                        step.chiave = timeline.chiave;
                        step.valore = timeline.valore;
                        step.colorActive = timeline.colorActive;
                        step.colorNotActive = timeline.colorNotActive;
                        step.colorRectNotActive = timeline.colorRectNotActive;
                        step.titoloLogistico = timeline.titoloLogistico;
                        step.titoloTecnico = timeline.titoloTecnico;
                        step.descr = string.Empty;
                        step.descrFibra = string.Empty;
                        step.stateItemTimeLine = stato;

                        // TAG_OFFERTA becomes the fibre lead title on fibre cards, and otherwise
                        // the active offer, or a single space when the card has none.
                        if (card.IsFibra)
                        {
                            step.valore = TagManager.ReplaceString(step.valore, TAG.TAG_OFFERTA,
                              SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.title);
                        }
                        else
                        {
                            step.valore = TagManager.ReplaceString(step.valore, TAG.TAG_OFFERTA,
                              string.IsNullOrEmpty(card.offertaAttiva) ? " " : card.offertaAttiva);
                        }

                        if (SessionManager.Instance.datiAnagraficiResponse != null)
                        {
                            step.valore = TagManager.ReplaceString(step.valore, TAG.TAG_NAME, SessionManager.Instance.datiAnagraficiResponse?.name);
                        }

                        // This key comparison is case-sensitive. On fibre cards the logistic or
                        // technical half is blanked when its code is "00", and the title colours
                        // are computed. The colour for the in-progress title is computed last,
                        // because it reads the other two colours.
                        if (timeline.chiave.Equals(chiave))
                        {
                            step.descr = card.descrizione != null ? card.descrizione : string.Empty;
                            step.descr = TagManager.ReplaceString(step.descr, TAG.TAG_NAME, SessionManager.Instance.datiAnagraficiResponse?.name);
                            step.descrFibra = card.descrizioneFibra != null ? card.descrizioneFibra : string.Empty;
                            if (card.IsFibra)
                            {
                                if (card.codiceStato == "00")
                                {
                                    step.titoloLogistico = string.Empty;
                                    step.descr = string.Empty;
                                }
                                if (card.codiceStatoFibra == "00")
                                {
                                    step.titoloTecnico = string.Empty;
                                    step.descrFibra = string.Empty;
                                }

                                step.colorTitoloLogistico = CalculateColorLog(card);
                                step.colorTitoloTecnico = CalculateColorTechcard(card);
                                step.colorTitoloAttivazioneInCorso = CalculateColorAttivazione(step);
                            }
                            step.stateItemTimeLine = StateItemTimeLine.ATTIVO;
                            activeStep = true;
                        }
                        else
                        {
                            if (activeStep)
                            {
                                step.stateItemTimeLine = StateItemTimeLine.DISABILITATO;
                            }
                        }

                        // When the request is complete, the in-progress step gets the descriptions
                        // and colours and ATTIVO_COMPLETATO. This overrides whatever state the
                        // steps above gave it.
                        if (timeline.chiave.Equals(AttivazioneInCorsoFornituraFibra) && chiave.Equals(RichiestaCompletaFornituraFibra))
                        {
                            step.descr = card.descrizione != null ? card.descrizione : string.Empty;
                            step.descr = TagManager.ReplaceString(step.descr, TAG.TAG_NAME, SessionManager.Instance.datiAnagraficiResponse?.name);
                            step.descrFibra = card.descrizioneFibra != null ? card.descrizioneFibra : string.Empty;

                            if (card.IsFibra)
                            {
                                if (card.codiceStato == "00")
                                {
                                    step.titoloLogistico = string.Empty;
                                    step.descr = string.Empty;
                                }
                                if (card.codiceStatoFibra == "00")
                                {
                                    step.titoloTecnico = string.Empty;
                                    step.descrFibra = string.Empty;
                                }

                                step.colorTitoloLogistico = CalculateColorLog(card);
                                step.colorTitoloTecnico = CalculateColorTechcard(card);
                                step.colorTitoloAttivazioneInCorso = CalculateColorAttivazione(step);

                            }
                            step.stateItemTimeLine = StateItemTimeLine.ATTIVO_COMPLETATO;
                        }


                        // The completed-request step stays ATTIVO but loses its descriptions and
                        // title colours; those are now shown on the in-progress step.
                        if (timeline.chiave.Equals(RichiestaCompletaFornituraFibra) && chiave.Equals(RichiestaCompletaFornituraFibra))
                        {
                            step.descr = string.Empty;
                            step.descrFibra = string.Empty;
                            step.colorTitoloLogistico = string.Empty;
                            step.colorTitoloTecnico = string.Empty;
                            step.stateItemTimeLine = StateItemTimeLine.ATTIVO;
                        }

                        // On fibre cards, ABILITATO and DISABILITATO steps show no titles and no
                        // descriptions.
                        if (step.stateItemTimeLine == StateItemTimeLine.DISABILITATO ||
                            step.stateItemTimeLine == StateItemTimeLine.ABILITATO)
                        {
                            if (card.IsFibra)
                            {
                                step.titoloLogistico = string.Empty;
                                step.descr = string.Empty;
                                step.titoloTecnico = string.Empty;
                                step.descrFibra = string.Empty;
                            }
                        }

                        step.isFooter = false;
                        list.Add(step);
                    }
                    // Fibre timelines end with a footer row whose text comes from the fibre
                    // config.
                    if (card.IsFibra)
                    {
                        SectionStatoDiAttivazione footer = new SectionStatoDiAttivazione();
                        footer.isFooter = true;
                        footer.descrizioneFooter = SessionManager.Instance.AppConfig.app.fibra.descrizioneFooterAttivazione;
                        list.Add(footer);
                    }
                    model.list.AddRange(list);
                }
            }
            AddSection(TipoSezioneFornitura.STATO_DI_ATTIVAZIONE, model);
        }

        /// <summary>
        /// Maps the logistic code to a colour: "01" orange, "02" green, "03" red, and empty for
        /// anything else, including null.
        /// </summary>
        private string CalculateColorLog(Card card)
        {
            switch (card.codiceStato)
            {
                case "01":
                    return ColorApp.ORANGE_DARK;
                case "02":
                    return ColorApp.GREEN;
                case "03":
                    return ColorApp.RED_DARK;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps the technical code to a colour. Unlike the logistic mapping, green is "03" here and
        /// red covers both "02" and "04"; "01" is orange and anything else is empty.
        /// </summary>
        private string CalculateColorTechcard(Card card)
        {
            switch (card.codiceStatoFibra)
            {
                case "01":
                    return ColorApp.ORANGE_DARK;
                case "02":
                    return ColorApp.RED_DARK;
                case "04":
                    return ColorApp.RED_DARK;
                case "03":
                    return ColorApp.GREEN;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gives orange when one colour is orange and the other is orange, green or empty. Gives
        /// red when one is red and the other is any of the four. Since &amp;&amp; binds tighter
        /// than ||, each half of a condition is a pair test. Examples: logistic red with technical
        /// orange gives red; green with green matches neither test and gets the final orange; empty
        /// with empty also gives orange. Both colours have to be non-null.
        /// </summary>
        private string CalculateColorAttivazione(SectionStatoDiAttivazione attivazione)
        {
            if (attivazione.colorTitoloLogistico.Equals(ColorApp.ORANGE_DARK) &&
                       (attivazione.colorTitoloTecnico.Equals(ColorApp.ORANGE_DARK) ||
                       attivazione.colorTitoloTecnico.Equals(ColorApp.GREEN)
                        || attivazione.colorTitoloTecnico.Equals(string.Empty)) ||
                       attivazione.colorTitoloTecnico.Equals(ColorApp.ORANGE_DARK) &&
                       (attivazione.colorTitoloLogistico.Equals(ColorApp.ORANGE_DARK) ||
                       attivazione.colorTitoloLogistico.Equals(ColorApp.GREEN) ||
                       attivazione.colorTitoloLogistico.Equals(string.Empty)))
            {
                return ColorApp.ORANGE_DARK;
            }
            else if ((attivazione.colorTitoloLogistico.Equals(ColorApp.RED_DARK)) &&
                    (attivazione.colorTitoloTecnico.Equals(ColorApp.ORANGE_DARK) ||
                     attivazione.colorTitoloTecnico.Equals(ColorApp.GREEN) ||
                     attivazione.colorTitoloTecnico.Equals(ColorApp.RED_DARK) ||
                     attivazione.colorTitoloTecnico.Equals(string.Empty))
                     || (attivazione.colorTitoloTecnico.Equals(ColorApp.RED_DARK) &&
                     (attivazione.colorTitoloLogistico.Equals(ColorApp.ORANGE_DARK) ||
                     attivazione.colorTitoloLogistico.Equals(ColorApp.GREEN)
                     || attivazione.colorTitoloLogistico.Equals(ColorApp.RED_DARK) ||
                     attivazione.colorTitoloLogistico.Equals(string.Empty))))
            {
                return ColorApp.RED_DARK;
            }

            return ColorApp.ORANGE_DARK;
        }

        /// <summary>
        /// Builds the management rows: an optional Scegli Tu row first, then Autolettura, payment
        /// method, web bill, bill correction and instalments. The Scegli Tu row appears only for
        /// Scegli Tu cards that are not in activation, and it shifts every later row down by one,
        /// which SetTextAutoread accounts for.
        /// </summary>
        private void SetInfoGestisci()
        {
            DettaglioFornituraModel model = new DettaglioFornituraModel("Gestisci", TipoSezioneFornitura.GESTISCI);
            string descGestionePayment = card.GetDescrizionePaymentType();
            string descBollettaWeb = card.isBollettaWebActivated ? "Attiva" : "Non attiva";

            if (card.isScegliTu && card.GetStatoFornitura != StatoFornituraTipo.IN_ATTIVAZIONE)
            {
                model.list.Add(new SectionGestisci(SectionGestisci.Icona.SCEGLI_TU, "Visualizza il tuo piano attivo", "Qui puoi cambiare gratis il tuo piano"));
            }

            model.list.Add(new SectionGestisci(SectionGestisci.Icona.AUTOLETTURA, "Autolettura", string.Empty));
            model.list.Add(new SectionGestisci(SectionGestisci.Icona.MODALITA_PAGAMENTO, "Modalità di pagamento", descGestionePayment));
            model.list.Add(new SectionGestisci(SectionGestisci.Icona.BOLLETTA_WEB, "Bolletta web", descBollettaWeb));
            model.list.Add(new SectionGestisci(SectionGestisci.Icona.RETTIFICA, "Rettifica bolletta", "Verifica le tue bollette"));
            model.list.Add(new SectionGestisci(SectionGestisci.Icona.RATEIZZA, "Rateizza bolletta", "Crea piano di rientro"));
            AddSection(TipoSezioneFornitura.GESTISCI, model);
        }

        /// <summary>
        /// Ceased subscriptions keep only the instalments row. Active subscriptions also get plan
        /// change, receipt e-mail and payment method, in that order.
        /// </summary>
        private void SetInfoGestisciSubscription(bool isCessata)
        {
            DettaglioFornituraModel model = new DettaglioFornituraModel("Gestisci", TipoSezioneFornitura.GESTISCI);
            string descGestionePayment = card.GetDescrizionePaymentType();

            if (isCessata)
            {
                model.list.Add(new SectionGestisci(SectionGestisci.Icona.RATEIZZA, "Rateizza bolletta", "Crea piano di rientro"));
            }
            else {
                model.list.Add(new SectionGestisci(SectionGestisci.Icona.CAMBIA_PIANO, "Cambia piano", "Scegli il piano più adatto a te"));
                model.list.Add(new SectionGestisci(SectionGestisci.Icona.INDIRIZZO_EMAIL, "Indirizzo e-mail di recapito", "Gestisci l'e-mail delle ricevute mensili"));
                model.list.Add(new SectionGestisci(SectionGestisci.Icona.MODALITA_PAGAMENTO, "Modalità di pagamento", descGestionePayment));
                model.list.Add(new SectionGestisci(SectionGestisci.Icona.RATEIZZA, "Rateizza bolletta", "Crea piano di rientro"));               
            }

            AddSection(TipoSezioneFornitura.GESTISCI, model);
        }

        /// <summary>
        /// Subscription cards that are not RVC are titled "Bollette e ricevute", and everything
        /// else "Bollette". A ceased supply gets no rows at all. Otherwise the rows are a header,
        /// then either one row per bill or a placeholder, then the archive row; nascondiArchivio
        /// drops the middle part. Example: three bills give five rows.
        /// </summary>
        private DettaglioFornituraModel SetInfoTopBollette(TopBolletteResponse topBollette = null, string placeholder = "", bool nascondiArchivio = false)
        {
            DettaglioFornituraModel model = new DettaglioFornituraModel(
                card.isSubscription && !card.isRvc ? "Bollette e ricevute" : "Bollette",
                TipoSezioneFornitura.BOLLETTE, card.isSubscription && !card.isRvc);

            model.placeholder = placeholder;

            if (card.GetStatoFornitura != StatoFornituraTipo.CESSATA)
            {
                model.list.Add(new SectionBollette(
                    card.isSubscription && !card.isRvc ? "Bollette e ricevute" : "Bollette",
                    TypeBollette.HEADER));

                if (!nascondiArchivio)
                {
                    if (topBollette != null && topBollette.listTopBill != null)
                    {
                        for (int i = 0; i < topBollette.listTopBill.Count; i++)
                        {
                            var bolletta = topBollette.listTopBill[i];
                            model.list.Add(new SectionBollette(bolletta));
                        }
                    }
                    else
                    {
                        model.list.Add(new SectionBollette(model.placeholder, TypeBollette.PLACEHOLDER));
                    }
                }
                model.list.Add(new SectionBollette("Archivio bollette",
                        TypeBollette.STORICO));
            }

            if (sezioni.ContainsKey(TipoSezioneFornitura.BOLLETTE))
            {
                sezioni.Remove(TipoSezioneFornitura.BOLLETTE);
            }
            AddSection(TipoSezioneFornitura.BOLLETTE, model);
            return model;
        }

        /// <summary>
        /// Creates the dictionary on first use and replaces any existing entry for the type, so a
        /// section can be rebuilt any number of times without a duplicate-key exception.
        /// </summary>
        private void AddSection(TipoSezioneFornitura tipoSezione, DettaglioFornituraModel model)
        {
            if (sezioni == null)
            {
                sezioni = new Dictionary<TipoSezioneFornitura, DettaglioFornituraModel>();
            }

            if (sezioni.ContainsKey(tipoSezione))
            {
                sezioni.Remove(tipoSezione);
            }
            sezioni.Add(tipoSezione, model);
        }

        /// <summary>
        /// With &amp;&amp; binding tighter than ||, this reads: not ceased and not in activation,
        /// or a subscription, or fibre. A ceased gas supply returns false; a ceased subscription or
        /// a fibre supply in activation returns true.
        /// </summary>
        public bool IsEditFornituraVisible()
        {
            if (card.GetStatoFornitura != StatoFornituraTipo.CESSATA
                && card.GetStatoFornitura != StatoFornituraTipo.IN_ATTIVAZIONE || card.isSubscription || card.IsFibra)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// These three getters read one colour each from the palette GestioneColoreHeaderFornitura
        /// picks for the current state and card kind.
        /// </summary>
        public string GetColorTitleSection()
        {
            return GestioneColoreHeaderFornitura.GetColors(card.GetStatoFornitura, card.isSubscription).coloreTitolo;
        }

        public string GetColorHeaderSection()
        {
            return GestioneColoreHeaderFornitura.GetColors(card.GetStatoFornitura, card.isSubscription)
                .coloreSfondoHeader;
        }

        public string GetColorRinominaButton()
        {
            return GestioneColoreHeaderFornitura.GetColors(card.GetStatoFornitura, card.isSubscription).coloreRinomina;
        }

        public string GetTitleSection()
        {
            return card.GetAlias;
        }

        public string GetRinominaLabelSection()
        {
            return "Rinomina";
        }

        /// <summary>
        /// Appends the section order for the card and hands it to the view; the list is not cleared
        /// first. INFO_GENERICHE always comes first, and an unlisted state adds nothing after it.
        /// The resulting order decides the positions that every later UpdateSection call computes
        /// with IndexOf.
        /// </summary>
        private void GetSectionsByCard()
        {
            listsezioni.Add(TipoSezioneFornitura.INFO_GENERICHE);

            switch (card.GetStatoFornitura)
            {
                case StatoFornituraTipo.IN_ATTIVAZIONE:
                    listsezioni.Add(TipoSezioneFornitura.DETTAGLIO_FORNITURA);
                    if (card != null && card.isOreFree)
                    {
                        listsezioni.Add(TipoSezioneFornitura.INFO_ORE_FREE_ATTIVAZIONE);
                    }

                    listsezioni.Add(TipoSezioneFornitura.STATO_DI_ATTIVAZIONE);
                    break;
                case StatoFornituraTipo.ATTIVA:
                    if (card.isRvc)
                    {
                        listsezioni.Add(TipoSezioneFornitura.BOLLETTE);
                        listsezioni.Add(TipoSezioneFornitura.GESTISCI);
                        listsezioni.Add(TipoSezioneFornitura.DETTAGLIO_FORNITURA);
                    }
                    else if (card.isSubscription)
                    {
                        listsezioni.Add(TipoSezioneFornitura.PIANO_ATTIVO);
                        listsezioni.Add(TipoSezioneFornitura.GRAFICO_CIRCOLARE);
                        listsezioni.Add(TipoSezioneFornitura.PUSH_NOTIFICATION);
                        listsezioni.Add(TipoSezioneFornitura.EBOX);
                        listsezioni.Add(TipoSezioneFornitura.BOLLETTE);
                        listsezioni.Add(TipoSezioneFornitura.GESTISCI);
                        listsezioni.Add(TipoSezioneFornitura.DETTAGLIO_FORNITURA);
                    }
                    else if (!card.IsFibra)
                    {
                        if (card != null && card.isOreFree)
                        {
                            listsezioni.Add(TipoSezioneFornitura.GESTISCI_ORE_FREE);
                            listsezioni.Add(TipoSezioneFornitura.GRAFICO);
                            listsezioni.Add(TipoSezioneFornitura.BOLLETTE);
                            listsezioni.Add(TipoSezioneFornitura.GESTISCI);
                            listsezioni.Add(TipoSezioneFornitura.DETTAGLIO_FORNITURA);
                        }
                        else
                        {
                            listsezioni.Add(TipoSezioneFornitura.BOLLETTE);
                            listsezioni.Add(TipoSezioneFornitura.GRAFICO);
                            listsezioni.Add(TipoSezioneFornitura.GESTISCI);
                            listsezioni.Add(TipoSezioneFornitura.DETTAGLIO_FORNITURA);
                        }
                    }
                    else
                    {
                        listsezioni.Add(TipoSezioneFornitura.BOLLETTE);
                        listsezioni.Add(TipoSezioneFornitura.DETTAGLIO_FORNITURA);
                    }
                    break;
                // A ceased subscription lists every subscription section except the plan; a ceased
                // light or gas supply lists only the bills.
                case StatoFornituraTipo.CESSATA:
                    if (card.isSubscription)
                    {
                        listsezioni.Add(TipoSezioneFornitura.GRAFICO_CIRCOLARE);
                        listsezioni.Add(TipoSezioneFornitura.PUSH_NOTIFICATION);
                        listsezioni.Add(TipoSezioneFornitura.EBOX);
                        listsezioni.Add(TipoSezioneFornitura.BOLLETTE);
                        listsezioni.Add(TipoSezioneFornitura.GESTISCI);
                        listsezioni.Add(TipoSezioneFornitura.DETTAGLIO_FORNITURA);
                    }
                    else
                    {
                        listsezioni.Add(TipoSezioneFornitura.BOLLETTE);
                    }
                    break;
                // These states follow the same rules as ATTIVA, except that plain light and gas
                // cards put GRAFICO before BOLLETTE here, while ATTIVA puts it after.
                case StatoFornituraTipo.SOSPESA:
                case StatoFornituraTipo.RIDOTTA:
                    if (card.isRvc)
                    {
                        listsezioni.Add(TipoSezioneFornitura.BOLLETTE);
                        listsezioni.Add(TipoSezioneFornitura.GESTISCI);
                        listsezioni.Add(TipoSezioneFornitura.DETTAGLIO_FORNITURA);
                    }
                    else if (card.isSubscription)
                    {
                        listsezioni.Add(TipoSezioneFornitura.PIANO_ATTIVO);
                        listsezioni.Add(TipoSezioneFornitura.GRAFICO_CIRCOLARE);
                        listsezioni.Add(TipoSezioneFornitura.PUSH_NOTIFICATION);
                        listsezioni.Add(TipoSezioneFornitura.EBOX);
                        listsezioni.Add(TipoSezioneFornitura.BOLLETTE);
                        listsezioni.Add(TipoSezioneFornitura.GESTISCI);
                        listsezioni.Add(TipoSezioneFornitura.DETTAGLIO_FORNITURA);
                    }
                    else if (card.IsFibra)
                    {
                        listsezioni.Add(TipoSezioneFornitura.BOLLETTE);
                        listsezioni.Add(TipoSezioneFornitura.DETTAGLIO_FORNITURA);
                    }
                    else if (card != null && card.isOreFree)
                    {
                        listsezioni.Add(TipoSezioneFornitura.GESTISCI_ORE_FREE);
                        listsezioni.Add(TipoSezioneFornitura.GRAFICO);
                        listsezioni.Add(TipoSezioneFornitura.BOLLETTE);
                        listsezioni.Add(TipoSezioneFornitura.GESTISCI);
                        listsezioni.Add(TipoSezioneFornitura.DETTAGLIO_FORNITURA);
                    }
                    else
                    {
                        listsezioni.Add(TipoSezioneFornitura.GRAFICO);
                        listsezioni.Add(TipoSezioneFornitura.BOLLETTE);
                        listsezioni.Add(TipoSezioneFornitura.GESTISCI);
                        listsezioni.Add(TipoSezioneFornitura.DETTAGLIO_FORNITURA);
                    }
                    break;
            }
            iview.GetSezioni(listsezioni);
            return;
        }

        /// <summary>
        /// Returns null when the type has no entry or the dictionary has not been created yet.
        /// </summary>
        public DettaglioFornituraModel GetDataBySection(TipoSezioneFornitura tipoSezione)
        {
            DettaglioFornituraModel model = null;
            if (sezioni != null && sezioni.ContainsKey(tipoSezione))
            {
                sezioni.TryGetValue(tipoSezione, out model);
            }

            return model;
        }

        /// <summary>
        /// Shows the generic error with no callbacks, unless another alert is already visible.
        /// </summary>
        private void ErrorGeneric()
        {
            ErrorModel error = ErrorModel.ErrorGeneric();
            if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(error, null, null);
            }
        }

        /// <summary>
        /// A null item does nothing. The PDF bytes are downloaded between loader calls, and the
        /// viewer opens only when data arrived, with the file name taken from the RiepilogoSintesi
        /// config entry.
        /// </summary>
        public async Task MultibillSelected(Bolletta item)
        {
            if (item != null)
            {
                iview.Loader(true);
                byte[] data = await DownloadService.DownloadPDFBolletta(TipoSectionDocumentoBolletta.PDF_MULTIBILL, item);
                iview.Loader(false);

                if (data != null & data != null)
                {
                    string name = FormatterHelper.GetFormattedStringFromConfig("RiepilogoSintesi", null);
                    iview.GoToPdf(data, name);
                }
            }
        }

        /// <summary>
        /// Dispatches a tapped row by its section type. ClickManager.CanClick is checked first with
        /// this presenter's string as key, and a refusal drops the tap. Bills rows open the archive
        /// or a bill detail. The 2G row opens consumptions. The Ore Free row is checked against its
        /// disservice entry and then confirmed by OkSap. Gestisci rows pass a disservice check
        /// before navigating.
        /// </summary>
        public void ItemSelected(SezioneDettaglioFornitura item)
        {
            if (!ClickManager.CanClick(this.ToString()))
            {
                return;
            }

            if (item != null && item is SectionBollette && iview != null && card != null)
            {
                SectionBollette sectionBolletta = item as SectionBollette;
                if (TypeBollette.STORICO == sectionBolletta.typeBollette)
                {
                    // DisserviceControlAndWarning shows its warning when the service is flagged;
                    // its callback opens support. The archive opens only when it returns false.
                    if (!Models.AppConfig.Functionality.DisserviceControlAndWarning("archivioBollette".ToLower(), true, (sender, e) =>
                    {
                        iview.GoToSupport();
                    }))
                    {
                        iview.GoToStorico(card?.contoContrattuale);
                    }
                }
                else if (sectionBolletta.typeBollette == TypeBollette.DETAIL)
                {
                    if (sectionBolletta.bolletta != null)
                    {
                        // Only bills that come from the top list are tracked, and by kind:
                        // receipt, instalment, or a plain bill tracked as an archive detail.
                        if (sectionBolletta.isFromTopBills)
                        {
                            if (sectionBolletta.bolletta.IsRicevuta())
                            {
                                ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.dettaglioRicevuta);
                            }
                            else if (sectionBolletta.bolletta.IsRata())
                            {
                                ConstantAnalytics.RootFornitureTrackState(ConstantAnalytics.TypeTrackFornitura.PIANO_DI_RIENTRO_RATA);
                            }
                            else
                            {
                                ConstantAnalytics.RootFornitureTrackState(ConstantAnalytics.TypeTrackFornitura.DETAIL_STORICO);
                            }
                        }
                        iview.GoToDettaglioBolletta(sectionBolletta.bolletta);
                    }
                    else
                    {
                        ErrorGeneric();
                    }
                }
            }
            else if (item is SectionConsumi2G && iview != null)
            {
                Check2GConsumption();

            }
            else if (item is SectionGestioneOreFree && iview != null && card != null)
            {
                if (card.isOreFree)
                {
                    // When the gestisciOreFree disservice entry is closed, its configured message
                    // is shown instead. Otherwise OkSap confirms access before the management
                    // screen opens.
                    Models.AppConfig.Functionality template = Models.AppConfig.Functionality.DisserviceRecoveryObj("gestisciOreFree");
                    if (template != null && template.isClosed)
                    {
                        var alert = new ConfermaModel();
                        alert.UniqueId = false;
                        alert.Title = template.titleMessage;
                        alert.SubTitle = template.bodyMessage;
                        alert.FirstButton = "";
                        alert.SecondButton = "";
                        alert.HiddenCloseButton = false;
                        alert.HiddenFirstButton = true;
                        alert.ShowCancelButton = false;
                        alert.CloseOnResult = false;
                        iview.ShowAlert(alert);

                        return;
                    }
                    OkSap().ContinueWith(ct => { });
                }
            }
            else if (item is SectionGestisci && iview != null && card != null)
            {
                // Maps the icon to its lowercase disservice key. Autolettura, and the icons that
                // have their own checks further down, keep the default autolettura key.
                string key = "AUTOLETTURA".ToLower();
                if ((item as SectionGestisci).icona == SectionGestisci.Icona.MODALITA_PAGAMENTO)
                {
                    key = "MMP".ToLower();
                }
                else if ((item as SectionGestisci).icona == SectionGestisci.Icona.BOLLETTA_WEB)
                {
                    key = "BOLLETTAWEB".ToLower();
                }
                else if ((item as SectionGestisci).icona == SectionGestisci.Icona.RETTIFICA)
                {
                    key = "RETTIFICA".ToLower();
                }
                else if ((item as SectionGestisci).icona == SectionGestisci.Icona.RATEIZZA)
                {
                    key = "RATEIZZA".ToLower();
                }
                else if ((item as SectionGestisci).icona == SectionGestisci.Icona.INDIRIZZO_EMAIL)
                {
                    key = "modificaEmailRicevuta".ToLower();
                }

                if ((item as SectionGestisci).icona == SectionGestisci.Icona.CAMBIA_PIANO)
                {
                    //Aggiunto caso cambiaPiano in case di diservice
                    Models.AppConfig.Functionality templateDisservice = Models.AppConfig.Functionality.DisserviceRecoveryObj("cambiaPiano");
                    // Plan change uses its own cambiaPiano disservice entry; if that entry is
                    // closed, its message is shown and the flow does not start.
                    if (templateDisservice != null && templateDisservice.isClosed)
                    {
                        var alert = new ConfermaModel();
                        alert.UniqueId = false;
                        alert.Title = templateDisservice.titleMessage;
                        alert.SubTitle = templateDisservice.bodyMessage;
                        alert.FirstButton = "";
                        alert.SecondButton = "";
                        alert.HiddenCloseButton = false;
                        alert.HiddenFirstButton = true;
                        alert.ShowCancelButton = false;
                        alert.CloseOnResult = false;
                        iview.ShowAlert(alert);

                        return;
                    }

                    iview.GoToChangePlanFlow();
                }
                else if ((item as SectionGestisci).icona == SectionGestisci.Icona.SCEGLI_TU)
                {
                    // The Scegli Tu disservice entry is chosen per platform: scegliTuIos on iOS,
                    // scegliTuAndroid elsewhere.
                    Models.AppConfig.Functionality templateDisservice = ServiceBoot.Instance.GetDevice.OS == Constants.iOS ?
                        Models.AppConfig.Functionality.DisserviceRecoveryObj("scegliTuIos") : Models.AppConfig.Functionality.DisserviceRecoveryObj("scegliTuAndroid");

                    if (templateDisservice != null && templateDisservice.isClosed)
                    {
                        var alert = new ConfermaModel();
                        alert.UniqueId = false;
                        alert.Title = templateDisservice.titleMessage;
                        alert.SubTitle = templateDisservice.bodyMessage;
                        alert.FirstButton = "";
                        alert.SecondButton = "";
                        alert.HiddenCloseButton = false;
                        alert.HiddenFirstButton = true;
                        alert.ShowCancelButton = false;
                        alert.CloseOnResult = false;
                        iview.ShowAlert(alert);

                        return;
                    }


                    // The Scegli Tu check is started with step "Verifica" and the fiscal code from
                    // the session's personal data, without being awaited.
                    CambioPianoScegliTu(card?.codiceFornitura, "Verifica", SessionManager.Instance.datiAnagraficiResponse.cf)
                        .ContinueWith(ct => { });
                }
                else if (!Models.AppConfig.Functionality.DisserviceControlAndWarning(key, true, (sender, e) =>
                {
                    iview.GoToSupport();
                }))
                {
                    // On Ore Free cards, Autolettura and Rettifica skip their own branches and
                    // reach the last one, which shows a fixed message saying the offer does not
                    // allow that operation.
                    if (!card.isOreFree && (item as SectionGestisci).icona == SectionGestisci.Icona.AUTOLETTURA)
                    {
                        Autolettura();
                    }
                    else if ((item as SectionGestisci).icona == SectionGestisci.Icona.INDIRIZZO_EMAIL)
                    {
                        ModificaEmailRecapitoRicevuta();
                    }
                    else if ((item as SectionGestisci).icona == SectionGestisci.Icona.MODALITA_PAGAMENTO)
                    {
                        iview.GoToLandingPageModPag();
                    }
                    else if ((item as SectionGestisci).icona == SectionGestisci.Icona.BOLLETTA_WEB)
                    {
                        iview.GoToLandingPageBollettaWeb();
                    }
                    else if ((item as SectionGestisci).icona == SectionGestisci.Icona.RATEIZZA)
                    {
                        // Instalments open a magenta web view titled Rateizzazione, configured
                        // with the supply code.
                        var webSettings = new SFWebViewSettings(SectionColor.MAGENTA, "Rateizzazione");
                        var containerUrlSfWebview = new SalesForceContainer(6, webSettings);
                        containerUrlSfWebview.ConfigRateizzaBolletta(card.codiceFornitura);
                        iview.GoToRateizzaBolletta(containerUrlSfWebview);
                    }
                    else if (!card.isOreFree && (item as SectionGestisci).icona == SectionGestisci.Icona.RETTIFICA)
                    {
                        iview.GoToRettificaBolletta();

                    }
                    else if (card.isOreFree && !ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                    {
                        string msg = (item as SectionGestisci).icona == SectionGestisci.Icona.AUTOLETTURA ?
                                            "Per l’offerta che hai sottoscritto non è prevista la possibilità di comunicare la lettura" :
                                            "Per l’offerta che hai sottoscritto non è prevista la possibilità di richiedere la rettifica della bolletta";
                        ServiceBoot.Instance.GetErrorManager.ShowAlert(new ErrorModel("Attenzione", msg, "ok", string.Empty, string.Empty), null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the 2G consumption detail with no data; the loader is shown and hidden immediately
        /// before that.
        /// </summary>
        private void Check2GConsumption()
        {
            iview.Loader(true);
            iview.Loader(false);
            iview.GoToDettaglioConsumi2G(null);
        }

        /// <summary>
        /// Checks with the session for the card's contract account and pod, and opens Ore Free
        /// management only on true. A false result just hides the loader.
        /// </summary>
        private async Task OkSap()
        {
            iview?.Loader(true);
            bool response = await SessionManager.Instance
                .OkSap(card?.contoContrattuale, card?.pod, true);
            iview?.Loader(false);

            if (response)
            {
                iview?.GoToGestisciOreFree();
            }
        }

        /// <summary>
        /// The web-view title comes from the subscription strings; if the key is missing,
        /// TryGetValue leaves it at its default. The container is then configured with the supply
        /// code.
        /// </summary>
        private void ModificaEmailRecapitoRicevuta()
        {
            string titoloSfdcEmailRecapitoRicevute = string.Empty;
            SessionManager.Instance.AppConfig.app.subscription.strings.TryGetValue(SessionManager.Instance.AppConfig
                .app.subscription.Key_titoloSfdcEmailRecapitoRicevute,
                out titoloSfdcEmailRecapitoRicevute);

            var webSettings = new SFWebViewSettings(SectionColor.MAGENTA, titoloSfdcEmailRecapitoRicevute);
            var containerUrlSfWebview = new SalesForceContainer(7, webSettings);
            containerUrlSfWebview.ConfigModificaEmailRecapitoRicevuta(card.codiceFornitura);
            iview.GoToModificaEmailRecapitoRicevuta(containerUrlSfWebview);
        }

        /// <summary>
        /// Three cases. A reading whose window-0 result is anything but "OK" gives an alert:
        /// TagManager splits the result's description into title and text, with "Attenzione" as the
        /// default title. No reading at all gives "Impossibile completare l'operazione." An "OK"
        /// reading opens the reading form web view for the supply code.
        /// </summary>
        private void Autolettura()
        {
            if (letturaResponse != null && letturaResponse.infoLetturaWindow[RELOAD_ROW_AUTOREAD].result !=
                "OK")
            {
                var letturaResponseItem = letturaResponse.infoLetturaWindow[RELOAD_ROW_AUTOREAD];
                var operationText = letturaResponseItem?.description ?? "";
                operationText = operationText ?? string.Empty;
                Tuple<string, string> info =
                    TagManager.GetTitleAndDesc(operationText, "Attenzione", operationText);
                if (info != null)
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(
                        ErrorModel.CustomError(info.Item1, info.Item2, "Chiudi"));
                }
            }
            else
            {
                if (letturaResponse == null)
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.CustomError("Attenzione",
                        "Impossibile completare l'operazione.", "Chiudi"));
                    return;
                }
                var webSettings = new SFWebViewSettings(SectionColor.MAGENTA, "AUTOLETTURA");
                var containerUrlSfWebview = new SalesForceContainer(0, webSettings);
                containerUrlSfWebview.ConfigAutoread(card.codiceFornitura, false);
                iview.GoToLandingPageAutolettura(containerUrlSfWebview);
            }
        }

        /// <summary>
        /// Handles a call-to-action recorded before this screen opened. The static value is cleared
        /// before navigating, so the InitByCard call and the GetLettura call cannot both act on it.
        /// AUTOLETTURA is handled only once a reading is loaded, so it waits for GetLettura. Ore
        /// Free cards get an explanatory alert instead, unless another alert is already visible.
        /// </summary>
        public void NavigateOnCTAClicked()
        {
            if (CTA_CLICKED != null && CTA_CLICKED == "BOLLETTAWEB")
            {
                CTA_CLICKED = null; //Attenzione non togliere mai questa linea di codice
                iview.GoToLandingPageBollettaWeb();
            }
            else if (CTA_CLICKED != null && CTA_CLICKED == "AUTOLETTURA" && letturaResponse != null)
            {
                CTA_CLICKED = null; //Attenzione non togliere mai questa linea di codice
                if (card != null && !card.isOreFree)
                {
                    Autolettura();
                }
                else if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(new ErrorModel("Attenzione", "Per l’offerta che hai sottoscritto non è prevista la possibilità di comunicare la lettura",
                            "ok", string.Empty, string.Empty), null, null);
                }
            }
        }

        /// <summary>
        /// Acts only when the plan section is loaded (isLoader false) and a plan id is stored. It
        /// turns the loader on, and GetPlanDetail turns it off. Otherwise it just logs.
        /// </summary>
        public void CallGetPlanDetail()
        {
            if (!ClickManager.CanClick(this.ToString()))
            {
                return;
            }

            DettaglioFornituraModel value = null;
            sezioni.TryGetValue(TipoSezioneFornitura.PIANO_ATTIVO, out value);
            if (value != null && value.isLoader == false)
            {
                if (!string.IsNullOrEmpty(idPianoAttivo))
                {
                    iview?.Loader(true);
                    GetPlanDetail().ContinueWith(ct => { });
                }
            }
            else
            {
                Utils.Logger.Log("***** NON FACCIO NULLA **** ");
            }
        }

        /// <summary>
        /// Uses the same loaded-plan check as CallGetPlanDetail, but without the ClickManager
        /// check. The psmSmart comes from the stored last plan.
        /// </summary>
        public void CallGetAllPlans()
        {
            DettaglioFornituraModel value = null;
            sezioni.TryGetValue(TipoSezioneFornitura.PIANO_ATTIVO, out value);
            if (value != null && value.isLoader == false)
            {
                iview?.Loader(true);
                GetAllPlans(lastPlan?.lastChangePlan?.psmSmart).ContinueWith(ct => { });
            }
            else
            {
                Utils.Logger.Log("***** NON FACCIO NULLA **** ");
            }
        }

        /// <summary>
        /// Acts only after the eBox section has loaded. The loader turned on here is turned off by
        /// GetAllEbox.
        /// </summary>
        public void CallGetAllEbox(string pod, string userNumber)
        {
            if (!ClickManager.CanClick(this.ToString()))
            {
                return;
            }

            DettaglioFornituraModel value = null;
            sezioni.TryGetValue(TipoSezioneFornitura.EBOX, out value);
			if (value != null && value.isLoader == false)
            {
                iview?.Loader(true);
                GetAllEbox(pod, userNumber).ContinueWith(ct => { });
            }
            else
            {
                Utils.Logger.Log("***** NON FACCIO NULLA **** ");
            }
        }

        /// <summary>
        /// Needs the circular chart to be loaded, unless forceCall is set. The push path sets
        /// forceCall because it can run before the chart exists.
        /// </summary>
        public void CallGetLastDailyConsumption(string pod, string userNumber, string startDate, string endDate, bool forceCall = false)
        {
            if (!ClickManager.CanClick(this.ToString()))
            {
                return;
            }
            DettaglioFornituraModel value = null;
            sezioni.TryGetValue(TipoSezioneFornitura.GRAFICO_CIRCOLARE, out value);
            if ((value != null && value.isLoader == false) || forceCall)
            {
                iview?.Loader(true);
                GetLastDailyConsumption(pod, userNumber, startDate, endDate).ContinueWith(ct => { });
            }
            else
            {
                Utils.Logger.Log("***** NON FACCIO NULLA **** ");
            }
        }

    #region ScegliTu
        /// <summary>
        /// Asks the Scegli Tu service for plans and looks for the supply whose client number
        /// matches the card's supply code, ignoring case. If that supply has plans, the user is
        /// sent to the Scegli Tu screen, along with a KO message when the outcome is KO. Every
        /// other result, including failure, no match or no plans, falls through to the configured
        /// KO alert.
        /// </summary>
        private async Task CambioPianoScegliTu(string codiceFornitura, string stepProcesso, string cf)
        {
            try
            {
                iview?.Loader(true);
                BaseResponse response =
                    await interactorScegliTu?.CambioPianoScegliTu(codiceFornitura, stepProcesso, cf, null);
                iview?.Loader(false);

                if (iview != null && response != null && response.IsResponseSuccess())
                {
                    if (response?.Data is CambioPianoScegliTuResponse)
                    {
                        CambioPianoScegliTuResponse cambioPianoScegliTuResponse = response?.Data as CambioPianoScegliTuResponse;

                        if (cambioPianoScegliTuResponse?.forniture != null && cambioPianoScegliTuResponse?.forniture?.Count > 0)
                        {
                            foreach (FornitureScegliTu forniture in cambioPianoScegliTuResponse?.forniture)
                            {
                                if (!string.IsNullOrEmpty(forniture.numeroCliente))
                                {
                                    if (!string.IsNullOrEmpty(card?.codiceFornitura))
                                    {
                                        if (forniture.numeroCliente.ToUpper().Equals(card?.codiceFornitura.ToUpper()))
                                        {
                                            List<PianoScegliTu> piani = forniture.piani;

                                            if (piani?.Count > 0)
                                            {
                                                // An empty outcome counts as KO just like "KO". The
                                                // message is looked up by the outcome code and falls
                                                // back to the default entry. If the code is empty,
                                                // no message is passed.
                                                bool isKo = string.IsNullOrEmpty(forniture.esitoFornitura) || (!string.IsNullOrEmpty(forniture.esitoFornitura) &&
                                                            forniture.esitoFornitura.ToUpper().Equals("KO".ToUpper()));

                                                ScegliTuResult result = null;

                                                if (isKo)
                                                {
                                                    Dictionary<string, ScegliTuResult> codificaCambioPianoScegliTuKoList = SessionManager.Instance.AppConfig.app.codificaCambioPianoScegliTuKoDescription;
                                                    if (codificaCambioPianoScegliTuKoList != null && !string.IsNullOrEmpty(forniture.esitoFornituraCodice))
                                                    {
                                                        codificaCambioPianoScegliTuKoList.TryGetValue(forniture.esitoFornituraCodice, out result);
                                                        if (result == null)
                                                        {
                                                            codificaCambioPianoScegliTuKoList.TryGetValue("DEFAULT_CAMBIO_PIANO_SCEGLI_TU_KO", out result);
                                                        }
                                                    }
                                                }

                                                iview.GoToScegliTu(piani, codiceFornitura, result);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Reached whenever no matching supply with plans was found; the configured Scegli
                // Tu KO title and description are shown.
                ConfermaModel modelAlert = new ConfermaModel();
                modelAlert.Title = SessionManager.Instance.AppConfig.app.scegli_tu_kop_title;
                modelAlert.SubTitle = SessionManager.Instance.AppConfig.app.scegli_tu_kop_description;
                modelAlert.FirstButton = string.Empty;
                modelAlert.SecondButton = string.Empty;
                modelAlert.HiddenCloseButton = false;
                modelAlert.HiddenFirstButton = true;
                modelAlert.ShowCancelButton = false;
                modelAlert.CloseOnResult = false;
                iview?.ShowAlert(modelAlert);
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

    #endregion

        #region ScegliTuTuttiIPiani
        /// <summary>
        /// The loader is switched off after the await. Plans are sorted by packageId before the
        /// list opens. An empty list or another response type opens nothing.
        /// </summary>
        private async Task GetAllPlans(string psmSmart)
        {
            try
            {
                BaseResponse response =
                    await interactorSubscription?.GetAllPlans(psmSmart);
                iview.Loader(false);
                if (iview != null && response != null && response is AllPlansResponse)
                {
                    AllPlansResponse allPlanResult = response as AllPlansResponse;

                    //GET ALL PLAN
                    if (allPlanResult.planList != null && allPlanResult.planList.Count > 0)
                    {
                        //ORDINE IN BASE AD ID
                        List<Plan> orderedList = allPlanResult.planList.OrderBy(x => x.packageId)
                            .ToList();

                        iview.GoToTuttiIPiani(idPianoAttivo, orderedList);
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }
        #endregion

       #region ScegliTuEbox
        /// <summary>
        /// The history opens only with a non-empty money-box list and a summary. Otherwise the
        /// missing-eBox event is tracked with the stored old-plan value, and the configured archive
        /// alert is shown.
        /// </summary>
        public async Task GetAllEbox(string pod, string userNumber)
        {
            try
            {
                BaseResponse response =
                    await interactorSubscription?.GetAllEBox(pod, userNumber);
                iview?.Loader(false);
                if (iview != null && response != null && response is StoricoEBoxResponse)
                {
                    StoricoEBoxResponse storicoEboxResult = response as StoricoEBoxResponse;

                    if (storicoEboxResult.moneyBoxList != null && storicoEboxResult.moneyBoxList.Count > 0 && storicoEboxResult.summary != null)
                    {
                        iview.GoToStoricoEBox(storicoEboxResult.moneyBoxList, storicoEboxResult.summary);
                        return;
                    }
                    else
                    {
                        ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.mioEboxNonPresente, ConstantAnalytics.EeVecchioPianoValue, "", IsInfoMessageVisbile());

                        ConfermaModel modelAlert = new ConfermaModel();
                        modelAlert.UniqueId = false;
                        modelAlert.Title = SessionManager.Instance.AppConfig.app.subscription.listaArchivioEbox.title;
                        modelAlert.SubTitle =
                            SessionManager.Instance.AppConfig.app.subscription.listaArchivioEbox.description;
                        modelAlert.FirstButton = string.Empty;
                        modelAlert.SecondButton = string.Empty;
                        modelAlert.HiddenCloseButton = false;
                        modelAlert.HiddenFirstButton = true;
                        modelAlert.ShowCancelButton = false;
                        modelAlert.CloseOnResult = false;
                        iview.Loader(false);
                        iview.ShowAlert(modelAlert);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }
        #endregion

        #region ConsumiDettaglio
        /// <summary>
        /// The detail opens only for the expected response type, which gets the response status
        /// copied onto it. Any other response opens the error-or-update variant with its status
        /// code, or "-1" when there is none, replaced by "-1000" when the card has no psmSmart.
        /// </summary>
        private async Task GetLastDailyConsumption(string pod, string userNumber, string startDate, string endDate)
        {
            try
            {
                BaseResponse response =
                    await interactorSubscription?.GetLastDailyConsumption(pod, userNumber, startDate, endDate);
                iview.Loader(false);

                if (iview != null && response != null && response is GetLastDailyConsumptionResponse)
                {
                    GetLastDailyConsumptionResponse dailyConsumptionResult = response as GetLastDailyConsumptionResponse;
                    dailyConsumptionResult.Status = response.Status;
                    //GET ALL CONSUMPTION
                    iview.GoToConsumptionDetail(dailyConsumptionResult.subscriptionDailyConsumptionList, dailyConsumptionResult.recap, startDate, endDate);
                }
                else if (iview != null && response != null && response != null)
                {
                    string code = response.Status?.code ?? "-1";
                    if (string.IsNullOrEmpty(card.subscriptionInfo.psmSmart))
                    {
                        code = "-1000";
                    }
                    iview.GoToConsumptionDetailWithErrorOrUpdate(code);
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }
        #endregion

        #region TapInfo
        /// <summary>
        /// Shows the info text for the chart, eBox or bills section. For eBox, "#IMPORTO" is
        /// replaced by the stored cap, and the tap is ignored until SetTopEbox has set it. Any
        /// other section type shows an alert with an empty title and text.
        /// </summary>
        public void TapInfo(TipoSezioneFornitura tipoSezione)
        {
            string titolo = String.Empty;
            string contenuto = String.Empty;
            if (tipoSezione == TipoSezioneFornitura.GRAFICO_CIRCOLARE)
            {
                titolo = SessionManager.Instance.AppConfig.app.subscription.infoGrafico.title;
                contenuto = SessionManager.Instance.AppConfig.app.subscription.infoGrafico.description;
            }
            else if (tipoSezione == TipoSezioneFornitura.EBOX)
            {
                if (string.IsNullOrEmpty(cap))
                {
                    return;
                }
                titolo = SessionManager.Instance.AppConfig.app.subscription.infoEbox.title;
                    contenuto = SessionManager.Instance.AppConfig.app.subscription.infoEbox.description.Replace("#IMPORTO", cap);
            }
            else if (tipoSezione == TipoSezioneFornitura.BOLLETTE)
            {
                    titolo = SessionManager.Instance.AppConfig.app.subscription.infoBollette.title;
                contenuto = SessionManager.Instance.AppConfig.app.subscription.infoBollette.description;
            }

            ConfermaModel modelAlert = new ConfermaModel();
            modelAlert.UniqueId = false;
            modelAlert.Title = titolo;
            modelAlert.SubTitle = contenuto;
            modelAlert.FirstButton = string.Empty;
            modelAlert.SecondButton = string.Empty;
            modelAlert.HiddenCloseButton = false;
            modelAlert.HiddenFirstButton = true;
            modelAlert.ShowCancelButton = false;
            modelAlert.CloseOnResult = false;
            iview.ShowAlert(modelAlert);
        }
        #endregion

        /// <summary>
        /// Covers three push cases. With no item but a pending push date, it opens the consumption
        /// detail for that date's month, from the first to the last day as yyyyMMdd, and clears the
        /// date. HEADER opens the full list stored by CallbackPushListSubscription. FIRST_PUSH
        /// marks the push as read and opens consumption for its month, or with empty dates when it
        /// has no date. Each case sets the refresh flag so RefreshView reloads the list.
        /// </summary>
        public void OnItemPushClick(SectionPush item)
        {
            //PUSH CASE
            if (item == null && !string.IsNullOrEmpty(Managers.SessionManager.Instance.dataPushSubscription))
            {
                var date = DataFormatter.TryParse(SessionManager.Instance.dataPushSubscription);

                this.CallGetLastDailyConsumption(this.card.pod, this.card.codiceFornitura,
                    DataFormatter.GetFirstDayOfMonth(date).ToString("yyyyMMdd"),
                    DataFormatter.GetLastDayOfMonth(date).ToString("yyyyMMdd"), true);

                SessionManager.Instance.dataPushSubscription = string.Empty;

                SetVarForRefreshPushList(true);
                return;
            }

            if (item != null && item.typePushNotfication == TypePushNotfication.HEADER)
            {
                DettaglioFornituraModel model = new DettaglioFornituraModel("Notifiche",
                    TipoSezioneFornitura.PUSH_NOTIFICATION);

                // ListPushNotificationSubscription is set by CallbackPushListSubscription, and the
                // loop expects it to be non-null.
                foreach (PushNotificationModel push in SessionManager.Instance.ListPushNotificationSubscription)
                {
                    model.list.Add(new SectionPush(push, TypePushNotfication.ITEM_LIST));
                }

                iview.GotToPushList(model, card);
                SetVarForRefreshPushList(true);
                return;
            }

            if (item?.typePushNotfication == TypePushNotfication.FIRST_PUSH)
            {
                NotificationPushSubscriptionRead(item.pushNotification);

                string datStart = string.Empty;
                string datEnd = string.Empty;
                if (!string.IsNullOrEmpty(item.pushNotification.dataInserimento))
                {
                    var date = DataFormatter.TryParse(item.pushNotification.dataInserimento);
                    datStart = DataFormatter.GetFirstDayOfMonth(date).ToString("yyyyMMdd");
                    datEnd = DataFormatter.GetLastDayOfMonth(date).ToString("yyyyMMdd");
                }
               
                iview.RefreshFirstPushInFornitureDetail();
                DettaglioFornituraModel value = null;
                sezioni.TryGetValue(TipoSezioneFornitura.GRAFICO_CIRCOLARE, out value);
                // Setting isLoader to false on the stored chart model lets the
                // CallGetLastDailyConsumption check pass. This needs the GRAFICO_CIRCOLARE entry
                // to exist.
                value.isLoader = false;
                CallGetLastDailyConsumption(card.pod, card.codiceFornitura,datStart,datEnd);
                SetVarForRefreshPushList(true);
            }
        }

        private void SetVarForRefreshPushList(bool refresh)
        {
            // RefreshView reads this flag to decide whether to reload the push list; OnViewReady
            // resets it to false.
            ServiceBoot.Instance.GetShareSettings.Set("REFRESH_PUSH_SUBSCRIPTION", refresh);
        }
        private void NotificationPushSubscriptionRead(PushNotificationModel item)
        {
            // Only unread pushes are sent to be marked as read. The callback then rebuilds the
            // push section from the updated list.
            if (item != null && item.isRead == false)
            {
                PushInteractor.Instance.SegnaComeLettaSubscription(item, CallbackPushListSubscription);
            }
        }

        /// <summary>
        /// True only when the card has a future plan and a renewal date, both non-empty. A missing
        /// card or missing subscription info gives false.
        /// </summary>
        public bool IsInfoMessageVisbile()
        {
            if (!string.IsNullOrEmpty(card?.subscriptionInfo?.FuturePsmSmart))
            {
                return !string.IsNullOrEmpty(card?.subscriptionInfo?.DataDecorrenzaRinnovo);
            }
            return false;
        }
    }
}
