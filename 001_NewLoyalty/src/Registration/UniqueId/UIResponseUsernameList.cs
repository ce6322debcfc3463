/*
 * Models the username-recovery result kept in the session: the accounts found, an optional
 * subtitle, whether editing is offered and the page variant. PageUsernamePresenter reads these to
 * enable login, set the subtitle, show the edit footer and, for PHONE_NUMBER_NOT_FOUND, show a
 * config description.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Registration.UniqueId
{
	//manage past response from username
	public class UIResponseUsernameList : BaseResponse
	{
        public bool ShowEditUsername {
			get;
			set;
		}

		public string subTitle {
			get;
			set;
		}

		public enum TypeItemUsernamePage
		{
			MIGRATED,
			PHONE_NUMBER_NOT_FOUND
		}

		public UIResponseUsername[] accounts
		{
			get;
			set;
		}

		//verificationId
		public string verificationId
		{
			get;
			set;
		}
		//token
		public string token
		{
			get;
			set;
		}

		public TypeItemUsernamePage typeItemUsernamePage
		{
			get;
			set;
		}
	}

	//modello dei dati della username
	public class UIResponseUsername
	{
		public UIResponseUsername()
		{

		}

		public string email
		{
			get;
			set;
		}

		public string phoneNumber
		{
			get;
			set;
		}

		public string phoneNumberReal
		{
			get;
			set;
		}

		public string emailReal
		{
			get;
			set;
		}

		public string title
		{
			get;
			set;
		}

		public string value
		{
			get;
			set;
		}
	}
}
