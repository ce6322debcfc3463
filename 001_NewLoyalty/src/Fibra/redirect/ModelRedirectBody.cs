/*
 * Holds the texts of the redirect-to-web page, all copied from the app config when the object is
 * built. The footer gets its link filled in, and the three bullet points are gathered in order
 * into center. The properties stay settable, so values can be changed after construction.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using static NewLoyalty.Models.AppConfig;

namespace NewLoyalty.Fibra.redirect
{
    public class ModelRedirectBody
    {
        /// <summary>
        /// SessionManager's AppConfig, including its redirectFibra section, must be loaded before
        /// this runs, because every value is read here and not refreshed later.
        /// </summary>
        public ModelRedirectBody()
        {
            title = SessionManager.Instance.AppConfig.app.fibra.redirectFibra.title;
            titlePage = SessionManager.Instance.AppConfig.app.fibra.redirectFibra.titlePag;
            buttonAccedi = SessionManager.Instance.AppConfig.app.fibra.redirectFibra.buttonAccedi;
            buttonHome = SessionManager.Instance.AppConfig.app.fibra.redirectFibra.buttonHome;
            header = SessionManager.Instance.AppConfig.app.fibra.redirectFibra.header;
            footer = SessionManager.Instance.AppConfig.app.fibra.redirectFibra.footer;
            // Replaces every "#LINK#" placeholder with the URL returned for the "spazioEvvanix"
            // key; the footer text must not be null, or Replace throws.
            footer = footer.Replace("#LINK#", Link.GetUrl("spazioEvvanix", true));

            // Points 1 to 3 are added in this order, so the view shows them in config order.
            center = new List<string>();
            center.Add(SessionManager.Instance.AppConfig.app.fibra.redirectFibra.point1);
            center.Add(SessionManager.Instance.AppConfig.app.fibra.redirectFibra.point2);
            center.Add(SessionManager.Instance.AppConfig.app.fibra.redirectFibra.point3);
        }

        public string title
        {
            get;
            set;
        }

        public string titlePage
        {
            get;
            set;
        }

        public string header
        {
            get;
            set;
        }

        public string footer
        {
            get;
            set;
        }

        public List<string> center
        {
            get;
            set;
        }

        public string buttonAccedi
        {
            get;
            set;
        }

        public string buttonHome
        {
            get;
            set;
        }
    }
}
