/*
 * Extension lookups over a card list. Each returns the first card whose supply code or contract
 * account equals the given string exactly, using a case-sensitive ordinal match. A null list or no
 * match yields null, and a null key is compared as an empty string.
 */
using static NewLoyalty.Forniture.Model.CardResponse;
using System.Collections.Generic;
using System.Linq;

namespace NewLoyalty.Extensions.PushNotification
{
	public static class CardsExt
	{
		public static Card GetCardByFornitura(this List<Card> cards, string codiceFornitura)
		{
			codiceFornitura = codiceFornitura ?? string.Empty;
			Card result = null;
			if (cards != null)
			{
				result = cards.Where((Card q) => q.codiceFornitura.Equals(codiceFornitura)).FirstOrDefault();
			}
			return result;
		}

		public static Card GetCardByContoContrattuale(this List<Card> cards, string contoContrattuale)
		{
			contoContrattuale = (contoContrattuale ?? string.Empty);
			Card result = null;
			if (cards != null)
			{
				result = cards.Where((Card q) => q.contoContrattuale.Equals(contoContrattuale)).FirstOrDefault();
			}
			return result;
		}
	}
}
