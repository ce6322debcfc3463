/*
 * View contract for the loyalty home: header and Tile list, the OnScropriClick and
 * OnRegolamentoClick taps, internal, external and internal-link URLs, the view for a user who
 * cannot enroll, and the visibility of the legal note.
 */
using NewLoyalty.Loyalty.Home.Model;
using NewLoyalty.Utils.Core;
using NewLoyalty.WebViewFE;
using System.Collections.Generic;

namespace NewLoyalty.Loyalty.Home.Interface
{
    public interface IHomeLoyalty : IBaseView
    {
        void OnScropriClick(string url, string title, string color);

        void OnRegolamentoClick(string url);

        void GetListCards(List<Tile> cards);

        void GetHeader(HeaderLoyalty headerLoyalty);

        void OpenUrlInterno(string url, string title, string color, ConfigWebView confiwebview);

        void OpenUrlEsterno(string url);

        void OpenInternalLink(string internalLink);

        void ShowUtenteNonIscrivibileView(UtenteNonIscrivibileLoyalty model);

        void SetNotaLegale(bool notaLegaleVisibile);
    }
}
