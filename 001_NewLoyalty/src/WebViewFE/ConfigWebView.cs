using System.Text;
using System.Collections.Generic;

namespace NewLoyalty.WebViewFE
{
    /// <summary>
    /// Describes how a page is opened: target url, HTTP method, parameters and display options,
    /// with setters returning this for chaining.
    /// </summary>
    public class ConfigWebView
    {
        #region property

        /// <summary>
        /// Gets or sets the custom title.
        /// </summary>
        /// <value>The custom title.</value>
        public string CustomTitle { get; set; }
        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        public string url { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="NewLoyalty.WebViewFE.ConfigWebView"/> has to go back in web view.
        /// </summary>
        /// <value><c>true</c> if has to go back in web view; otherwise, <c>false</c>.</value>
        public bool HasToGoBackInWebView { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="NewLoyalty.WebViewFE.ConfigWebView"/> hide tab bar.
        /// </summary>
        /// <value><c>true</c> if hide tab bar; otherwise, <c>false</c>.</value>
        public bool HideTabBar { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="NewLoyalty.WebViewFE.ConfigWebView"/> evvanix mia domain.
        /// </summary>
        /// <value><c>true</c> if evvanix mia domain; otherwise, <c>false</c>.</value>
        public bool EvvanixMiaDomain { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="NewLoyalty.WebViewFE.ConfigWebView"/> force reload.
        /// </summary>
        /// <value><c>true</c> if force reload; otherwise, <c>false</c>.</value>
        public bool ForceReload { get; set; }
        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        public Dictionary<string, string> parameters { get; set; }
        /// <summary>
        /// Gets or sets the method.
        /// </summary>
        /// <value>The method.</value>
        public HttpMethodEnum _method { get; set; }
        /// <summary>
        /// Gets or sets the type web view.
        /// </summary>
        /// <value>The type web view.</value>
        public TypeWebView typeWebView { get; set; }
        /// <summary>
        /// Http method for the request
        /// </summary>
        public enum HttpMethodEnum { GET, POST }

        #endregion

        #region constructor

        /// <summary>
        /// Inizializes the config webview with default values
        /// </summary>
        public ConfigWebView()
        {
            CustomTitle = null;
            url = null;
            // Defaults: back navigation stays inside the web view, the tab bar shows, GET is used
            // and the page type is LOYALTY.
            HasToGoBackInWebView = true;
            HideTabBar = false;
            EvvanixMiaDomain = false;
            ForceReload = false;
            // Null parameters mean none are sent; ToString and the url and body builders all
            // accept null.
            parameters = null;
            _method = HttpMethodEnum.GET;
            typeWebView = TypeWebView.LOYALTY;
        }

        #endregion


        #region getter setter

        public HttpMethodEnum GetMethod()
        {
            return this._method;
        }

        /// <summary>
        /// Setters return the same instance so calls can be chained.
        /// </summary>
        public ConfigWebView SetUrl(string url)
        {
            this.url = url;
            return this;
        }

        public string GetUrl()
        {
            return this.url;
        }

        public ConfigWebView SetParameters(Dictionary<string, string> parameters)
        {
            this.parameters = parameters;
            return this;
        }

        public Dictionary<string, string> GetParameters()
        {
            return this.parameters;
        }

        public ConfigWebView SetMethod(HttpMethodEnum method)
        {
            this._method = method;
            return this;
        }

        public TypeWebView GetTypeWebView()
        {
            return this.typeWebView;
        }

        public ConfigWebView SetEvvanixMiaDomain(bool EvvanixMiaDomain)
        {
            this.EvvanixMiaDomain = EvvanixMiaDomain;
            return this;
        }

        public bool GetEvvanixMiaDomain()
        {
            return this.EvvanixMiaDomain;
        }

        public ConfigWebView SetForceReload(bool forceReload)
        {
            this.ForceReload = forceReload;
            return this;
        }

        public bool GetForceReload()
        {
            return this.ForceReload;
        }

        #endregion

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("URL: " + this.url);
            sb.AppendLine("METHOD: " + this._method.ToString());
            // Without parameters only the url and method lines are printed.
            if (parameters == null) return sb.ToString();
            sb.AppendLine("Parameters");
            foreach (var key in parameters.Keys)
            {
                // Values are printed in full, including any token present in the parameters.
                sb.AppendLine(key + ": " + parameters[key]);
            }
            return sb.ToString();
        }


    }
}
