/*
 * Declares an empty class whose only member is a parameterless constructor that does nothing.
 */
using Newtonsoft.Json;
using NewLoyalty.Utils;
using NewLoyalty.ServiceError.Service;
using NewLoyalty.Models.Rest;
using NewLoyalty.Login;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models.Fibra;
using NewLoyalty.Helper;

namespace NewLoyalty.Models.Merge
{
    public class TestMerge
    {
        public TestMerge()
        {
        }
    }
}
