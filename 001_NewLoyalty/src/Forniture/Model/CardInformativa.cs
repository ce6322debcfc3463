/*
 * Informational card read from JSON; body comes from the key richText and backgroundColor from
 * bgColor, while the other properties keep their own names.
 */
using Newtonsoft.Json;

namespace NewLoyalty.Forniture.Model
{
	public class CardInformativa
	{
		public CardInformativa ()
		{
		}

		[JsonProperty(PropertyName = "richText")]
		public string body { set ; get; }

		public string bgImgUrl { set ; get; }

		[JsonProperty(PropertyName = "bgColor")]
		public string backgroundColor { set ; get; }

		public string ctaValue { set ; get; }

		public string cta { set ; get; }
	}
}
