using NewLoyalty.Logging.Piattaforma;
using Plugin.CurrentActivity;

namespace NewLoyalty.Logging.NavigationPath
{
    /// <summary>
    /// The path of screens the user goes through, kept among the target lines of the gateway log.
    /// </summary>
    public static class NavigationPathIteractor
    {
        /// <summary>
        /// Adds a step to the path; without a text the step is the screen in front.
        /// </summary>
        public static void AddLog(string step)
        {
            GWLogInteractor.TragetLogging(step ?? CrossCurrentActivity.Current.Activity?.GetType().Name);
        }
    }
}
