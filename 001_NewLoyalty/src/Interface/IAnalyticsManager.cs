/*
 * Analytics contract: state and action tracking with string key-value pairs, a URL rewritten by
 * VisitorAppend, and a user identifier.
 */
using System.Collections.Generic;

namespace NewLoyalty.Interface
{
	public interface IAnalyticsManager
    {
        void TrackState(string actionName, Dictionary<string, string> keyvalues);
        void TrackAction(string actionName, Dictionary<string, string> keyvalues);

        string VisitorAppend(string url);

        string GetUserIdentifier();
    }
}
