/*
 * Single request kind for chat. Same-named enums in the Fibra and Merge namespaces are separate
 * types.
 */
namespace NewLoyalty.Models.Chat
{
    public enum RequestAction
    {

        CONFIG_PROCESS

    }
}
