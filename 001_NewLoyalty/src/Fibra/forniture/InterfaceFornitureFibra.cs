/*
 * View contract for choosing a supply for Fibra: header, button label and enabling, the
 * ItemFornituraFibra list, and navigation back, to the coverage check or to available coverage.
 * TypeFornituraFibra lists six supply kinds.
 */
using NewLoyalty.Utils.Core;
using System.Collections.Generic;

namespace NewLoyalty.Fibra.forniture
{
    public enum TypeFornituraFibra
    {
        FORNITURA_GAS, FORNITURA_LUCE, FORNITURA_ATTIVA, fibra, xdsl, stopADF
    }

    public interface InterfaceFornitureFibra : IBaseView
    {
        void SetHeader(string title, string subTitle);

        void SetButton(string title);

        void SetListForniture(List<ItemFornituraFibra> list);

        void EnableButton(bool Enable);

        void GoToCoperturaDisponibile();

        void GoToVerificaCopertura();

        void GoToBack();
    }
}
