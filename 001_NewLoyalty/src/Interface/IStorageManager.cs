/*
 * Asynchronous file contract: load a configuration by name or save JSON, each call with its own
 * decryption or encryption flag.
 */
using System.Threading.Tasks;

namespace NewLoyalty.Interface
{
    public interface IStorageManager
    {
        Task<string> LoadFileConfiguration(string name, bool Decrypt);

        Task<bool> SaveFile(string fileName, string json, bool Encrypt);
    }
}
