/*
 * Shows the rows built for the e-box archive in one list with two view types. The row whose
 * typeSection is CARD gets a CardInfoEBoxDetailView filled through the bindCard callback; all
 * other rows reuse PianiSubscriptionAdapter.RowHolder. Headers and the description fill only the
 * title text. Every other type is a receipt, shown as its period month, its movement and the
 * balance after it.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.Subscription.Helper;
using NewLoyalty.Subscription.Rest;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Adapters
{
    /// <summary>
    /// The e-box archive as SubscriptionHelper.GetModelFromDictionary lays it out: the balance card,
    /// the headers (years), the description and a row per receipt (month, movement, balance left).
    /// </summary>
    public class StoricoEBoxAdapter : RecyclerView.Adapter
    {
        private readonly List<ModelStoricoEBox> rows;
        private readonly Action<CardInfoEBoxDetailView> bindCard;

        public StoricoEBoxAdapter(List<ModelStoricoEBox> rows, Action<CardInfoEBoxDetailView> bindCard)
        {
            this.rows = rows;
            this.bindCard = bindCard;
        }

        public override int ItemCount => rows.Count;

        /// <summary>
        /// The TypeEBox value serves as the view type, so OnCreateViewHolder can tell the card from
        /// the text rows.
        /// </summary>
        public override int GetItemViewType(int position) => (int)rows[position].typeSection;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == (int)TypeEBox.CARD)
            {
                // The card view is created in code rather than inflated, and CardHolder only wraps
                // it.
                return new CardHolder(new CardInfoEBoxDetailView(parent.Context));
            }
            return new PianiSubscriptionAdapter.RowHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_subscription_row, parent, false));
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var row = rows[position];
            switch (row.typeSection)
            {
                case TypeEBox.CARD:
                    // The caller's callback fills the card each time it is bound.
                    bindCard((CardInfoEBoxDetailView)holder.ItemView);
                    break;
                // A one-element array shows only the title and hides the detail and the note.
                case TypeEBox.HEADER:
                    (holder as PianiSubscriptionAdapter.RowHolder).Bind(new[] { row.year });
                    break;
                case TypeEBox.OTHER_INFO:
                    (holder as PianiSubscriptionAdapter.RowHolder).Bind(new[] { row.otherInfo });
                    break;
                // Every type other than CARD, HEADER and OTHER_INFO lands here and needs a
                // non-null moneyBox.
                default:
                    var movement = SubscriptionHelper.FormatBalance(row.moneyBox.invoiceAmount);
                    // Each amount is written as integerPart followed by decimalPart and " €"; the
                    // balance line is prefixed with "Saldo".
                    var balance = SubscriptionHelper.FormatBalance(row.moneyBox.cumulativeAmount);
                    (holder as PianiSubscriptionAdapter.RowHolder).Bind(new[]
                    {
                        SubscriptionHelper.GetMonthFromInvoiceDate(row.moneyBox.refPeriodStartDate, row.moneyBox.refPeriodEndDate),
                        movement.integerPart + movement.decimalPart + " €",
                        "Saldo " + balance.integerPart + balance.decimalPart + " €"
                    });
                    break;
            }
        }

        private class CardHolder : RecyclerView.ViewHolder
        {
            public CardHolder(View itemView) : base(itemView)
            {
            }
        }
    }
}
