/*
 * Shows the list of meter self-readings registered for third parties. The presenter loads the list
 * through the nested interactor, which posts to the supply microservice, and passes either the
 * rows or a placeholder text to a view that implements IAutoletturaContoTerzi. The loaded list is
 * kept in a static field, so every presenter instance reuses it until Reset is called. Tapping a
 * row opens a Salesforce web view set up with that row's userNumber.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Proxy;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;
using System.Threading.Tasks;

namespace NewLoyalty.Dispositive.Autolettura
{
    /// <summary>
    /// Only groups the interactor, presenter and view interface as nested types; the outer class
    /// holds no state of its own.
    /// </summary>
    public class AutoletturaContoTerzi
    {
        public AutoletturaContoTerzi()
        {
        }

        public class InteractorAutoletturaContoTerzi
        {
            /// <summary>
            /// Resolved once per interactor from the ServiceBoot singleton and used only to put the
            /// app version on each request.
            /// </summary>
            private IAppVersionManager _device =
                ServiceBoot.Instance.GetVersionManager;


            public InteractorAutoletturaContoTerzi()
            {
            }

            /// <summary>
            /// Posts a request that carries only the app version to v1/retrievelista. Returns the
            /// payload only when it is a RetrieveListResponse; a null response, null Data or any
            /// other payload type gives null.
            /// </summary>
            public async Task<RetrieveListResponse> RetrieveList()
            {
                var request = new RetrieveListRequest()
                {
                    content = new RetrieveListRequest.DataContent()
                    {
                        AppVer = _device.GetVersion()
                    }
                };

                var response = await Connector.Instance.PostRequestAsync<RetrieveListResponse>("v1/retrievelista", request, MicroservicesNames.SUPPLY, TypeRequest.AutomaticShowAlert);
                if (response != null && response.Data != null && response.Data is RetrieveListResponse)
                {
                    return response.Data as RetrieveListResponse;
                }
                return null;
            }
        }

        public class PresenterAutoletturaContoTerzi
        {
            private readonly IAutoletturaContoTerzi view;
            private InteractorAutoletturaContoTerzi interactor;
            /// <summary>
            /// Static, so the cached list outlives the presenter and is shared by all instances. It
            /// is set only after a load that returns a non-null list, and cleared only by Reset.
            /// </summary>
            private static RetrieveListResponse response = null;
            public string GetDesc => "In questa sezione potrai inviare l’autolettura per un tuo famigliare o conoscente.";

            public string GetTitle => "Autolettura conto terzi";

            public string GetNameButton => "Aggiungi Nuova Utenza";

            public static string GetPrefixUserNumber => "CODICE UTENTE: ";

            public PresenterAutoletturaContoTerzi(IAutoletturaContoTerzi view)
            {
                interactor = new InteractorAutoletturaContoTerzi();
                this.view = view;
            }

            public static void Reset()
            {
                response = null;
            }

            public void OnViewReady()
            {
                ConstantAnalytics.AutoletturaContoTerzi(ConstantAnalytics.TypeTrackFornitura.REGISTRO_AUTO);
                // The task is not awaited; the empty continuation lets OnViewReady return at once
                // while the list loads.
                GetList().ContinueWith(_ => { });
            }

            public void TapInserisciNumero()
            {
                view.GoToInserisciUtente();
            }

            public void TapRow(RetrieveListResponse.AutoReading item)
            {
                var settings = new SFWebViewSettings(Enumerators.Dispositive.SectionColor.MAGENTA, "AUTOLETTURA");
                SalesForceContainer container = new SalesForceContainer(0, settings);
                container.ConfigAutoread(item.userNumber, true);
                view.GoToDispoAutoletturaContoTerzi(container);
            }

            async Task GetList()
            {

                RetrieveListResponse retrieve;
                // When a list is already cached, the service call and the loader are both skipped.
                if (response == null)
                {
                    view.Loader(true);
                    retrieve = await interactor.RetrieveList();
                    view.Loader(false);
                } else
                {
                    retrieve = response;
                }

                // A failed load or a missing list is not cached, so the next GetList calls the
                // service again; both cases show the placeholder instead of rows.
                if (retrieve != null && retrieve.autoreadingsList != null)
                {
                    response = retrieve;
                    view.SetList(response.autoreadingsList);
                }
                else
                    view.SetPlaceholderView("Nessuno registro presente");
            }

            public static string GetColorCommodity(string commodity)
            {
                // Both sides are upper-cased, so "gas" or "GAS" gives the gas colour; null and
                // every other value fall back to the luce colour.
                return (commodity != null && commodity.ToUpper().Equals("Gas".ToUpper()) ?
                    ColorApp.COMMODITY_GAS : ColorApp.COMMODITY_LUCE);
            }
        }
        public interface IAutoletturaContoTerzi : IBaseView
        {
            void SetList(List<RetrieveListResponse.AutoReading> list);

            void SetPlaceholderView(string text);

            void GoToInserisciUtente();

            void GoToDispoAutoletturaContoTerzi(SalesForceContainer container);
        }
    }
}
