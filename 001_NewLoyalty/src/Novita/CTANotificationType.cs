/*
 * Call-to-action kinds. NO_ACTION is last, so the zero default is ACTION_URL and not NO_ACTION.
 */
namespace NewLoyalty.Novita
{
	public enum CTANotificationType
	{

		ACTION_URL,

		ACTION_WEBVIEW_INT,

		ACTION_CALL,

		ACTION_LOYALTY,

		ACTION_TROVACI,

		ACTION_FIBRA,

        NO_ACTION
	}

}
