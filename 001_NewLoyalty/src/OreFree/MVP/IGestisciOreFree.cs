/*
 * List screen contract. The controller pushes the full list on each reload, sets the title, closes
 * the page, or opens the slider for one chosen item.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.OreFree.MVP.Models;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.OreFree.MVP
{
    public interface IGestisciOreFree:IBaseView
    {
        void ReloadList(List<ModelGestioneOreFree> list);

        void ClosePage();

        void GoToSlider(ModelGestioneOreFree item);

        void SetTitlePage(String titlePage);

    }
}
