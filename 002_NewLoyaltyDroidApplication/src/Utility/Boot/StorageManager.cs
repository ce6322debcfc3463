using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using NewLoyalty.Interface;
using NewLoyalty.Utils;

namespace NewLoyalty.Droid.Application.Utility.Boot
{
    /// <summary>
    /// Files in the app's files dir. With the crypto flag the content is kept AES-encrypted, as
    /// Base64 of the IV followed by the cipher text.
    /// </summary>
    public class StorageManager : IStorageManager
    {
        /// <summary>
        /// The key is derived from the package name, so another app's files can't be read with it.
        /// </summary>
        private static byte[] Key => SHA256.HashData(Encoding.UTF8.GetBytes(Android.App.Application.Context.PackageName + "/NewLoyalty"));

        /// <summary>
        /// Read synchronously: the start-up check waits on the result from the UI thread.
        /// </summary>
        public Task<string> LoadFileConfiguration(string name, bool Decrypt)
        {
            var path = Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, name);
            if (!File.Exists(path))
            {
                return Task.FromResult<string>(null);
            }
            var content = File.ReadAllText(path);
            return Task.FromResult(Decrypt ? DecryptText(content) : content);
        }

        public Task<bool> SaveFile(string fileName, string json, bool Encrypt)
        {
            try
            {
                var path = Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, fileName);
                File.WriteAllText(path, Encrypt ? EncryptText(json) : json);
                return Task.FromResult(true);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return Task.FromResult(false);
            }
        }

        public static string EncryptText(string text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text ?? string.Empty), aes.IV);
                var data = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(data, 0);
                cipher.CopyTo(data, aes.IV.Length);
                return Convert.ToBase64String(data);
            }
        }

        /// <summary>
        /// A text that was not written encrypted gives null.
        /// </summary>
        public static string DecryptText(string text)
        {
            try
            {
                var data = Convert.FromBase64String(text);
                using (var aes = Aes.Create())
                {
                    aes.Key = Key;
                    var iv = data.AsSpan(0, 16).ToArray();
                    return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16).ToArray(), iv));
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is ArgumentException)
            {
                Logger.Log(ex);
                return null;
            }
        }
    }
}
