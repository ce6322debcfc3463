/*
 * Tax-code calculation view. The controller fills the province, municipality or country pickers,
 * each with a title, clears the city, enables the button, and reports success.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration
{
    public interface ICalcolaCFView: IBaseView
    {
        void OnCalcolaCFOK();

        void ShowListProvincia(List<String> list, String titolo);

        void ShowListComune(List<String> list, String titolo);

        void ShowListStati(List<String> list, String titolo);

        void ClearCitta();

        void EnableButton(Boolean isEnable);
    }
}
