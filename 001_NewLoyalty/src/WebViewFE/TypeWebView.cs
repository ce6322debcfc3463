/*
 * Enumerates nine web view kinds; NONE comes first, so it is the default.
 */
namespace NewLoyalty.WebViewFE
{
    public enum TypeWebView
    {
        NONE,       TROVACI,    GAME,
        LOYALTY,    MERGE,      FIBRA,
        CHAT,       ALTRI_CANALI, EUMETRA
    }
}
