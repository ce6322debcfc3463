/*
 * Picks the payment status shown for a supply card; an active fiber card always gets an empty
 * string.
 */
using System;
using System.Collections.Generic;
using static NewLoyalty.Forniture.Model.CardResponse;

namespace NewLoyalty.ServiziStatoConti
{
    public class HelperStatoFornitura
    {
        public static String GetStatoPagamentoFornitura(Card card, List<StatoFornitura> statoFornitura)
        {
            if (card.IsFibra)
            {
                if (card.GetStatoFornitura.Equals(StatoFornituraTipo.ATTIVA))
                {
                    return string.Empty;
                }
            }

            foreach(var stato in statoFornitura)
            {
                // The first entry whose contoContrattuale is a substring of the card's wins; an
                // empty card account or no match returns an empty string.
                if (!string.IsNullOrEmpty(card.contoContrattuale) && card.contoContrattuale.Contains(stato.contoContrattuale))
                    return stato.statoPagamentoFornitura;
            }
            return string.Empty;
        }
    }
}
