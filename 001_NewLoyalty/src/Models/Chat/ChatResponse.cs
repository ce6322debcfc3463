/*
 * Parses the chat web view's JSON string into a ChatResponse. It keeps the raw text, maps the body
 * to ChatJson, and converts the action text to ChatActionsEnumeration so that ChatPresenter can
 * dispatch it.
 */
using System;
using NewLoyalty.Helper.IntegrazioneFE;

namespace NewLoyalty.Models.Chat
{
	public class ChatResponse
	{
		public ChatActionsEnumeration action { get; set; }
		public ChatJson parametri { get; set; }
		public string rawParametri { get; set; }

		public ChatResponse()
		{
		}

		public ChatResponse(string param)
		{
			rawParametri = param;

			try
			{
				if (param != null)
				{
					parametri = WebviewFEHelper.ChatJsonToModel(param);
				}

				ChatActionsEnumeration result;
				// If the text names no enum member, result stays at the enum's default value. A
				// null param leaves parametri null, so this line throws and the catch sets
				// notApplicable.
				Enum.TryParse(parametri.action, out result);
				action = result;
			}
			catch (Exception e)
			{
				Utils.Logger.Log(e);

				action = ChatActionsEnumeration.notApplicable;
			}
		}

		public override string ToString()
		{
			return string.Format("[ChatRequestFE: action={0}, parametri={1}]", action, parametri);
		}
	}

	public class ChatJson
	{
		[Newtonsoft.Json.JsonProperty("REQUEST_ACTION")]
		public string action { get; set; }

		[Newtonsoft.Json.JsonProperty("payload")]
		public ChatPayload payload { get; set; }
	}

	public class ChatPayload
	{
		[Newtonsoft.Json.JsonProperty("name")]
		public string name { get; set; }

		[Newtonsoft.Json.JsonProperty("values")]
		public System.Collections.Generic.Dictionary<string, string> values { get; set; }
	}
}
