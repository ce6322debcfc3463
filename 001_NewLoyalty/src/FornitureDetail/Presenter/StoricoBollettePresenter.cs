/*
 * Presents the bill archive of a supply. Init shows the loader and asks the interactor for the
 * archive, with one callback for success and one for errors. On success it builds a section
 * through BolletteHelper, stores it and hands its list to the view. On error it shows a KO page
 * for a GenericKeyValueCodeModel, and otherwise an alert whose dismissal closes the page.
 * isSubscription is stored by Init and picks the analytics events and the title, so Init must run
 * before GetTitleView and ItemSelected.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Bollette.Model;
using NewLoyalty.FornitureDetail.Interface;
using NewLoyalty.Forniture.Model;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.ServiceError.Service;
using NewLoyalty.ServiziStatoConti;
using NewLoyalty.ServiziStatoConti.Rest;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.FornitureDetail.Presenter
{
    public class StoricoBollettePresenter
    {
        private readonly IStoricoBollette iview;
        /// <summary>
        /// Null until a load succeeds with a non-null section; GetDataBySection returns it.
        /// </summary>
        private DettaglioFornituraModel sectionCard;
        InteractorServiziStatoConti interactorServiziStatoConti;
        private bool isSubscription;
        public StoricoBollettePresenter(IStoricoBollette iview)
        {
            this.iview = iview;
            interactorServiziStatoConti = new InteractorServiziStatoConti();
        }

        public void OnViewReady()
        {
        }

        public void Init(string contoContrattuale, string numFornitura, string commodity, bool isfibra, bool isSubscription)
        {
            // Every callback path and the catch below turn the loader off again.
            this.iview.Loader(true);
            this.isSubscription = isSubscription;

            try
            {
                this.interactorServiziStatoConti.ArchivioBollette(contoContrattuale,
                    isfibra,(complete, arg2) =>
                {
                    this.iview.Loader(false);
                    // A null response, one of another type, or a null section only hides the
                    // loader.
                    if (complete != null && complete is ResponseArchivioBolletta)
                    {
                            var secCard = Bollette.Helper.BolletteHelper.GetSectionBollette(complete as ResponseArchivioBolletta, contoContrattuale, numFornitura, commodity);
                            if (secCard != null)
                            {
                                this.sectionCard = secCard;
                                this.iview.GetListBollette(secCard?.list);
                                // A subscription tracks the receipt-archive event; otherwise the
                                // STORICO supply state is tracked.
                                if(isSubscription)
                                ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.archivioRicevuta);
                                else
                                ConstantAnalytics.RootFornitureTrackState(
                                        ConstantAnalytics.TypeTrackFornitura.STORICO);
                            }
                        }
                    },
                    (error, arg2) =>
                    {
                        // Fibre errors track their popup event before any other handling.
                        if (isfibra)
                        {
                            ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.PopupNoBolletteFibra);
                        }

                        this.iview.Loader(false);

                        // A GenericKeyValueCodeModel error goes to a KO page built from its own
                        // titolo and descrizione, and no alert is shown.
                        if (error is Models.Configuration.GenericKeyValueCodeModel)
                        {
                            ShowTYPOrKOP(error);
                            return;
                        }

                        // The default text is replaced only when the error is a non-empty string;
                        // any other error object keeps the default.
                        string alertErrorDescription = ErrorModel.ErrorServiziNonDisponibileRiprovare().descr;
                        if(error != null && error is string && !string.IsNullOrEmpty(error as string))
                        {
                            alertErrorDescription = error as string;
                        }

                        // Dismissing this alert calls HandleEventHandler, which closes the page.
                        ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorService.CustomError("Attenzione",alertErrorDescription,"ok"),this.HandleEventHandler);
                    });
            }
            catch (Exception ex)
            {
                // Logs the exception, hides the loader and falls back to the generic
                // unavailable-service alert.
                Logger.Log(ex);
                iview.Loader(false);
                AlertError();

            }
        }

        /// <summary>
        /// error must be a GenericKeyValueCodeModel, since both casts below assume it; the page
        /// uses LOGIN recovery and the DETAIL_ARCHIVIO_BOLLETTE close event.
        /// </summary>
        private void ShowTYPOrKOP(object error)
        {
            Models.Alert.ThankYouModel mod = new Models.Alert.ThankYouModel();
            mod.typeThankYouPage = Models.Alert.TypeThankYouPage.KO_PAGE;
            mod.typTypeRecovery = Models.Alert.TypeTYPRecovery.LOGIN;
            mod.FirstButton = "Chiudi";
            mod.CloseTypeEvent = Models.Alert.CloseEventType.DETAIL_ARCHIVIO_BOLLETTE;
            mod.Title = (error as Models.Configuration.GenericKeyValueCodeModel).titolo;
            mod.SubTitle = (error as Models.Configuration.GenericKeyValueCodeModel).descrizione;

            this.iview?.ShowTYPOrKOP(mod);
        }
        

        private void AlertError()
        {
            // Skips the alert if one is already visible, so two alerts never stack.
            if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibile(), this.HandleEventHandler);
        }

        /// <summary>
        /// Shared by both alerts, so dismissing either one closes the page.
        /// </summary>
        void HandleEventHandler(object sender, EventArgs e)
        {
            //Chiudo la pagina
            this.iview.ClosePage();
        }

        public DettaglioFornituraModel GetDataBySection(TipoSezioneFornitura tipoSezione)
        {
            // Only the BOLLETTE section is kept; every other section type gets null.
            if (tipoSezione == TipoSezioneFornitura.BOLLETTE)
            {
                return this.sectionCard;
            }
            return null;
        }

        public string GetTitleView()
        {
            return isSubscription ? "Archivio" : "Archivio Bollette";
        }


        /// <summary>
        /// A null item does nothing. Otherwise the multibill PDF is downloaded, and when data comes
        /// back the file is named from the "RiepilogoSintesi" config string; null data just hides
        /// the loader.
        /// </summary>
        public async Task MultibillSelected(Bolletta item)
        {
            if (item != null)
            {
                this.iview.Loader(true);
                byte[] data = await DownloadService.DownloadPDFBolletta(TipoSectionDocumentoBolletta.PDF_MULTIBILL, item);
                this.iview.Loader(false);
                if (data != null & data != null)
                {
                    var nameFile = FormatterHelper.GetFormattedStringFromConfig("RiepilogoSintesi");
                    iview.GoToPdf(data, nameFile);
                }
                this.iview.Loader(false);
            }
        }

        public void ItemSelected(SezioneDettaglioFornitura item)
        {
            // The click gate is keyed by ToString(), which this class does not override, so every
            // instance shares the type-name key.
            if (!ClickManager.CanClick(this.ToString()))
            {
                return;
            }

            if (item is SectionBollette && iview != null)
            {
                var res = item as SectionBollette;
                // Only DETAIL sections open a bill. Analytics goes in this order: the subscription
                // event first, then the instalment state for a rata, then the detail-history
                // state.
                if (res.typeBollette == TypeBollette.DETAIL)
                {
                    if(isSubscription)
                        ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.dettaglioRicevuta);
                    else if (res.bolletta.IsRata())
                    {
                        ConstantAnalytics.RootFornitureTrackState(ConstantAnalytics.TypeTrackFornitura.PIANO_DI_RIENTRO_RATA);
                    }
                    else
                    {
                        ConstantAnalytics.RootFornitureTrackState(ConstantAnalytics.TypeTrackFornitura
                        .DETAIL_STORICO);
                    }
                    iview.GoToDettaglioBolletta(res.bolletta);
                }
            }
        }
    }
}
