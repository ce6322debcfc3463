/*
 * Plain data holders for the chat. ChatRequest serializes under the upper-case Newtonsoft.Json
 * keys in its attributes, ChatSession keeps the five identifiers that ChatPresenter holds before
 * login, and ChatPreLogin carries a KO title and body.
 */
namespace NewLoyalty.Models.Chat
{
	public class ChatRequest
	{
		[Newtonsoft.Json.JsonProperty("ACCESS_TOKEN")]
		public string accessToken { get; set; }

		[Newtonsoft.Json.JsonProperty("CHANNEL_KEY")]
		public string channelKey { get; set; }

		[Newtonsoft.Json.JsonProperty("ID_ACCOUNT")]
		public string idAccount { get; set; }

		[Newtonsoft.Json.JsonProperty("REQUEST_ACTION")]
		public string requestAction { get; set; }

		[Newtonsoft.Json.JsonProperty("SOURCE_CHANNEL")]
		public string sourceChannel { get; set; }

		[Newtonsoft.Json.JsonProperty("LOGIN_TOKEN")]
		public string loginToken { get; set; }
	}

	public class ChatSession
	{
		public string UserId { get; set; }
		public string Alias { get; set; }
		public string SecureKey { get; set; }
		public string IdGenesys { get; set; }
		public string ChatId { get; set; }
	}

	public class ChatPreLogin
	{
		public string TitleMessageKoHermes { get; set; }
		public string BodyMessageKoHermes { get; set; }
	}
}
