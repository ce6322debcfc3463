/*
 * Handler for intercepted URLs, plus the done and back actions they can carry.
 */
using System;

namespace NewLoyalty.Sia.Interfaces
{
    public interface ISiaUrlHandler
    {
        void UrlIntercepted(String url);
    }

    public enum SiaUrlActions
    {
        done,
        back
    }
}
