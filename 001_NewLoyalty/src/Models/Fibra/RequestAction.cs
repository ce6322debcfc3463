/*
 * Single request kind for Fibra. It is distinct from the Chat and Merge enums of the same name.
 */
namespace NewLoyalty.Models.Fibra
{
    public enum RequestAction
    {

        CONFIG_PROCESS

    }
}
