/*
 * Card title, description and call-to-action text fields, all plain strings with no behavior or
 * validation.
 */
using System;
namespace NewLoyalty.Loyalty.Home.Model
{
    public class UtenteNonIscrivibileLoyalty
    {
		public String cardTitle { get; set; }
        public String cardDesc { get; set; }
        public String cta { get; set; }
        public String ctaLabel { get; set; }
        public String ctaValue { get; set; }

    }
}
