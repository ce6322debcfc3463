using System;
using NewLoyalty.Helper;

namespace NewLoyalty.Models.Alert
{
	/// <summary>
	/// Content for a thank-you page: title, subtitle, up to two buttons, underlined footer links
	/// and close behaviour.
	/// </summary>
	public class ThankYouModel
    {
		/// <summary>
		/// The first button is filled by default; the second keeps the enum's default value.
		/// </summary>
		public ButtonStyle FirstButtonStyle { get; set; } = ButtonStyle.FILL;

		public ButtonStyle SecondButtonStyle { get; set; }

		public TypeThankYouPage typeThankYouPage { get; set; }

		public TypeTYPRecovery typTypeRecovery { get; set; }
		public String Title { get; set; }

		public String SubTitle { get; set; }

		public String FirstButton { get; set; }

		public String SecondButton { get; set; }


		/// <summary>
		/// Gets or sets the top underline footer.
		/// </summary>
		/// <value>The top underline footer.</value>
		public string topUnderlineFooter { get; set; }

		/// <summary>
		/// Gets or sets the underline footer.
		/// </summary>
		/// <value>The underline footer.</value>
		public String UnderlineFooter { get; set; }

		/// <summary>
		/// Gets or sets the sub underline footer.
		/// </summary>
		/// <value>The sub underline footer.</value>
		public String SubUnderlineFooter { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:Thankyou.Models.ThankYouModel"/> is underline clicked.
		/// </summary>
		/// <value><c>true</c> if is underline clicked; otherwise, <c>false</c>.</value>
		public bool IsUnderlineClicked { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:Thankyou.Models.ThankYouModel"/> is sub underline clicked.
		/// </summary>
		/// <value><c>true</c> if is sub underline clicked; otherwise, <c>false</c>.</value>
		public bool IsSubUnderlineClicked { get; set; }

		public CloseEventType CloseTypeEvent { get; set; }
        public string externalWebUrl { get; set; }
        public bool showInAppReview { get; set; }
        public bool showInAppReviewPagamenti { get; set; }

		//Parametri di tracking per pagamenti
		public string IdTransazione { get; set; }
		public string NumeroOrdine { get; set; }
		public bool IsPagamentoOK { get; set; }
    }
}
