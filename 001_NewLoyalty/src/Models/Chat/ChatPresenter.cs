/*
 * Routes action messages from the chat web view to the app. Each ChatResponse action does one of
 * these: saves or clears chat identifiers, shows or removes the floating chat button, closes the
 * page, toggles the loader, sends analytics, or shows an error page. A non-empty session token,
 * checked on each message, marks a logged-in user. That choice selects between per-user shared
 * settings with FabManager and the in-memory ChatSession with FabPreLoginManager. The view handles
 * the page-level effects, and the KO page reaches it at most once while the session flag
 * IsShowedKoPage stays set.
 */
using NewLoyalty.Managers;
using NewLoyalty.Proxy;
using NewLoyalty.Models;
using NewLoyalty.Fab;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Rest.Responses;
using NewLoyalty.Utils;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.WebViewFE;

namespace NewLoyalty.Models.Chat
{
	public class ChatPresenter
	{
		IChat view;
		/// <summary>
		/// Read once when the presenter is built. Every stored chat key is this username followed
		/// by a fixed suffix, e.g. user "u1" gives "u1userId", so values saved before a user change
		/// stay under the old prefix.
		/// </summary>
		private string keyUsername = SessionManager.Instance.Username;

		WebViewFEPresenter webViewFEPresenter;

		public ChatPresenter(IChat view, WebViewFEPresenter webViewFEPresenter)
		{
			this.webViewFEPresenter = webViewFEPresenter;
			this.view = view;
		}

		public void BridgeAppChat(ChatResponse response)
		{
			// The loader is hidden before any action is handled, so only startLoader leaves it
			// visible afterwards.
			view.Loader(false);

			Logger.Log("Procedura di react Chat Elaboro: [" + response.action + "] ");

			webViewFEPresenter.IsStartService();

			switch (response.action)
			{
				case ChatActionsEnumeration.storeChat:
					// Nothing is stored or shown when the payload has no values dictionary, and
					// any key missing from it leaves its identifier as an empty string.
					if (response.parametri?.payload?.values != null)
                    {

						string userId = "";
						string alias = "";
						string secureKey = "";
						string idGenesys = "";
						string chatId = "";


						if (response.parametri.payload.values.ContainsKey("userId"))
						{
							response.parametri?.payload?.values.TryGetValue("userId", out userId);
						}

						if (response.parametri.payload.values.ContainsKey("alias"))
						{
							response.parametri?.payload?.values.TryGetValue("alias", out alias);
						}

						if (response.parametri.payload.values.ContainsKey("secureKey"))
						{
							response.parametri?.payload?.values.TryGetValue("secureKey", out secureKey);
						}

						if (response.parametri.payload.values.ContainsKey("idGenesys"))
						{
							response.parametri?.payload?.values.TryGetValue("idGenesys", out idGenesys);
						}

						if (response.parametri.payload.values.ContainsKey("chatId"))
						{
							response.parametri?.payload?.values.TryGetValue("chatId", out chatId);
						}

						// A logged-in user gets the identifiers persisted under per-user keys and
						// the logged-in button. Before login they are kept only in memory on
						// SessionManager, and the pre-login button is used.
						if (!string.IsNullOrEmpty(SessionManager.Instance.Token))
						{
							ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "userId", userId, true);
							ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "alias", alias, true);
							ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "secureKey", secureKey, true);
							ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "idGenesys", idGenesys, true);
							ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "chatId", chatId, true);

