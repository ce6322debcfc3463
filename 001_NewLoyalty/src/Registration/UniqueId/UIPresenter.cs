/*
 * Provides static helpers shared by the registration screens. Two of them show a single alert, and
 * only when no alert is already visible. The third asks the account match service whether a
 * username or personal ID exists and parses the reply into ExistsResultEnum.
 */
using NewLoyalty.Enumerators;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace NewLoyalty.Registration.UniqueId
{
    public class UIPresenter
    {
        public UIPresenter()
        {

        }

        public static void ShowAlert()
        {
			if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
			{
				ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
			}
        }

		public static void ShowAlertErrorContattareIlSupporto()
		{
			if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
			{
				ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorCFNotRecovered());
			}
		}



        public static async Task<Enumerators.ExistsResultEnum> ExistsAccountEvvanix(IBaseView view,string username=null,string personalId=null)
        {
            view.Loader(true);
            Registration.InteractorAccount interactorAccount = new Registration.InteractorAccount();
            // The arguments are personalId, username, an empty phone number and flag "1"; either
            // optional value may be null.
            var response = await interactorAccount.Match(personalId, username, String.Empty,"1");
            view.Loader(false);
            // Defaults to ERROR. A null response or missing data throws inside the try, is logged,
            // and leaves ERROR in place. Parsing ignores case, so "phonenumber" maps to
            // PHONENUMBER.
            var existResult = Enumerators.ExistsResultEnum.ERROR;
            try
            {
                existResult = (Enumerators.ExistsResultEnum)Enum.Parse(typeof(Enumerators.ExistsResultEnum), response.data.match, true);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            return existResult;
        }
    }
}
