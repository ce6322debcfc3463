/*
 * Declares an empty interactor class in the news namespace, with no members.
 */
using NewLoyalty.Rest;
using NewLoyalty.Utils;
using NewLoyalty.Enumerators;
using NewLoyalty.Managers;
using NewLoyalty.Rest.Helper;
using NewLoyalty.Utils.Core;
using Newtonsoft.Json;
using NewLoyalty.Home.Enums;

namespace NewLoyalty.Novita
{
    public class MgmInteractor
    {
    }
}
