using NewLoyalty.Rest;
using NewLoyalty.Models.Mgm;
using NewLoyalty.Models.Login;
using NewLoyalty.Utils;
using NewLoyalty.Helper.Handler;
using NewLoyalty.Enumerators;
using NewLoyalty.Managers;
using NewLoyalty.Rest.Helper;
using NewLoyalty.Utils.Core;
using NewLoyalty.Access.Services;
using NewLoyalty.Models.Mgm.Ranking;
using Newtonsoft.Json;
using NewLoyalty.Home.Enums;

namespace NewLoyalty.Novita
{
    /// <summary>
    /// Has no members.
    /// </summary>
    public class MgmInteractor
    {
    }
}
