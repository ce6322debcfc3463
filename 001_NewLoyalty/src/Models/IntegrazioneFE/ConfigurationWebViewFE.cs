/*
 * Holds the URL for a front-end web view, given at construction and replaceable through the URL
 * property.
 */
using NewLoyalty.Helper;
using NewLoyalty.Managers;

namespace NewLoyalty.Models.IntegrazioneFE
{
	public class ConfigurationWebViewFE
	{
		string _URL = string.Empty;

		public ConfigurationWebViewFE(string url)
		{
			this._URL = url;
		}

		public string URL
		{
			get
			{
				return _URL;
			}

			set
			{
				_URL = value;
			}
		}

	}
}
