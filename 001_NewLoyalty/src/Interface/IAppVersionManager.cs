/*
 * Reports the app's build and its version as two separate strings.
 */
namespace NewLoyalty.Interface
{
    public interface IAppVersionManager
    {
        string GetBuild();

        string GetVersion();
    }
}
