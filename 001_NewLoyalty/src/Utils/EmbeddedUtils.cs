using System.IO;
using System.Reflection;

namespace NewLoyalty.Utils
{
    /// <summary>
    /// Reads the scripts embedded in this assembly under NewLoyalty.Resources.
    /// </summary>
    public static class EmbeddedUtils
    {
        public enum FileNames
        {
            LightningWrapper,
            LightningWrapperDroid
        }

        /// <summary>
        /// The content of NewLoyalty.Resources.{name}.js, or an empty string when it is missing.
        /// </summary>
        public static string GetContentFromFile(string name)
        {
            using (var stream = typeof(EmbeddedUtils).GetTypeInfo().Assembly.GetManifestResourceStream("NewLoyalty.Resources." + name + ".js"))
            {
                if (stream == null)
                {
                    Logger.Log("Embedded file not found: " + name);
                    return string.Empty;
                }
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
