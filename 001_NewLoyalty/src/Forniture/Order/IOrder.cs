/*
 * View contract for the card order page: a four-string header, a card list and closing. Tap has
 * Back as its only member.
 */
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Utils.Core;
using System.Collections.Generic;

namespace NewLoyalty.Forniture.Order
{
    public enum Tap
    {
        Back
    }

    public interface IOrder : IBaseView
    {
        void SetHeader(string title, string SubDesc, string Desc, string button);

        void SetList(List<Card> list);

        void ClosePage();
    }
}
