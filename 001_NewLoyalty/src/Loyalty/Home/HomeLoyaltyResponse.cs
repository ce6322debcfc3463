/*
 * Plain models for the home loyalty reply: member data plus an entity list with header text and a
 * list of tiles. Each tile carries display text, colors, call-to-action fields and an optional
 * wallet. Tile works out its card type from its category string.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Models;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Loyalty.Home
{
	public class HomeLoyaltyResponse : BaseResponse
	{
		public long timestamp { get; set; }
		public String member { get; set; }
		public EntityList entityList { get; set; }
        public String accountIdCrypt { get; set; }
        public String userUPNCrypt { get; set;}
	}
	public class EntityList {
        public String title { get; set; }
        public String cta { get; set; }
        public String ctaLabel { get; set; }
        public String ctaValue { get; set; }

        public List<Tile> tiles {
            get;
            set;
        }
    }
    public class Tile
    {
        /// <summary>
        /// These are the known category values. tipoCard checks only the wallet one; every other
        /// category is treated the same way.
        /// </summary>
        public const String CATEGORIA_WALLET = "WALLET";
        public const String CATEGORIA_ATTIVITA_SETTIMANALI = "ATTIVITA_SETTIMANALI";
        public const String CATEGORIA_CONCORSO = "CONCORSO";

        public String category { get; set; }
        public String title { get; set; }
        public String subtitle { get; set; }
        public String description { get; set; }
        public String ctaLabel { get; set; }
        public String cta { get; set; }
        public String ctaValue { get; set; }
        public String bgGradient1 { get; set; }
        public String bgGradient2 { get; set; }
        public String textColorHi { get; set; }
        public String textColorLow { get; set; }
        public String bgImage { get; set; }
        public String daysLeft { get; set; }
        public Wallet wallet { get; set; }

        public CardType tipoCard
        {
            get
            {
                // A null or empty category returns NONE before ToUpper runs, because ToUpper would
                // throw on a null category.
                if (String.IsNullOrEmpty(category))
                {
                    return CardType.NONE;
                }
                // Upper-casing makes the match ignore case, so "wallet" or "Wallet" both become
                // "WALLET" and give WALLET.
                if (category.ToUpper().Equals(CATEGORIA_WALLET))
                {
                    return CardType.WALLET;
                }

                // Any other non-empty category, including ATTIVITA_SETTIMANALI and CONCORSO,
                // becomes OTHER.
                return CardType.OTHER;
            }
        }
    }
    /// <summary>
    /// Available and expiring amounts each come as a pair of strings, kept as text, not numbers.
    /// </summary>
    public class Wallet
    {
        public String available { get; set; }
        public String availableValue { get; set; }
        public String expiring { get; set; }
        public String expiringValue { get; set; }
    }

    
}
