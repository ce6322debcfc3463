/*
 * Plain data holder for a card's title, description, image URL and visibility flag.
 */
using Newtonsoft.Json;

namespace NewLoyalty.Forniture.Model
{
	public class CardEumetra
	{
		public string Title { get; set;}

		public string Description { get; set;}

		public string ImgUrl { get; set;}

		public bool IsVisible { get; set;}

		public CardEumetra ()
		{
		}
	}
}
