/*
 * View contract for the Fibra coverage check, whose address input has three parts: municipality,
 * street and house number, which TypeLabelHint also names. Each part has a method that populates
 * its list and one that clears it. The street and house-number fields can each be enabled and
 * emptied separately. GoToLeadACaldo takes a TypeLeadFibra, which is declared in the leadACaldo
 * namespace, and ShowConfirmPopup takes an AlertOreFree.
 */
using NewLoyalty.Fibra.autocomplete.Model;
using NewLoyalty.Fibra.leadACaldo;
using NewLoyalty.OreFree.MVP;
using NewLoyalty.Utils.Core;
using System.Collections.Generic;

namespace NewLoyalty.Fibra.autocomplete
{
    public enum TypeLabelHint
    {
        comune, indirizzo, civico
    }

    public interface InterfaceVerificaCoperturaFibra : IBaseView
    {
        void SetButton(string title);

        void SetHeader(string title, string subTitle, string desc);

        void SetHintLabel(ModelCityAutocompleteBody model);

        void SetFooter(string title);

        void EnableButton(bool enable);

        void GoToBack();

        void GoToLeadACaldo(TypeLeadFibra typeLeadFibra);

        void PopulateListMunicipality(List<ComuneFibra> comuni);

        void PopulateListAddress(List<IndirizzoFibra> indirizzi);

        void PopulateListHouseNumber(List<NumeroCivicoFibra> numeri);

        void EnableAddressEt(bool isEnable);

        void EnableHouseNumberEt(bool isEnable);

        void SetEmptyAddressEt();

        void SetEmptyHouseNumberEt();

        void ClearListMunicipality();

        void ClearListAddress();

        void ClearListHouseNumber();

        void ShowConfirmPopup(AlertOreFree model);
    }
}
