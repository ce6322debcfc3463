/*
 * View model for the web-bill screen, filled by BollettaWebPresenter. It holds the activation
 * state, the display texts, and the email and phone shown only when the service is active. It also
 * keeps the supply code, commodity and configuration response, which are later handed to the
 * SalesForceContainer.
 */
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Models.Rest;

namespace NewLoyalty.Dispositive.BollettaWeb
{
	public class BollettaWebModel
	{
		public StatoBollettaWeb statoBollettaWeb
		{
			get;
			set;
		}

		public bool isRevoca
		{
			get;
			set;
		}

		public string titleSection
		{
			get;
			set;
		}

		public string title
		{
			get;
			set;
		}

		public string subTitle
		{
			get;
			set;
		}

		public string desc
		{
			get;
			set;
		}

		public string email
		{
			get;
			set;
		}

		public string cell
		{
			get;
			set;
		}

		public string buttonDispositiva
		{
			get;
			set;
		}

		public string buttonFooter
		{
			get;
			set;
		}

		public string CodiceFornitura
		{
			get;
			set;
		}

		public GetDispositivesConfResponse DispositiveResponse
		{
			get;
			set;
		}

		public string Commodity
		{
			get;
			set;
		}

		public BollettaWebModel()
		{
		}
	}
}
