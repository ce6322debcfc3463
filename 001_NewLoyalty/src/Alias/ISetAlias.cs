/*
 * Declares the alias view, which only adds a close action.
 */
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Alias
{
    public interface ISetAlias : IBaseView
    {
        void CloseView();
    }
}
