/*
 * Wraps two password-recovery calls made through the shared Connector. The first posts an email
 * and the app version to an authentication endpoint. The second posts a user with realm "customer"
 * to an identity recovery endpoint. Both reduce the reply to a boolean for the caller.
 */
using NewLoyalty.Enumerators;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Login.Interface;
using NewLoyalty.Proxy;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using System;
using System.Threading.Tasks;

namespace NewLoyalty.Registration.UniqueId
{
    public class UIInteractor
    {
        public UIInteractor()
        {

        }
        public async Task<bool> RecuperaPassword(String email)
        {
            IAppVersionManager appVersionManager = ServiceBoot.Instance.GetVersionManager;
            RecuperaPasswordRequest request = new RecuperaPasswordRequest() { Content = new RecuperaPasswordRequest.DataContent() { AppVer = appVersionManager.GetVersion(), address = email } };
            var result = await Connector.Instance.PostRequestAsync<RecuperaPasswordResponse>("v1/recuperapwd", request, MicroservicesNames.AUTHENTICATION,TypeRequest.ManualShowAlertWithStatus);
            // Success requires a non-null result whose Data is a RecuperaPasswordResponse and
            // whose status passes IsResponseSuccess.
            if (result != null && result.Data is RecuperaPasswordResponse && result.IsResponseSuccess())
            {
                return true;
            }
            else if(result != null && result.Status != null && result.Status.result!=null && result.Status.result == "REC01")
            {
                return true;
            }
            return false;
        }

        async public Task<bool> UIRecuperaPassword(String email)
        {
            // Any exception raised while building or sending the request is logged, and the method
            // returns false.
            try
            {
                User user = new User();
                user.username = email;
                user.realm = "customer";
                UIRequestPassword request = new UIRequestPassword() { data = new UIRequestPassword.DataContent() { user = user } };
                var result = await Connector.Instance.PostRequestAsync<UIResponse>($"gestione unique idv1/recovery/recoverpassword", request, MicroservicesNames.IDENTITY,TypeRequest.ManualShowAlert);
                if (result != null && result.IsResponseSuccess())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            return false;
        }

    }
}
