/*
 * Prospect home view contract: it only opens a URL in a browser.
 */
using System;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.HomeProspect.Interface
{
	public interface IHomeProspectView : IBaseView
	{
		void GoToBrowser(String url);
	}
}
