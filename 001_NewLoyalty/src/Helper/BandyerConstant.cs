/*
 * App ID strings for production and sandbox, fixed at compile time.
 */
namespace NewLoyalty.Helper
{
    public static class BandyerConstant
    {
        public const string PRODUCTION = "YOUR_BANDYER_PRODUCTION_APP_ID";
        public const string SANDBOX = "YOUR_BANDYER_SANDBOX_APP_ID";
    }

}
