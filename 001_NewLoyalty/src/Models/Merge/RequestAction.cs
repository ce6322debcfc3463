/*
 * Single request kind for merge. It is not interchangeable with the other RequestAction enums.
 */
namespace NewLoyalty.Models.Merge
{
    public enum RequestAction
    {

        CONFIG_PROCESS

    }
}
