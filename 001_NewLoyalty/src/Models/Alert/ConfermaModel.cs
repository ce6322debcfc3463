/*
 * Holds the text and button options for a confirmation dialog. The constructor defaults to showing
 * the cancel and first buttons, hiding the close button and closing once a result is chosen.
 */
namespace NewLoyalty.Models.Alert
{
	public class ConfermaModel
	{

		public ConfermaModel()
		{
			ShowCancelButton = true;
			CloseOnResult = true;
			HiddenCloseButton = true;
			HiddenFirstButton = false;
		}

		public bool UniqueId { get; set; }

		public string Title { get; set; }

		public string SubTitle { get; set; }

		public string FirstButton { get; set; }

		public string SecondButton { get; set; }

		public bool ShowCancelButton { get; set; }

		public bool HiddenFirstButton { get; set; }

		public bool HiddenCloseButton { get; set; }

		public bool CloseOnResult { get; set; }
	}
}
