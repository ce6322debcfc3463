/*
 * Declares the 2G overlay view: title, CTA title, item list and closing.
 */
using System.Collections.Generic;
using NewLoyalty.Consumi2G.Model;

namespace NewLoyalty.Consumi2G
{
    public interface IOverlay2G
    {
        void ClosePage();

        void SetTitle(string title);

        void SetCTATitle(string ctaTitle);

        void SetList(List<ItemOverlay2G> list);
    }
}
