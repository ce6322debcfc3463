/*
 * Title and call-to-action text fields, the same four strings that EntityList holds at its top
 * level.
 */
using System;
namespace NewLoyalty.Loyalty.Home.Model
{
    public class HeaderLoyalty
    {
		public String title { get; set; }
        public String cta { get; set; }
        public String ctaLabel { get; set; }
        public String ctaValue { get; set; }
  
    }
}
