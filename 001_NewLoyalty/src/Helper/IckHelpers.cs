using System.Threading.Tasks;
using NewLoyalty.Utils;

namespace NewLoyalty.Helper
{
    public static class IckHelpers
    {
        /// <summary>
        /// Logs the exceptions of a task that nobody awaits, so they are not lost.
        /// </summary>
        public static void ManageTaskError(Task task)
        {
            if (task != null && task.IsFaulted)
            {
                foreach (var exception in task.Exception.Flatten().InnerExceptions)
                {
                    Logger.Log(exception);
                }
            }
        }
    }
}
