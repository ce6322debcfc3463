/*
 * Forwards action and screen-state events to the Adobe Mobile analytics SDK. Each string map is
 * first rebuilt as a map of Java objects with lowercased values, and each tracking call is
 * followed by NavigationPathIteractor.AddLog(null). The class also appends visitor data to URLs
 * through the SDK and picks a user identifier, preferring the configured one over the SDK's
 * tracking identifier.
 */
using System;
using System.Collections.Generic;
using Com.Adobe.Mobile;
using Com.Adobe.Mobile.Target;
using Newtonsoft.Json;
using NewLoyalty.Helper;
using NewLoyalty.Interface;
using NewLoyalty.Logging.NavigationPath;
using NewLoyalty.Utils;

namespace NewLoyalty.Droid.Application.Utility.Boot
{
    public class AnalyticsManager : IAnalyticsManager
    {
        /// <summary>
        /// The map must be non-null: this loop does not check it, while TrackState does.
        /// </summary>
        public void TrackAction(string title, Dictionary<string, string> dictionary)
        {

            Logger.Log("ANALYTICS - TRACK ACTION " + title);

            var actionMap = new Dictionary<string, Java.Lang.Object>();

            foreach (KeyValuePair<string, string> entry in dictionary)
            {
                // Null values become empty strings and others are lowercased, so "Home" is sent as
                // "home". Each string converts implicitly to a Java object.
                if (entry.Value != null)
                {
                    actionMap.Add(entry.Key, entry.Value.ToLower());
                    Logger.Log("ANALYTICS - TRACK ACTION key :" + entry.Key + " value :" + entry.Value.ToLower());
                }
                else
                {
                    actionMap.Add(entry.Key, string.Empty);
                }
            }

            Com.Adobe.Mobile.Analytics.TrackAction(title, actionMap);

            NavigationPathIteractor.AddLog(null);
        }

        public void TrackState(string title, Dictionary<string, string> dictionary)
        {
            Logger.Log("ANALYTICS - TRACK STATE " + title);

            var stateMap = new Dictionary<string, Java.Lang.Object>();

            if (dictionary != null)
            {
                foreach (KeyValuePair<string, string> entry in dictionary)
                {
                    if (stateMap.ContainsKey(entry.Key))
                    {
                        stateMap[entry.Key] = entry.Value.ToString().ToLower();
                    }
                    else
                    {
                        // Here a null value is stored as null, not as the empty string that
                        // TrackAction uses.
                        stateMap.Add(entry.Key, entry.Value?.ToString().ToLower());
                    }
                    Logger.Log("ANALYTICS - TRACK STATE key :" + entry.Key + " value :" + (entry.Value?.ToLower()));
                }

            }

            // A null input map still produces a call, with an empty state map.
            Com.Adobe.Mobile.Analytics.TrackState(title, stateMap);
            NavigationPathIteractor.AddLog(null);
        }

        public string VisitorAppend(string url)
        {
            Logger.Log("VisitorAppend " + url);
            return Visitor.AppendToURL(url);
        }

        public string GetUserIdentifier()
        {
            // Falls back to the SDK's tracking identifier only when the configured identifier is
            // null or empty.
            string userIdentifier = Config.UserIdentifier;
            if (string.IsNullOrEmpty(userIdentifier))
            {
                userIdentifier = Com.Adobe.Mobile.Analytics.TrackingIdentifier;
            }
            return userIdentifier;
        }
    }
}
