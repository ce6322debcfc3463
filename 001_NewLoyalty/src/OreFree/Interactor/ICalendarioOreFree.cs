/*
 * Calendar screen contract. The controller supplies months with header and footer texts and day
 * headings, toggles the footer, and can reload the table or close the page.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.OreFree.Interactor
{
    public interface ICalendarioOreFree: IBaseView
    {
        void SetMesi(List<MVP.Mese> mesi, String headerSection, String footerButton);

        void ClosePage();

        void SetHeaderDay(List<String> days);

        void SetFooterEnable(Boolean isEnable);

        void ReloadTable();
    }
}
