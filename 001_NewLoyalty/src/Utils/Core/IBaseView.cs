/*
 * Declares one method, Loader, whose isShow flag picks between showing and hiding.
 */
namespace NewLoyalty.Utils.Core
{
    public interface IBaseView
    {
        void Loader(bool isShow);
    }
}
