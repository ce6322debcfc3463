using Android.Content;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.Extensions.IntegrazioneFE
{
    /// <summary>
    /// Typed intent extras, carried as JSON strings.
    /// </summary>
    public static class IntentExtensions
    {
        public static Intent PutExtra<T>(this Intent intent, string name, T value)
        {
            return intent.PutExtra(name, JsonConvert.SerializeObject(value));
        }

        /// <summary>
        /// A missing extra gives the type's default value.
        /// </summary>
        public static T GetExtra<T>(this Intent intent, string name)
        {
            var json = intent.GetStringExtra(name);
            return json == null ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }
    }
}
