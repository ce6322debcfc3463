/*
 * Presents the FAQ list to an IFaq view. A click passes the click guard, is tracked in analytics,
 * has its detail placeholders filled, and then goes to the detail view.
 */
using static NewLoyalty.Models.AppConfig;
using System;
using System.Linq;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Supporto.Faq;
using System.Collections.Generic;
using NewLoyalty.Interface;
using NewLoyalty.Utils;
using System.Net;

namespace NewLoyalty.Supporto.Faq
{
	public class FaqPresenter
	{
		IFaq iview;
		IGetDevice device;

		public FaqPresenter(IFaq iview)
		{
			this.iview = iview;
			this.device = ServiceBoot.Instance.GetDevice;
		}

		public void OnViewReady()
		{

		}
      
		public string GetTitle(){
            return FAQConstants.title;
        }

		public void FaqClick(FAQ faq)
		{
			// Returns before tracking or tag replacement when ClickManager refuses the click.
			if (!ClickManager.CanClick(ToString()))
				return;

			ConstantAnalytics.RootSupportoTrackState(ConstantAnalytics.TypeSupporto.faq, faq.title);
			// The FAQ's detail list is replaced before navigation, so the view gets the filled
			// text.
			faq.faqDetail = ReplaceTags(faq.faqDetail);
            iview.GoToFaqDetail(faq);
        }

		/// <summary>
		/// Changes the passed list in place and returns that same list. Only the first entry
		/// containing TAG_TOKEN is replaced; any later tagged entries keep their raw tags.
		/// </summary>
		public List<FaqDetail> ReplaceTags(List<FaqDetail> faqs)
		{
			var faqReturn = new FaqDetail();
			FaqDetail first = faqs.FirstOrDefault(x => x.description.Contains(FAQConstants.TAG_TOKEN));
			int index = faqs.IndexOf(first);
            if (index != -1)
			{
				faqReturn.resetService = false;
				string accountId = WebUtility.UrlEncode(SessionManager.Instance.AccountIdJakala);
				string deviceName = this.device.GetDeviceName();
				// resetService is true only when the token entry also holds TAG_ACCOUNT_ID.
				if (first.description.Contains(FAQConstants.TAG_ACCOUNT_ID))
				{
					faqReturn.resetService = true;
				}
                    
				// The account id is URL-encoded, but the token and device name go in unchanged.
				// Outside Prod, the portal host is then switched to the stage host.
				var description = first.description.Replace(FAQConstants.TAG_ACCOUNT_ID, accountId)
									   .Replace(FAQConstants.TAG_TOKEN, SessionManager.Instance.Token)
				                       .Replace(FAQConstants.TAG_DEVICE_NAME, deviceName);

                
                //Replace BaseUrl
                if(Constants.TYPE_SERVICE_POINTER != BasePointerService.Prod)
				    description = description.Replace("https://portal.example", "https://portal-stage.example");

				// The new entry copies only the title, description and resetService; any other
				// FaqDetail fields are left at their defaults.
				faqReturn.title = first.title;
				faqReturn.description = description;
				faqs[index] = faqReturn;
			}

			return faqs;
		}
	}
}
