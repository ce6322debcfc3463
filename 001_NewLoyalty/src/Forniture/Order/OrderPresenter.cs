/*
 * Lets the user reorder supply cards. OnViewReady loads the cards in the background and hands them
 * to the view. Save turns the reordered list into identifier strings and stores them as JSON under
 * "REFRESH_ORDER_CARD" in shared settings, then closes the page. Tap only closes the page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NewLoyalty.Rest;
using NewLoyalty.Proxy;
using NewLoyalty.Helper;
using NewLoyalty.Forniture.Model;
using Newtonsoft.Json;
using NewLoyalty.Interface;
using NewLoyalty.Helper.Boot;
namespace NewLoyalty.Forniture.Order
{
    public class OrderPresenter
    {
        private IOrder iview;
        public OrderPresenter(IOrder iview)
        {
            this.iview = iview;
        }

        public void OnViewReady()
        {
            GetCards().ContinueWith(arg =>
            {
            });
        }

        /// <summary>
        /// Header and list are set only when cards arrive; otherwise only the loader is hidden.
        /// </summary>
        private async Task<CardResponse> GetCards()
        {
            iview.Loader(true);
            var response = await BackgroundRequest.Instance.RequestCard(TypeRequest.AutomaticShowAlert);
            iview.Loader(false);
            if (response?.Cards != null)
            {
                iview.SetHeader("Ordina le tue forniture", "Ordina le tue forniture", "Disponi come preferisci la visualizzazione delle card forniture sulla tua home page", "Salva");
                iview.SetList(response.Cards);
            }
            return response;
        }

        public void Tap(Tap tap)
        {
            iview.ClosePage();
        }

        /// <summary>
        /// A null list saves nothing and leaves the page open. Each card's identifier concatenates
        /// codiceFornitura, pod, contoContrattuale and offertaAttiva, e.g. "A"+"B"+"C"+"D" →
        /// "ABCD", with null parts adding nothing. The JSON array keeps the order the view passed.
        /// </summary>
        public void Save(List<CardResponse.Card> list)
        {
            if (list != null)
            {
                var listIdentificativeOrder = new List<string>();
                foreach (var item in list)
                {
                    string identificativeNewOrderElement = item.codiceFornitura + item.pod + item.contoContrattuale + item.offertaAttiva;
                    listIdentificativeOrder.Add(identificativeNewOrderElement);
                }
                var strSerializedListIdentificativeOrder = JsonConvert.SerializeObject(listIdentificativeOrder, Formatting.None, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });
                var sharedSettings = ServiceBoot.Instance.GetShareSettings;
                sharedSettings.Set("REFRESH_ORDER_CARD", strSerializedListIdentificativeOrder, true);
                sharedSettings.GetString("REFRESH_ORDER_CARD", true);
                iview.ClosePage();
            }
        }
    }
}
