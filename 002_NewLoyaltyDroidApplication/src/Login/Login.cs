/*
 * Two login states, loggato and account, numbered zero and one.
 */
namespace NewLoyalty.Droid.Application.Login
{

    public enum Login
    {
        loggato,
        account
    }

}