							FabManager.Shared.Create(FabState.FabChat);
						}
						else
						{
							ChatSession chatSession = new ChatSession()
							{
								UserId = userId,
								Alias = alias,
								SecureKey = secureKey,
								IdGenesys = idGenesys,
								ChatId = chatId
							};

							SessionManager.Instance.ChatSession = chatSession;
							FabPreLoginManager.Shared.Create(FabPreLoginManager.FabPreLoginState.FabChat);
						}
                    }
					break;
				// Clearing writes empty strings instead of removing keys, and only for a logged-in
				// user. Before login only the pre-login button is destroyed, and the in-memory
				// ChatSession is left as it is.
				case ChatActionsEnumeration.clearData:
					if (!string.IsNullOrEmpty(SessionManager.Instance.Token))
					{
						ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "userId", string.Empty, true);
						ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "alias", string.Empty, true);
						ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "secureKey", string.Empty, true);
						ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "idGenesys", string.Empty, true);
						ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "chatId", string.Empty, true);

						FabManager.Shared.Destroy();
					}
					else
					{
						FabPreLoginManager.Shared.Destroy();
					}
					break;
				// The button is created before the page closes, so a minimized chat stays
				// reachable; closeChat removes it instead.
				case ChatActionsEnumeration.minimizeChat:

					if (!string.IsNullOrEmpty(SessionManager.Instance.Token))
					{
						FabManager.Shared.Create(FabState.FabChat);
					}
					else
					{
						FabPreLoginManager.Shared.Create(FabPreLoginManager.FabPreLoginState.FabChat);
					}
					view.ClosePage();

					break;
				case ChatActionsEnumeration.closeChat:
					view.ClosePage();

					if (!string.IsNullOrEmpty(SessionManager.Instance.Token))
					{
						FabManager.Shared.Destroy();
					}
					else
					{
						FabPreLoginManager.Shared.Destroy();
					}

					break;
				case ChatActionsEnumeration.trackAction:
				case ChatActionsEnumeration.trackState:

					// trackState is reported as an app state and trackAction as an app action; a
					// missing payload sends nothing.
					if (response.parametri?.payload != null)
					{
						ConstantAnalytics.TraceChatReact(response.parametri?.payload, ((response.action == ChatActionsEnumeration.trackState) ? ConstantAnalytics.Chat.ChatAppState : ConstantAnalytics.Chat.ChatAppAction));
					}

					break;
				case ChatActionsEnumeration.startLoader:
				case ChatActionsEnumeration.stopLoader:

					view.Loader((response.action == ChatActionsEnumeration.startLoader));

					break;
				case ChatActionsEnumeration.sessionExpired:

					Expired(response.parametri?.payload);

					break;
				// The page is closed and the button removed before the error manager opens the
				// store.
				case ChatActionsEnumeration.goToStore:
					view.ClosePage();

					if (!string.IsNullOrEmpty(SessionManager.Instance.Token))
					{
						FabManager.Shared.Destroy();
					}
					else
					{
						FabPreLoginManager.Shared.Destroy();
					}

					ServiceBoot.Instance.GetErrorManager.GoToStore();
					break;
				case ChatActionsEnumeration.koOperator:
					ShowKoPage(ChatActionsEnumeration.koOperator);
					break;
				case ChatActionsEnumeration.koTimeout:
					ShowKoPage(ChatActionsEnumeration.koTimeout);
					break;
				case ChatActionsEnumeration.koDisservizio:
					ShowKoPage(ChatActionsEnumeration.koDisservizio);
					break;
				// These actions have no effect beyond the loader hiding and the start-service call
				// made above.
				case ChatActionsEnumeration.notApplicable:
				case ChatActionsEnumeration.startProcess:
					break;
			}
		}

		/// <summary>
		/// Builds a KO thank-you page whose texts come from the supporto section of the app config,
		/// chosen by KO type; any other type leaves the texts unset. The button styles are the same
		/// for every type.
		/// </summary>
		private void ShowKoPage(ChatActionsEnumeration koType)
		{
			ThankYouModel model = new ThankYouModel();
			model.CloseTypeEvent = CloseEventType.CHAT;
			model.typeThankYouPage = TypeThankYouPage.KO_PAGE;

			switch (koType)
			{
				case ChatActionsEnumeration.koOperator:
					model.Title = SessionManager.Instance.AppConfig.app.supporto.chatAgentsNotAvailableKopTitle;
					model.SubTitle = SessionManager.Instance.AppConfig.app.supporto.chatAgentsNotAvailableKopDescription;
					model.FirstButton = SessionManager.Instance.AppConfig.app.supporto.chatAgentsNotAvailableKopFirstCtaLabel;
					model.SecondButton = SessionManager.Instance.AppConfig.app.supporto.chatAgentsNotAvailableKopSecondCtaLabel;
					break;
				case ChatActionsEnumeration.koTimeout:
					model.Title = SessionManager.Instance.AppConfig.app.supporto.chatOvertimeKopTitle;
					model.SubTitle = SessionManager.Instance.AppConfig.app.supporto.chatOvertimeDescription;
					model.FirstButton = SessionManager.Instance.AppConfig.app.supporto.chatOvertimeFirstCtaLabel;
					model.SecondButton = SessionManager.Instance.AppConfig.app.supporto.chatOvertimeSecondCtaLabel;
					break;
				case ChatActionsEnumeration.koDisservizio:
					model.Title = SessionManager.Instance.AppConfig.app.supporto.chatAgentsNotAvailableKopReactTitle;
					model.SubTitle = SessionManager.Instance.AppConfig.app.supporto.chatAgentsNotAvailableKopReactDescription;
					model.FirstButton = SessionManager.Instance.AppConfig.app.supporto.chatAgentsNotAvailableKopReactFirstCtaLabel;
					model.SecondButton = SessionManager.Instance.AppConfig.app.supporto.chatAgentsNotAvailableKopReactSecondCtaLabel;
					break;
			}

			model.FirstButtonStyle = ButtonStyle.FILL;
			model.SecondButtonStyle = ButtonStyle.BORDER_BACKGROUND_WHITE;

			// The model is built on every call, but the view receives it only while IsShowedKoPage
			// is false. The flag is set right after, so later KO messages are dropped until it is
			// reset.
			if (!SessionManager.Instance.IsShowedKoPage)
			{
				view.OperatorKo(model);
				SessionManager.Instance.IsShowedKoPage = true;
			}
		}

		/// <summary>
		/// Turns a sessionExpired message into a GEN10 status and passes it to the connector's
		/// error handling with an automatic alert. The description falls back to "Sessione scaduta"
		/// when the payload's value is missing or empty.
		/// </summary>
		private void Expired(ChatPayload payload)
		{
			string description = string.Empty;

			if (payload != null && payload.values != null && payload.values.Count > 0 && payload.values.ContainsKey("description"))
			{
				payload.values.TryGetValue("description", out description);
			}

			description = string.IsNullOrEmpty(description) ? "Sessione scaduta" : description;

			Status status = new Status();
			status.result = "GEN10";
			status.description = description;

			Connector.Instance.ManagementError("React Chat", status, false, TypeRequest.AutomaticShowAlert, null);
		}

		/// <summary>
		/// Maps a RequestAction to its wire string. CONFIG_PROCESS yields "configProcess", and any
		/// other value yields an empty string.
		/// </summary>
		private string GetStringForRequestAction(RequestAction value)
		{
			switch (value)
			{
				case RequestAction.CONFIG_PROCESS:
					{
						return "configProcess";
					}
			}

			return string.Empty;
		}

		/// <summary>
		/// Opens the support form. When it calls back with a URL, a title and an intent flag, the
		/// channel is traced and the view navigates to the scrivici screen.
		/// </summary>
		public void TapSupporto()
		{
			new SupportoChat().OpenFormSupporto((urlString, titleSection, openIntent) =>
			{
				// With no token the channel is LOGIN; with a token it is FORNITURE when
				// IsChatFromForniture is true, otherwise SUPPORTO.
				var canaleString = string.IsNullOrEmpty(SessionManager.Instance.Token) ? "LOGIN" : (SessionManager.Instance.IsChatFromForniture ? "FORNITURE" : "SUPPORTO");

				ConstantAnalytics.TracciaChatApp(ConstantAnalytics.ChatType.richiedisupportoconnessioneko, ConstantAnalytics.Chat.ChatAppAction, canaleString);

				view.GoToScrivici(urlString, titleSection, openIntent);
			});
		}
	}
}
