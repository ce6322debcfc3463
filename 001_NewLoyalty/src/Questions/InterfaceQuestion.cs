/*
 * Question screen contract: enable the button or close the page.
 */
using System;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Questions
{
    public interface InterfaceQuestion : IBaseView
    {
        void EnableButton(Boolean isEnable);

        void ClosePage();
    }
}
