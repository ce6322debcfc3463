/*
 * Reply of the version check. Beyond the BaseResponse fields it carries a server time as a long, a
 * blocking flag and an AppConfig string.
 */
using Newtonsoft.Json;
using NewLoyalty.Enumerators;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.Utils;

namespace NewLoyalty.CheckVersion
{
    public class CheckVersionResponse : BaseResponse
    {
        public long timeMillisOraServer { get; set; }
        public bool blocking { get; set; }

        public string AppConfig { get; set; }

        public CheckVersionResponse() {}
    }
}
