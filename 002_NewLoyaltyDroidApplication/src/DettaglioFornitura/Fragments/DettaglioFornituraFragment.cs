/*
 * Shows the detail page of one supply card and routes every user action on it to a presenter. The
 * card arrives as JSON in the fragment arguments and is read back in OnViewCreated. It decides
 * whether the subscription layout or the other layout is used, and only that branch's section
 * views are looked up. The presenter drives the content through the IFornitureDetail callbacks:
 * GetSezioni shows and fills sections, UpdateSection refreshes one section, and the GoTo methods
 * push fragments or start activities. Taps inside the section views reach this fragment through
 * the listener interfaces it implements and are passed back to the presenter. The card must be
 * read and the views found before InitByCard and SetListener run, because both read those fields.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.AppBar;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Dispositive;
using NewLoyalty.Droid.Application.DettaglioBollettaRata;
using NewLoyalty.Droid.Application.DettaglioFornitura.Activity;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.Droid.Application.Home;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.FornitureDetail;
using NewLoyalty.FornitureDetail.Interface;
using NewLoyalty.FornitureDetail.Presenter;
using NewLoyalty.Home.Enums;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.OreFree.MVP;
using NewLoyalty.ScegliTu.Model;
using NewLoyalty.Subscription.Rest;
using NewLoyalty.Utils;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using ResponseTopEbox = NewLoyalty.Subscription.Rest.ResponseTopEbox;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using AndroidX.Core.App;
using NewLoyalty.Droid.Application.Commons.Activity;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using AndroidX.Fragment.App;
using NewLoyalty.OreFree.MVP.Models;
using Android.Graphics;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// Implements the listener interfaces of its child views and adapters, so each section view
    /// reports clicks here instead of holding a presenter of its own.
    /// </summary>
    public class DettaglioFornituraFragment : BaseFragment, IFornitureDetail, ISectionBolletteListener,
        Utils.Core.IBaseView,
        Forniture.Interface.IDownload,
        Adapters.BolletteListAdapter.IBolletteListListener,
        Adapters.GestisciListAdapter.IGestisciListListener,
        Adapters.InfoDayFreeListAdapter.IDayFreeListener,
        Ui.Sezione2GView.I2GSectioniListener,
        Ui.ConsumiEffettuatiView.ISectionListener,
        Adapters.PushNotificationListAdapter.IPushNotificationListener,
        Utils.Core.IBackHelper
    {

        #region Key

        /// <summary>
        /// Bundle key for the JSON-serialized card. CreateInstance writes it and OnViewCreated
        /// reads it back.
        /// </summary>
        public const string KEY_CARD = "KEY_CARD";
        /// <summary>
        /// Value of the "EXTRA" string returned by the ore-free confirmation. It selects the branch
        /// that opens the fascia editor.
        /// </summary>
        public const string RESULT_MODIFY = "Modify";
        /// <summary>
        /// Value of "EXTRA" that only hides the loader. OnActivityResult also falls back to it when
        /// the result intent or its extra is null.
        /// </summary>
        public const string RESULT_CANCEL = "Close";
        /// <summary>
        /// Extra key used both ways. AlertEditOreFree sends "1" under it, and OnActivityResult
        /// reads a ModelGestioneOreFree JSON from the returned intent under the same key.
        /// </summary>
        public const string KEY_CONFERMA_MODIFICA = "KEY_CONFERMA_MODIFICA";

        /// <summary>
        /// Holds the last confirmation outcome. It is only written and read inside
        /// OnActivityResult.
        /// </summary>
        private string RESULT_FROM_POP_UP;

        #endregion

        /// <summary>
        /// Created in OnCreate, so it exists before OnViewCreated calls InitByCard.
        /// </summary>
        FornitureDetailPresenter presenter;
        DettaglioFornituraService dettaglioFornituraService;

        /// <summary>
        /// Deserialized copy of the card taken from the arguments. Most methods below dereference
        /// it, so it must be set before any of them run.
        /// </summary>
        Card card;


        #region view

        /// <summary>
        /// Only the views of the layout branch chosen in OnViewCreated are looked up. For example,
        /// the timeline and ore-free fields stay null for a subscription card.
        /// </summary>
        ImageView backIv;
        AppBarLayout appBar;
        Toolbar toolbar;
        CollapsingToolbarLayout collapsingToolbarLayout;
        InfoGenericheFornituraView infoGenericheFornituraView;
        GraficoFornituraFree graficoFornituraViewFree;
        GraficoFornituraView graficoFornituraView;
        GestisciFornituraView gestisciFornituraView;
        PushNotificationView pushNotificationView;
        DettaglioFornituraView dettaglioFornituraView;
        BolletteView bolletteView;
        TimeLineFornituraView timeLineFornituraView;
        TimeLineFornituraFibraView timeLineFornituraFibraView;
        InfoDayFreeView InfoDayFreeView;
        OtherInfoGraficoOreFree otherInfoGraficoOreFree;
        HeaderDaySelectOreFree headerDaySelect;
        InfoAttivazioneOreFree infoAttivazione;
        Sezione2GView sezione2GView;

        #endregion

        /// <summary>
        /// First item of the INFO_GENERICHE section, kept so CreateToolbarHeader can read its
        /// header colours.
        /// </summary>
        SectionIndirizzoDescrizione infoGeneriche;


        #region subscription views

        /// <summary>
        /// Container shown for cards that are not subscriptions; hidden otherwise.
        /// </summary>
        LinearLayout otherContainer;

        SezionePianoAttivoView sezionePianoAttivoView;
        SectionPianoAttivo sectionPianoAttivo;

        ConsumiEffettuatiView sezioneConsumiEffettuatiView;
        SectionGraficoCircolare sectionGraficoCircolare;

        EBoxView eBoxView;
        /// <summary>
        /// Latest eBox model, set by CreateEboxView and UpdateSection. GoToStoricoEBox hands it to
        /// the archive fragment.
        /// </summary>
        SectionEbox sectionEbox;

        LinearLayout subscriptionContainer;

        #endregion

        /// <summary>
        /// Built in OnViewCreated and used only by GoToPdf to save and open a PDF.
        /// </summary>
        DettaglioBollettaRataFragmentService dettaglioBollettaRataFragmentService;

        /// <summary>
        /// Serializes the card to JSON in the arguments. The fragment therefore works on its own
        /// deserialized copy, and later changes to the passed object do not reach it.
        /// </summary>
        public static DettaglioFornituraFragment CreateInstance(Card card)
        {
            var b = new Bundle();
            b.PutString(KEY_CARD, JsonConvert.SerializeObject(card));
            return new DettaglioFornituraFragment()
            {
                Arguments = b
            };
        }

        #region Override BasefFragment

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Without this flag Android would not call OnCreateOptionsMenu, and the edit item
            // would never appear.
            HasOptionsMenu = true;

            presenter = new FornitureDetailPresenter(this);
            dettaglioFornituraService = new DettaglioFornituraService();
            // Runs before any view exists; views are only found later in OnViewCreated.
            presenter.OnViewReady();
        }


        public override void OnResume()
        {
            base.OnResume();
            // Asks the presenter to reload on every resume, including the return from
            // ModificaAliasActivity or from the confirmation activities started here.
            presenter.RefreshView();
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Use this to return your custom view for this Fragment
            return inflater.Inflate(Resource.Layout.fragment_dettaglio_fornitura_scroll_view, container, false);
        }


        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            if (Arguments != null)
            {
                // Reads the card back from the key written by CreateInstance; every later step in
                // this method relies on it.
                card = JsonConvert.DeserializeObject<Card>(Arguments.GetString(KEY_CARD));
            }

            dettaglioBollettaRataFragmentService =
                new DettaglioBollettaRataFragmentService();

            #region find by id and set listener

            // The toolbar becomes the support action bar so the options menu inflated below shows
            // in it. The host must be a BaseActivity, since the cast throws otherwise.
            toolbar = view.FindViewById<Toolbar>(Resource.Id.toolBarChooseProductTop);
            ((BaseActivity)Activity).SetSupportActionBar(toolbar);

            backIv = view.FindViewById<ImageView>(Resource.Id.backIv);
            // The custom back arrow pops this fragment off the host's fragment stack instead of
            // finishing the activity.
            backIv.Click += (sender, e) => { ((BaseActivity)Activity).BackStackFragment(); };

            Tools.ExpandTouchArea(backIv, Helper.Constants.EXPAND_TOUCH_AREA_PX);

            #region Sections
            appBar = view.FindViewById<AppBarLayout>(Resource.Id.appBar);
            collapsingToolbarLayout = view.FindViewById<CollapsingToolbarLayout>(Resource.Id.collapsing_toolbar);
            subscriptionContainer = view.FindViewById<LinearLayout>(Resource.Id.subscriptionContainer);
            otherContainer = view.FindViewById<LinearLayout>(Resource.Id.otherContainer);
            sezione2GView = view.FindViewById<Sezione2GView>(Resource.Id.sezione2GView);

            // Subscription cards use their own container and view ids, and the ids differ between
            // branches. For example, the info view is infoGenericheFornituraView2 here and
            // infoGenericheFornituraView below.
            if (card.isSubscription)
            {
                subscriptionContainer.Visibility = ViewStates.Visible;
                otherContainer.Visibility = ViewStates.Gone;

                sezionePianoAttivoView = view.FindViewById<SezionePianoAttivoView>(Resource.Id.sezionePianoAttivoView);
                sezioneConsumiEffettuatiView = view.FindViewById<ConsumiEffettuatiView>(Resource.Id.sezioneConsumiEffettuatiView);

                bolletteView = view.FindViewById<BolletteView>(Resource.Id.bolletteView);
                // The first argument tells the bills view it is in the subscription layout; the
                // other branch passes false.
                bolletteView.SetBolletteInfo(true, card.isRvc);
                bolletteView.SectionListener = this;

                pushNotificationView = view.FindViewById<PushNotificationView>(Resource.Id.pushNotificationView);
                pushNotificationView.SectionListener = this;

                eBoxView = view.FindViewById<EBoxView>(Resource.Id.eBoxView);
                infoGenericheFornituraView = view.FindViewById<InfoGenericheFornituraView>(Resource.Id.infoGenericheFornituraView2);
                dettaglioFornituraView = view.FindViewById<DettaglioFornituraView>(Resource.Id.dettaglioFornituraView);
                gestisciFornituraView = view.FindViewById<GestisciFornituraView>(Resource.Id.gestisciFornituraView2);
            }
            else
            {
                subscriptionContainer.Visibility = ViewStates.Gone;
                otherContainer.Visibility = ViewStates.Visible;

                bolletteView = view.FindViewById<BolletteView>(Resource.Id.bollette_view);

                // Ore-free cards use a separate bills view. The standard one is hidden and the
                // field is repointed, so all later calls reach the free variant.
                if (card.isOreFree)
                {
                    bolletteView.Visibility = ViewStates.Gone;
                    bolletteView = view.FindViewById<BolletteView>(Resource.Id.bollette_view_free);
                    bolletteView.Visibility = ViewStates.Visible;
                }

                infoGenericheFornituraView = view.FindViewById<InfoGenericheFornituraView>(Resource.Id.infoGenericheFornituraView);
                graficoFornituraView = view.FindViewById<GraficoFornituraView>(Resource.Id.graficoFornituraView);
                gestisciFornituraView = view.FindViewById<GestisciFornituraView>(Resource.Id.gestisciFornituraView);
                dettaglioFornituraView = view.FindViewById<DettaglioFornituraView>(Resource.Id.dettaglioFornituraView);
                // Called after the possible swap above, so the setting lands on the bills view
                // that is actually in use.
                bolletteView.SetBolletteInfo(false, card.isRvc);
                timeLineFornituraView = view.FindViewById<TimeLineFornituraView>(Resource.Id.timeLineFornituraView);
                timeLineFornituraFibraView = view.FindViewById<TimeLineFornituraFibraView>(Resource.Id.timeLineFornituraFibraView);

                graficoFornituraViewFree = view.FindViewById<GraficoFornituraFree>(Resource.Id.graficoFornituraViewFree);
                InfoDayFreeView = view.FindViewById<InfoDayFreeView>(Resource.Id.infoDayFreeView);
                otherInfoGraficoOreFree = view.FindViewById<OtherInfoGraficoOreFree>(Resource.Id.otherInfoGraficoOreFree);
                headerDaySelect = view.FindViewById<HeaderDaySelectOreFree>(Resource.Id.headerDaySelectOreFree);
                infoAttivazione = view.FindViewById<InfoAttivazioneOreFree>(Resource.Id.infoAttivazioneOreFree);
            }

            #endregion

            #endregion
            // Order matters: the presenter receives the card only after all views exist, listeners
            // are attached next, and finally the back helper is registered with the host activity.
            presenter.InitByCard(card);
            SetListener();
            dettaglioFornituraService.IBackhelperDetail(Activity, this);
        }


        /// <summary>
        /// Follows the same split as the lookups in OnViewCreated, because only that branch's views
        /// are non-null. The 2G view is found for both layouts but only gets a listener for cards
        /// that are not subscriptions.
        /// </summary>
        private void SetListener()
        {
            if (card.isSubscription)
            {
                #region listener subscription

                eBoxView.SetListener(this);
                sezioneConsumiEffettuatiView.SetListener(this);
                bolletteView.Listener = this;
                sezionePianoAttivoView.SetListener(this);
                gestisciFornituraView.Listener = this;
                pushNotificationView.Listener = this;

                #endregion
            }
            else
            {
                #region listener others

                bolletteView.Listener = this;
                gestisciFornituraView.Listener = this;
                InfoDayFreeView.Listener = this;
                sezione2GView.SetListener(this);

                #endregion
            }
        }


        /// <summary>
        /// The edit item has three states. If the presenter hides editing, it gets no icon and is
        /// disabled. A SOSPESA or RIDOTTA card gets the "off" icon but stays enabled. Any other
        /// card gets the normal icon.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_detail_modifica, menu);
            var item = menu.FindItem(Resource.Id.action_modifica);
            if (!presenter.IsEditFornituraVisible())
            {
                item.SetIcon(null);
                item.SetEnabled(false);
                return;
            }
            else if (card.GetStatoFornitura == StatoFornituraTipo.SOSPESA || card.GetStatoFornitura == StatoFornituraTipo.RIDOTTA)
            {
                item.SetIcon(Resource.Drawable.modifica_off);
                item.SetEnabled(true);
            }
            else
            {
                item.SetIcon(Resource.Drawable.modifica_app_fornitura);
                item.SetEnabled(true);
            }
        }


        /// <summary>
        /// A tap opens the alias editor only if the fragment in content_home is a detail fragment
        /// and the card qualifies: ATTIVA, a subscription IN_ATTIVAZIONE, or fibra. For example, a
        /// suspended card that is neither fibra nor a subscription shows an enabled item, but the
        /// tap returns false and nothing opens.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.action_modifica)
            {
                var currentFragment = Activity.SupportFragmentManager.FindFragmentById(Resource.Id.content_home);
                var isVisible   = card.GetStatoFornitura == StatoFornituraTipo.ATTIVA
                                  || (card.isSubscription && card.GetStatoFornitura == StatoFornituraTipo.IN_ATTIVAZIONE)
                                  || card.IsFibra;

                if (currentFragment != null && currentFragment is DettaglioFornituraFragment && isVisible)
                {
                    GoToModificaAlias();
                    return true;
                }
                return false;
            }
            else
            {
                return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Sends the current toolbar title as the alias, plus address, supply code and commodity.
        /// The null-conditional reads turn a missing card into null extras instead of an exception.
        /// </summary>
        void GoToModificaAlias()
        {
            var intent = new Intent(Activity, typeof(ModificaAliasActivity));
            intent.PutExtra(NewLoyalty.Droid.Application.DettaglioFornitura.Activity.ModificaAliasActivity.KEY_ALIAS, collapsingToolbarLayout.Title);
            intent.PutExtra(NewLoyalty.Droid.Application.DettaglioFornitura.Activity.ModificaAliasActivity.KEY_INDIRIZZO, card?.GetIndirizzo);
            intent.PutExtra(NewLoyalty.Droid.Application.DettaglioFornitura.Activity.ModificaAliasActivity.KEY_CODICE_FORNITURA, card?.codiceFornitura);
            intent.PutExtra(NewLoyalty.Droid.Application.DettaglioFornitura.Activity.ModificaAliasActivity.KEY_COMMODITY, card?.commodity);

            StartActivity(intent);
            // Slides the new activity in from the right with no exit animation for this screen.
            Activity.OverridePendingTransition(Resource.Animation.translate_from_right, Resource.Animation.notanimation);
        }

        #endregion

        #region Metodi IFornitureDetail

        /// <summary>
        /// Fills sections in the order the list gives them. Enum values with no case here, such as
        /// CONSUMI_2G, are skipped; the 2G section is shown only through UpdateSection.
        /// </summary>
        public void GetSezioni(List<TipoSezioneFornitura> listSezioni)
        {

            //Resetta le visibilità di alcune sezioni in modo da mostrare solo i dati della card selezionata
            ResetVisibility();

            #region Popola le sezioni

            foreach (var item in listSezioni)
            {
                switch (item)
                {
                    case TipoSezioneFornitura.INFO_GENERICHE:
                        CreateInfoGenericheFornituraView();
                        break;
                    case TipoSezioneFornitura.DETTAGLIO_FORNITURA:
                        CreateDettaglioFornituraView();
                        break;
                    case TipoSezioneFornitura.GESTISCI:
                        CreateGestisciFornituraView();
                        break;
                    case TipoSezioneFornitura.BOLLETTE:
                        CreateBolletteView();
                        break;
                    case TipoSezioneFornitura.STATO_DI_ATTIVAZIONE:
                        CreateTimeLineView();
                        break;
                    case TipoSezioneFornitura.GRAFICO:
                        CreateGraficoView();
                        break;
                    case TipoSezioneFornitura.GESTISCI_ORE_FREE:
                        CreateGraficoViewFree();
                        // One ore-free management entry fills three views: the free chart, the day
                        // list (days shown only when the card is ore-free) and the day-select
                        // header.
                        CreateInfoDayFree(card.isOreFree);
                        CreateHeader();
                        break;
                    case TipoSezioneFornitura.INFO_ORE_FREE_ATTIVAZIONE:
                        CreateBoxInfo();
                        break;
                    case TipoSezioneFornitura.EBOX:
                        CreateEboxView();
                        break;
                    case TipoSezioneFornitura.PIANO_ATTIVO:
                        CreatePianoAttivoView();
                        break;
                    case TipoSezioneFornitura.GRAFICO_CIRCOLARE:
                        CreateGraficoCircolareView();
                        break;
                    case TipoSezioneFornitura.PUSH_NOTIFICATION:
                        CreatePushNotificationView();
                        break;
                }
            }

            #endregion

        }

        /// <summary>
        /// Opens the bill history for the given contract account, adding the card's supply code,
        /// commodity and the fibra and subscription flags.
        /// </summary>
        public void GoToStorico(string contoContrattuale)
        {
            dettaglioFornituraService?.GoToStoricoBollette(Activity, contoContrattuale, card.codiceFornitura, card.commodity, card.IsFibra, card.isSubscription);
        }

        public void GoToDettaglioBolletta(Bolletta bolletta)
        {
            dettaglioFornituraService?.GoToDettaglioBolletta(Activity, bolletta);
        }

        /// <summary>
        /// Delegates to the host activity's loader; several navigation callbacks below call
        /// Loader(false) before pushing a fragment.
        /// </summary>
        public void Loader(bool isShow)
        {
            ((BaseActivity)Activity).Loader(isShow);
        }

        /// <summary>
        /// Sets the toolbar title, which is also the value GoToModificaAlias sends as the current
        /// alias.
        /// </summary>
        public void RefreshAlias(string newAlias)
        {
            collapsingToolbarLayout.Title = newAlias;
        }

        public void GoToLandingPageAutolettura(SalesForceContainer container)
        {
            Utility.Dispositive.HomeHelperDroid.OpenSalesForceWebView(Activity, container);
        }

        public void GoToLandingPageModPag()
        {
            dettaglioFornituraService?.GoToLandingModalitaPagamento(Activity, card);
        }

        public void GoToLandingPageBollettaWeb()
        {
            dettaglioFornituraService?.PushFragmentInTab(Activity, LandingBollettaWebFragment.CreateInstance(card), Tabs.FORNITURE);
        }

        #endregion


        #region Metodi provvisori se non funzionante informare chi gestisce le restCall

        /// <summary>
        /// Only the other layout is reset, and only these five views, so sections from an earlier
        /// card do not linger. The chart and ore-free views are toggled instead by
        /// setVisibilityGraphType. Subscription views keep whatever visibility they already had.
        /// </summary>
        void ResetVisibility()
        {
            if (!card.isSubscription)
            {
                bolletteView.Visibility = ViewStates.Gone;
                gestisciFornituraView.Visibility = ViewStates.Gone;
                dettaglioFornituraView.Visibility = ViewStates.Gone;
                timeLineFornituraView.Visibility = ViewStates.Gone;
                timeLineFornituraFibraView.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Colours apply only when the info section carried colori. A SOSPESA or RIDOTTA card also
        /// tints the status bar, while any other card resets it. The app bar always takes
        /// coloreSfondoHeader.
        /// </summary>
        private void CreateToolbarHeader()
        {
            if (infoGeneriche != null && infoGeneriche.colori != null)
            {
                if (card.GetStatoFornitura == StatoFornituraTipo.SOSPESA || card.GetStatoFornitura == StatoFornituraTipo.RIDOTTA)
                {
                    ((BaseActivity)Activity).SetStatusBarColor(infoGeneriche.colori.coloreSfondoHeader);
                }
                else
                {
                    ((BaseActivity)Activity).ResetSetStatusBarColor();
                }


                appBar.SetBackgroundColor(Tools.GetColor(infoGeneriche.colori.coloreSfondoHeader));
            }

            // The title comes from the presenter, not from the card, so it replaces any alias set
            // earlier until RefreshAlias runs again.
            collapsingToolbarLayout.Title = presenter.GetTitleSection();

            // Suspended and reduced cards get the light back arrow and the "DialogOrario" title
            // styles, presumably to contrast with the coloured header. Other cards get the default
            // arrow and styles.
            if (card.GetStatoFornitura == StatoFornituraTipo.SOSPESA || card.GetStatoFornitura == StatoFornituraTipo.RIDOTTA)
            {
                backIv.SetImageResource(Resource.Drawable.arrow_back_light);
                collapsingToolbarLayout.SetExpandedTitleTextAppearance(Resource.Style.toolbarExpandedTitleStyleDialogOrario);
                collapsingToolbarLayout.SetCollapsedTitleTextAppearance(Resource.Style.toolbarExpandedTitleStyleDialogOrario);
            }
            else
            {
                backIv.SetImageResource(Resource.Drawable.back_arrow);
                collapsingToolbarLayout.SetExpandedTitleTextAppearance(Resource.Style.toolbarExpandedTitleStyle);
                collapsingToolbarLayout.SetCollapsedTitleTextAppearance(Resource.Style.toolbarExpandedTitleStyleDialogConsumi);
            }
        }

        /// <summary>
        /// Only the first list item is used. The toolbar header is rebuilt even when the section is
        /// missing, in which case it keeps the previous infoGeneriche value or none.
        /// </summary>
        private void CreateInfoGenericheFornituraView()
        {

            var sectionInfoGenericheFornituraView = presenter.GetDataBySection(TipoSezioneFornitura.INFO_GENERICHE);

            if (sectionInfoGenericheFornituraView != null
                && sectionInfoGenericheFornituraView.list != null
                && sectionInfoGenericheFornituraView.list.Count > 0)
            {

                // The "as" cast yields null if the first item is of another type, and that null is
                // what PopulateView receives.
                infoGeneriche = sectionInfoGenericheFornituraView.list[0] as SectionIndirizzoDescrizione;

                infoGenericheFornituraView.PopulateView(infoGeneriche);
            }

            CreateToolbarHeader();

        }

        /// <summary>
        /// The view is shown only when the section has at least one item; it then passes the card's
        /// update and error flags along with the first item.
        /// </summary>
        private void CreateGraficoCircolareView()
        {
            var sectionConsumiEffettuatiView = presenter.GetDataBySection(TipoSezioneFornitura.GRAFICO_CIRCOLARE);

            if (sectionConsumiEffettuatiView != null
                && sectionConsumiEffettuatiView.list != null
                && sectionConsumiEffettuatiView.list.Count > 0)
            {

                sectionGraficoCircolare = sectionConsumiEffettuatiView.list[0] as SectionGraficoCircolare;

                sezioneConsumiEffettuatiView.Visibility = ViewStates.Visible;

                sezioneConsumiEffettuatiView.PopulateView(sectionConsumiEffettuatiView.title, card.GetInUpdate(), card.GetInError(), sectionGraficoCircolare);
            }
        }

        private void CreatePianoAttivoView()
        {
            var sectionPianoAttivoView = presenter.GetDataBySection(TipoSezioneFornitura.PIANO_ATTIVO);

            if (sectionPianoAttivoView != null
                && sectionPianoAttivoView.list != null
                && sectionPianoAttivoView.list.Count > 0)
            {

                sectionPianoAttivo = sectionPianoAttivoView.list[0] as SectionPianoAttivo;

                sezionePianoAttivoView.Visibility = ViewStates.Visible;

                sezionePianoAttivoView.PopulateView(sectionPianoAttivoView.title, sectionPianoAttivo);
            }

        }


        /// <summary>
        /// Unlike the other builders, this one shows the eBox view even when the presenter returns
        /// no section. In that case it passes a null title and a null model.
        /// </summary>
        private void CreateEboxView()
        {
            var sectionEboxSubscription = presenter.GetDataBySection(TipoSezioneFornitura.EBOX);

            sectionEbox = sectionEboxSubscription == null ? null : sectionEboxSubscription.list[0] as SectionEbox;

            eBoxView.Visibility = ViewStates.Visible;
            eBoxView.PopulateView(sectionEboxSubscription?.title, sectionEbox);
        }

        /// <summary>
        /// dayVisible comes from card.isOreFree at the call site, while UpdateSection always passes
        /// true.
        /// </summary>
        private void CreateInfoDayFree(bool dayVisible)
        {
            var sectionInfoOreFree = presenter.GetDataBySection(TipoSezioneFornitura.GESTISCI_ORE_FREE);

            if (sectionInfoOreFree != null && sectionInfoOreFree.list != null && sectionInfoOreFree.list.Count > 0)
            {
                InfoDayFreeView.Visibility = ViewStates.Visible;
                InfoDayFreeView.PopulateView(sectionInfoOreFree, dayVisible);
            }
        }

        /// <summary>
        /// Reads the GRAFICO section even though GetSezioni calls it for GESTISCI_ORE_FREE; the
        /// header takes its title and info flag from the chart data.
        /// </summary>
        private void CreateHeader()
        {
            var graficoOreFree = presenter.GetDataBySection(TipoSezioneFornitura.GRAFICO);

            if (graficoOreFree != null && graficoOreFree.list != null && graficoOreFree.list.Count > 0)
            {
                headerDaySelect.Visibility = ViewStates.Visible;
                headerDaySelect.PopulateView(card, graficoOreFree.title, graficoOreFree.isVisibleInfo);
            }
        }

        /// <summary>
        /// Shows the view whenever the section object exists, even if its list is null or empty;
        /// PopulateView then receives that list as is.
        /// </summary>
        private void CreateBolletteView()
        {
            var sectionBolletteView = presenter.GetDataBySection(TipoSezioneFornitura.BOLLETTE);
            if (sectionBolletteView != null)
            {
                bolletteView.Visibility = ViewStates.Visible;
                bolletteView.PopulateView(sectionBolletteView?.list);
            }
        }

        private void CreatePushNotificationView()
        {
            var sectionPushNotificationView = presenter.GetDataBySection(TipoSezioneFornitura.PUSH_NOTIFICATION);
            if (sectionPushNotificationView != null)
            {
                pushNotificationView.Visibility = ViewStates.Visible;
                pushNotificationView.PopulateView(sectionPushNotificationView?.list);
            }
        }

        private void CreateGestisciFornituraView()
        {
            var sectionGestisciFornituraView = presenter.GetDataBySection(TipoSezioneFornitura.GESTISCI);
            if (sectionGestisciFornituraView != null)
            {
                gestisciFornituraView.Visibility = ViewStates.Visible;

                gestisciFornituraView.PopulateView(sectionGestisciFornituraView);
            }
        }

        private void CreateDettaglioFornituraView()
        {
            var sectionDettaglioFornituraView = presenter.GetDataBySection(TipoSezioneFornitura.DETTAGLIO_FORNITURA);
            if (sectionDettaglioFornituraView != null)
            {
                dettaglioFornituraView.Visibility = ViewStates.Visible;

                dettaglioFornituraView.PopulateView(sectionDettaglioFornituraView);
            }

        }

        /// <summary>
        /// The section's own isFibra flag picks which of the two timeline views is shown; the other
        /// one keeps the Gone set by ResetVisibility.
        /// </summary>
        private void CreateTimeLineView()
        {
            var sectionTimeLineFornituraView = presenter.GetDataBySection(TipoSezioneFornitura.STATO_DI_ATTIVAZIONE);
            if (sectionTimeLineFornituraView != null)
            {

                if (sectionTimeLineFornituraView.isFibra)
                {
                    timeLineFornituraFibraView.Visibility = ViewStates.Visible;
                    timeLineFornituraFibraView.PopulateView(sectionTimeLineFornituraView);
                }
                else
                {
                    timeLineFornituraView.Visibility = ViewStates.Visible;

                    timeLineFornituraView.PopulateView(sectionTimeLineFornituraView);
                }
            }
        }

        /// <summary>
        /// Sets the standard chart visible, then lets setVisibilityGraphType decide. For an
        /// ore-free card it is hidden again at once, although it is still populated.
        /// </summary>
        void CreateGraficoView()
        {
            var sectionGraficoView = presenter.GetDataBySection(TipoSezioneFornitura.GRAFICO);
            graficoFornituraView.Visibility = ViewStates.Visible;
            setVisibilityGraphType(card.isOreFree);
            graficoFornituraView.PopulateView(sectionGraficoView);
        }

        /// <summary>
        /// The free chart is built from the card itself, not from a presenter section.
        /// </summary>
        void CreateGraficoViewFree()
        {
            graficoFornituraViewFree.Visibility = ViewStates.Visible;
            setVisibilityGraphType(card.isOreFree);
            graficoFornituraViewFree.PopulateView(card);
        }

        /// <summary>
        /// Shows the activation box with the description list of the first item, which is cast to
        /// SectionInfoOreFree.
        /// </summary>
        void CreateBoxInfo()
        {
            var sectionInfo = presenter.GetDataBySection(TipoSezioneFornitura.INFO_ORE_FREE_ATTIVAZIONE);
            if (sectionInfo != null && sectionInfo.list != null && sectionInfo.list.Count > 0)
            {
                infoAttivazione.Visibility = ViewStates.Visible;
                var model = sectionInfo.list[0] as SectionInfoOreFree;

                infoAttivazione.PopulateView(model.descriptions);
            }
        }

        #endregion

        #region Metodi di view/utility

        /// <summary>
        /// Applies one section update. For bills and manage lists, positionRow equal to
        /// presenter.RELOAD_ALL_SECTION reloads the whole list, and any other value refreshes only
        /// the item at that index. For example, row 2 refreshes just the third bill. In the
        /// subscription branch a null modelSection is ignored.
        /// </summary>
        public void UpdateSection(DettaglioFornituraModel modelSection, int positionSection, int positionRow)
        {
            if (card.isSubscription)
            {
                //Update per la sezione che aggiorna le bollette
                if (modelSection != null)
                {
                    if (modelSection.tipoSezione == TipoSezioneFornitura.BOLLETTE)
                    {
                        //Se la riga è -1 ricarico tutta la lista
                        if (positionRow == presenter.RELOAD_ALL_SECTION)
                        {
                            bolletteView.RefreshList(modelSection.list);
                        }
                        else //Altrimenti ricarico un solo elemento nella lista
                        {
                            bolletteView.RefreshListItem(modelSection.list, positionRow);
                        }
                    }
                    else if (modelSection.tipoSezione == TipoSezioneFornitura.GESTISCI)
                    {
                        //Se la riga è -1 ricarico tutta la lista
                        if (positionRow == presenter.RELOAD_ALL_SECTION)
                        {
                            gestisciFornituraView.RefreshList(modelSection.list);
                        }
                        else //Altrimenti ricarico un solo elemento nella lista
                        {
                            gestisciFornituraView.RefreshListItem(modelSection.list, positionRow);
                        }
                    }
                    else if (modelSection.tipoSezione == TipoSezioneFornitura.EBOX)
                    {
                        // Keeps the stored eBox model in step with the view, so GoToStoricoEBox
                        // later passes the refreshed data.
                        sectionEbox = modelSection.list[0] as SectionEbox;
                        eBoxView.PopulateView(modelSection.title, modelSection.list[0] as SectionEbox);
                    }
                    else if (modelSection.tipoSezione == TipoSezioneFornitura.PIANO_ATTIVO)
                    {
                        sezionePianoAttivoView.PopulateView(modelSection.title, modelSection.list[0] as SectionPianoAttivo);
                    }
                    else if (modelSection.tipoSezione == TipoSezioneFornitura.GRAFICO_CIRCOLARE)
                    {
                        sezioneConsumiEffettuatiView.PopulateView(modelSection.title, card.GetInUpdate(), card.GetInError(), modelSection.list[0] as SectionGraficoCircolare);
                    }
                    else if (modelSection.tipoSezione == TipoSezioneFornitura.PUSH_NOTIFICATION)
                    {
                        pushNotificationView.PopulateView(modelSection.list);
                    }

                }
            }
            else
            {
                //Update per la sezione che aggiorna le bollette
                if (modelSection.tipoSezione == TipoSezioneFornitura.BOLLETTE)
                {
                    //Se la riga è -1 ricarico tutta la lista
                    if (positionRow == presenter.RELOAD_ALL_SECTION)
                    {
                        bolletteView.RefreshList(modelSection.list);
                    } //Altrimenti ricarico un solo elemento nella lista
                    else
                    {
                        bolletteView.RefreshListItem(modelSection.list, positionRow);
                    }
                }
                else if (modelSection.tipoSezione == TipoSezioneFornitura.GESTISCI)
                {
                    //Se la riga è -1 ricarico tutta la lista
                    if (positionRow == presenter.RELOAD_ALL_SECTION)
                    {
                        gestisciFornituraView.RefreshList(modelSection.list);
                    }
                    else //Altrimenti ricarico un solo elemento nella lista
                    {
                        gestisciFornituraView.RefreshListItem(modelSection.list, positionRow);
                    }
                } 
                else if (modelSection.tipoSezione == TipoSezioneFornitura.GRAFICO)
                {
                    // A chart update also refreshes the day-select header with the new title and
                    // info flag.
                    if (modelSection != null)
                    {
                        graficoFornituraView.PopulateView(modelSection);

                        headerDaySelect.PopulateView(card, modelSection.title, modelSection.isVisibleInfo);
                    }
                }
                else if (modelSection.tipoSezione == TipoSezioneFornitura.GESTISCI_ORE_FREE)
                {
                    // Days are always shown here, and the extra chart info view is made visible
                    // and refilled from the card.
                    InfoDayFreeView.PopulateView(modelSection, true);
                    otherInfoGraficoOreFree.Visibility = ViewStates.Visible;
                    otherInfoGraficoOreFree.PopulateView(card);
                }
                else if (modelSection.tipoSezione == TipoSezioneFornitura.CONSUMI_2G)
                {
                    // The presenter flag alone decides visibility. The pattern match fills the
                    // view only when the first item really is a SectionConsumi2G.
                    if (presenter.isConsumi2GVisibile)
                    {
                        sezione2GView.Visibility = ViewStates.Visible;
                        if (modelSection.list[0] is SectionConsumi2G sectionConsumi2G)
                            sezione2GView.PopulateView(sectionConsumi2G);
                    }
                    else
                    {
                        sezione2GView.Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        /// <summary>
        /// Switches between the ore-free set (free chart, extra info, header, day list) and the
        /// standard chart as a group. It touches fields that are only looked up in the layout for
        /// cards that are not subscriptions.
        /// </summary>
        public void setVisibilityGraphType(bool isoreFree)
        {
            if (isoreFree)
            {
                graficoFornituraViewFree.Visibility = ViewStates.Visible;
                otherInfoGraficoOreFree.Visibility = ViewStates.Visible;
                headerDaySelect.Visibility = ViewStates.Visible;
                graficoFornituraView.Visibility = ViewStates.Gone;
                InfoDayFreeView.Visibility = ViewStates.Visible;
            }
            else
            {
                graficoFornituraViewFree.Visibility = ViewStates.Gone;
                otherInfoGraficoOreFree.Visibility = ViewStates.Gone;
                headerDaySelect.Visibility = ViewStates.Gone;
                graficoFornituraView.Visibility = ViewStates.Visible;
                InfoDayFreeView.Visibility = ViewStates.Gone;
            }
        }

        #endregion

        #region Item click

        public void OnItemClick(SectionBollette item)
        {
            presenter.ItemSelected(item);
        }
        
        /// <summary>
        /// If storage permission still has to be requested, this tap only asks for it and downloads
        /// nothing. Otherwise the presenter is awaited with the bill, which is null when the item
        /// is null.
        /// </summary>
        public async void OnMultibillClick(SectionBollette item)
        {
            if (PermissionManager.ShouldRequestPermissionForSavePdf((BaseActivity)Activity))
            {
                PermissionManager.RequestPermissionForStorage((BaseActivity)Activity);
            }
            else
            {
                await presenter.MultibillSelected(item?.bolletta);
            }
        }

        /// <summary>
        /// Null items are dropped before they reach the presenter.
        /// </summary>
        public void OnItemClick(SectionGestioneOreFree item)
        {
            if (item != null)
            {
                presenter?.ItemSelected(item);
            }
        }

        public void OnItemClick(SectionGestisci item)
        {
            presenter.ItemSelected(item);
        }

        /// <summary>
        /// Opens the rectification page with the supply code under the "CodiceFornitura" extra and
        /// the host's slide transition.
        /// </summary>
        public void GoToRettificaBolletta()
        {
            var intent = new Intent(Context, typeof(LandingRettifica));
            intent.PutExtra("CodiceFornitura", card.codiceFornitura);
            StartActivity(intent);

            ((BaseActivity)Activity).OverridePendingTransitionWithSlide();
        }

        public void GoToRateizzaBolletta(SalesForceContainer container)
        {
            Utility.Dispositive.HomeHelperDroid.OpenSalesForceWebView(Activity, container);
        }

        /// <summary>
        /// Pushes the ScegliTu screen into the FORNITURE tab with the plans, supply code and
        /// previous outcome received from the presenter.
        /// </summary>
        public void GoToScegliTu(List<PianoScegliTu> piani, string codiceFornitura, ScegliTuResult esitoScegliTuModel)
        {

            ((BaseActivity)Activity).PushFragmentInTab(ScegliTuFragment.CreateInstance(piani, codiceFornitura, esitoScegliTuModel), Tabs.FORNITURE);
        }

        #region OreFree

        /// <summary>
        /// Opens the ore-free confirmation with request code CONFERMA_REQUEST. The loader shown here is hidden
        /// in OnActivityResult.
        /// </summary>
        public void AlertEditOreFree(AlertOreFree model)
        {
            var intent = new Intent(Activity, typeof(ConfirmOreFreeActivity));
            intent.PutExtra(KEY_CONFERMA_MODIFICA, "1");
            intent.PutExtra("KEY_CONFERMA_MODIFICA_ORE_FREE_MODEL", JsonConvert.SerializeObject(model));
            StartActivityForResult(intent, CONFERMA_REQUEST);
            Activity.OverridePendingTransition(Resource.Animation.translate_from_right, Resource.Animation.notanimation);
            // The loader stays visible while the confirmation activity is open; every
            // OnActivityResult branch except the last hides it.
            Loader(true);
        }

        /// <summary>
        /// Handles the result of the ore-free confirmation started with code CONFERMA_REQUEST. The "EXTRA"
        /// string selects the branch.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == CONFERMA_REQUEST)
            {
                // A null result intent or a missing extra counts as cancel, so closing the
                // activity without a result only hides the loader.
                RESULT_FROM_POP_UP = data?.GetStringExtra("EXTRA") ?? RESULT_CANCEL;

                if (RESULT_FROM_POP_UP.Equals(RESULT_MODIFY))
                {
                    try
                    {
                        // On success, the ore-free list is pushed first and the fascia editor on
                        // top of it. If the payload fails to deserialize, the error is logged and
                        // the finally block still hides the loader.
                        var model = JsonConvert.DeserializeObject<ModelGestioneOreFree>(data.GetStringExtra(KEY_CONFERMA_MODIFICA));
                        GoToGestisciOreFree();
                        GoToModificaFascia(model);
                    }
                    catch (Exception exception)
                    {
                        Logger.Log(exception);
                    }
                    finally
                    {
                        Loader(false);
                    }
                }
                else if (RESULT_FROM_POP_UP.Equals(RESULT_CANCEL))
                {
                    Loader(false);
                }
                else
                {
                    ((BaseActivity)Activity).BackStackFragment();
                }
            }
        }

        public void GoToGestisciOreFree()
        {
            ((BaseActivity)Activity).PushFragmentInTab(ListOreFreeFragment.CreateInstance(card), Tabs.FORNITURE);
        }

        public void GoToModificaFascia(ModelGestioneOreFree item)
        {
            ((BaseActivity)Activity).PushFragmentInTab(ModificaFasciaFragment.CreateInstance(item), Tabs.FORNITURE);
        }

        #endregion
        #endregion

        #region Metodi callback subscription

        /// <summary>
        /// Pops this fragment from the host activity's stack.
        /// </summary>
        public void GoToBack()
        {
            ((BaseActivity)Activity).BackStackFragment();
        }

        /// <summary>
        /// Shows the clicked item's text as a short toast.
        /// </summary>
        public void OnDettaglioPianoSubsciptionItemCliked(string itemClicked)
        {
            Toast.MakeText(Context, itemClicked, ToastLength.Short).Show();
        }

        /// <summary>
        /// Forwards the info tap with its section type to the presenter.
        /// </summary>
        public void OnInfoClicked(TipoSezioneFornitura infoClicked)
        {
            presenter.TapInfo(infoClicked);
        }

        /// <summary>
        /// Each subscription section tap starts a different presenter call. The consumption chart
        /// uses the start and end dates of the first calendar entry of the card. CONSUMI_2G only
        /// shows a toast.
        /// </summary>
        public void OnSectionClicked(TipoSezioneFornitura sectionClicked)
        {
            switch (sectionClicked)
            {
                case TipoSezioneFornitura.PIANO_ATTIVO:
                    presenter.CallGetPlanDetail();
                    break;
                case TipoSezioneFornitura.GRAFICO_CIRCOLARE:
                    var startDate = card.GetCalendario()[0].startDate;
                    var endDate = card.GetCalendario()[0].endDate;
                    presenter.CallGetLastDailyConsumption(card.pod, card.codiceFornitura, startDate, endDate);
                    break;
                case TipoSezioneFornitura.EBOX:
                    presenter.CallGetAllEbox(card.pod, card.codiceFornitura);
                    break;
                case TipoSezioneFornitura.CONSUMI_2G:
                    Toast.MakeText(Activity, "CONSUMI_2G clicked", ToastLength.Short).Show();
                    break;
            }
        }

        /// <summary>
        /// Starts the confirmation from whatever activity CrossCurrentActivity reports as current,
        /// not necessarily this fragment's host. The second PutExtra with the same key replaces the
        /// "1", so the activity receives only the JSON.
        /// </summary>
        public void ShowAlert(ConfermaModel confermaModel)
        {
            var intent = new Android.Content.Intent(CrossCurrentActivity.Current.Activity, typeof(Commons.Activity.Conferma.ConfermaActivity));
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, "1");
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(confermaModel));
            CrossCurrentActivity.Current.Activity.StartActivity(intent);
            CrossCurrentActivity.Current.Activity.OverridePendingTransition(Resource.Animation.translate_from_right, Resource.Animation.notanimation);
        }

        /// <summary>
        /// Hides the loader, then pushes the plan detail with the plan response, card and active
        /// plan id.
        /// </summary>
        public void GoToPlanDetail(string idPianoAttivo, ResponsePlanDetail responsePlan)
        {
            Loader(false);
            ((BaseActivity)Activity).PushFragmentInTab(DettaglioPianoSubscriptionFragment.CreateInstance(responsePlan, card, idPianoAttivo, false), Tabs.FORNITURE);
        }

        public void GoToModificaEmailRecapitoRicevuta(SalesForceContainer container)
        {
            Utility.Dispositive.HomeHelperDroid.OpenSalesForceWebView(Activity, container);
        }

        /// <summary>
        /// Only asks the presenter to load all plans; this method does no navigation.
        /// </summary>
        public void GoToChangePlanFlow()
        {
            presenter.CallGetAllPlans();
        }

        /// <summary>
        /// Hides the loader and pushes the plan list, passing the presenter's info-message flag
        /// along.
        /// </summary>
        public void GoToTuttiIPiani(string idPianoAttivo, List<Plan> plansList)
        {
            Loader(false);
            ((BaseActivity)Activity).PushFragmentInTab(TuttiPianiSubscriptionFragment.CreateInstance(plansList, card, idPianoAttivo, presenter.IsInfoMessageVisbile()), Tabs.FORNITURE);
        }

        #endregion

        #region Methods callback push notification
        /// <summary>
        /// Reports the result as the boxed bool in the sender slot with null args. On Android O and
        /// later it is false when notifications are off for the app or when any channel has
        /// importance None. For example, one blocked channel out of three gives false. Older
        /// versions use the compat check.
        /// </summary>
        public void AreNotificationsEnabled(EventHandler eventHandler)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var notificationManager = ((NotificationManager)Context.GetSystemService(Context.NotificationService));
                if (!notificationManager.AreNotificationsEnabled())
                {
                    eventHandler.Invoke(false, null);
                    return;
                }

                foreach (var notificationChannel in notificationManager.NotificationChannels)
                {
                    if (notificationChannel.Importance == NotificationImportance.None)
                    {
                        eventHandler.Invoke(false, null);
                        return;
                    }
                }
                eventHandler.Invoke(true, null);
            }
            else
            {
                eventHandler.Invoke(NotificationManagerCompat.From(Context).AreNotificationsEnabled(), null);
            }
        }

        /// <summary>
        /// Opens the overlay that tells the user push notifications are disabled.
        /// </summary>
        public void GoToOverlayPushNotificationNotEnabled()
        {
            var intent = new Intent(Activity, typeof(OverlayPushNotEnabledActivity));
            StartActivity(intent);
            Activity.OverridePendingTransition(Resource.Animation.translate_from_right, Resource.Animation.notanimation);
        }

        public void OnItemPushClick(SectionPush item)
        {
            presenter.OnItemPushClick(item);
        }

        /// <summary>
        /// The list may be null when model is null; the card comes from the parameter, not from the
        /// field.
        /// </summary>
        public void GotToPushList(DettaglioFornituraModel model, Card card)
        {
            ((BaseActivity)Activity).PushFragmentInTab(PushNotificationListFragment.CreateInstance(model?.list, card),Tabs.FORNITURE);
        }

        /// <summary>
        /// Asks the push view to redraw its adapter items, without re-reading section data.
        /// </summary>
        public void RefreshFirstPushInFornitureDetail()
        {
            pushNotificationView.NotifyItemsAdapter();
        }
        #endregion

        #region ConsumiEffettuatiView Callback
        /// <summary>
        /// The error or update variant gets an empty consumption list, a new Recap, empty dates and
        /// the given code. The normal path below passes the real data and code "0".
        /// </summary>
        public void GoToConsumptionDetailWithErrorOrUpdate(string code)
        {
            ((BaseActivity)Activity).PushFragmentInTab(DettaglioConsumiSubscriptionFragment.CreateInstance(new List<SubscriptionDailyConsumption>(), new Recap(), card, string.Empty, string.Empty, code), Tabs.FORNITURE);
        }

        public void GoToConsumptionDetail(List<SubscriptionDailyConsumption> getLastDailyConsumptions, Recap recap, string startDate, string endDate)
        {
            ((BaseActivity)Activity).PushFragmentInTab(DettaglioConsumiSubscriptionFragment.CreateInstance(getLastDailyConsumptions, recap, card,startDate,endDate, "0"), Tabs.FORNITURE);
        }

        /// <summary>
        /// Same reload that OnResume triggers, skipped if the presenter is null.
        /// </summary>
        public void RefreshPage()
        {
            presenter?.RefreshView();
        }

        /// <summary>
        /// Hides the loader and opens the eBox archive with the stored section model and the
        /// fetched money boxes.
        /// </summary>
        public void GoToStoricoEBox(List<ResponseTopEbox.MoneyBox> moneyBoxList, Summary summary)
        {
            Loader(false);
            ((BaseActivity)Activity).PushFragmentInTab(ArchivioEBoxFragment.CreateInstance(sectionEbox, moneyBoxList, summary, presenter.IsInfoMessageVisbile()), Tabs.FORNITURE);
        }

        /// <summary>
        /// Switches to the support tab only when the host is the HomeActivity; in any other host
        /// nothing happens.
        /// </summary>
        public void GoToSupport()
        {
            if (Activity is NewLoyalty.Droid.Application.Home.HomeActivity)
                ((NewLoyalty.Droid.Application.Home.HomeActivity)Activity).HomeTabClicked(Tabs.SUPPORTO);
        }

        #endregion

        #region CONESUMI_2G
        /// <summary>
        /// Forwards the tapped 2G row to the presenter.
        /// </summary>
        public void OnItemClick(SectionConsumi2G sectionConsumi2G)
        {
            presenter.ItemSelected(sectionConsumi2G);
        }
        #endregion

        #region Callback
        /// <summary>
        /// Pushes the 2G consumption screen, built from the card.
        /// </summary>
        public void GoToDettaglioConsumi2G(BaseResponse responseAggregateConsumption)
        {
            ((BaseActivity)Activity).PushFragmentInTab(Consumi2GFragment.CreateInstance(card), Tabs.FORNITURE);
        }

        /// <summary>
        /// Hands the PDF bytes to the bill service, which saves and displays them.
        /// </summary>
        public void GoToPdf(byte[] pdfByte, string title)
        {
            dettaglioBollettaRataFragmentService.SaveAndShowPDF(Activity, pdfByte);
        }
        #endregion
    }
}
