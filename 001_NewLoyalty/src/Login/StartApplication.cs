/*
 * Reads two boolean flags from shared settings at startup: CheckSuperUser copies "Set_SuperUser"
 * into Constants.SuperUser, and HasCloseAppFlyer returns the value stored under
 * Constants.KEYAppsFlyer.
 */
using System;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Login
{
    public class StartApplication
    {
        public void CheckSuperUser() => Helper.Constants.SuperUser = ServiceBoot.Instance.GetShareSettings.GetBoolean("Set_SuperUser");

        public bool HasCloseAppFlyer()
        {
            var isClose = false;
            // Any exception while reading is logged, and the method then returns false.
            try
            {
                isClose = ServiceBoot.Instance.GetShareSettings.GetBoolean(Helper.Constants.KEYAppsFlyer);
            }
            catch (Exception e)
            {
                Utils.Logger.Log(e);
            }
            return isClose;
        }

    }
}
