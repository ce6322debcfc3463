/*
 * Defines an empty class with only a parameterless constructor and no members.
 */
using NewLoyalty.Rest;

using NewLoyalty.OreFree;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Models;
using System.Net.Http;
using NewLoyalty.Managers;

namespace NewLoyalty.Subscription.Rest
{
    public class TopEbox
    {
        public TopEbox()
        {
        }


    }
}
