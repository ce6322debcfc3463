/*
 * Declares a one-method contract: RefreshPage takes no arguments and returns nothing.
 */
namespace NewLoyalty.Utils.Core
{
    public interface IBackHelper
    {
        void RefreshPage();
    }
}
