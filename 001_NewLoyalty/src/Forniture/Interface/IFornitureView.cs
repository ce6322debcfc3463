/*
 * View contract for the supply list screen. Cards arrive as a List<Card>, and they are reloaded
 * apart from the banner viewer, which ReloadVisore refreshes. GoToAttivazione, GoToRidotta,
 * GoToCessataCard and GoToSospesa each take the Card they concern. The view also covers loyalty
 * sign-up; external, internal and in-app links; store, order, assistance, FAQ question and alert;
 * the Fibra banner and the disservice overlay; an informative card; and the Eumetra card, whose
 * visibility, title, description and image are each set by a separate call.
 */
using static NewLoyalty.Forniture.Model.CardResponse;
using static NewLoyalty.Home.Model.GetVisoreResponse;
using NewLoyalty.Utils.Core;
using System.Collections.Generic;
using NewLoyalty.Forniture.Model;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.WebViewFE;
using NewLoyalty.OreFree.MVP;

namespace NewLoyalty.Forniture.Interface
{
    public interface IFornitureView : IBaseView
    {
        void GetListCards(List<Card> cards);

        void ReloadCards();

        void GoToAttivazione(Card card);

        void GoToRidotta(Card card);

        void GoToCessataCard(Card card);

        void GoToSospesa(Card card);

        void ReloadVisore(List<Banner> banners);

        void OpenIscrizioneLoyalty();

        void OpenExternalLink(string url);

        /// <summary>
        /// Shares its signature with IHome.OpenUrlInterno and IHomeLoyalty.OpenUrlInterno.
        /// </summary>
        void OpenUrlInterno(string url, string title, string color, ConfigWebView config);

        void GoToStore();

        void GoToOrderCard();

        void GoToAssistenza();

        void GoToQuestions(Question Question);

        void GoToAlert(AlertOreFree mode);

        void GoToFibra();

        void HiddenBannerFibra(bool Hidden);

        void GoToOverlayDisservice();

        void GoToInternalLink(string urlLink, string titleSection);

        void SetCardInformativa(CardInformativa cardInformativa);

        void GoToNavigateCardInfo(string url);

        void HiddenCardEumetra(bool hidden);

        void SetCardEumetraTitle(string title);

        void SetCardEumetraDescription(string description);

        void SetCardEumetraImageUrl(string imageUrl);

        void GoToEumetra(ConfigWebView configWebview);

        void GoToSupport();
    } 
}
