/*
 * Authentication purposes: Login (0, the default) or Merge.
 */
namespace NewLoyalty.Login.AutenticazioneForte
{
    public enum TypeAuthentication
    {
        Login, Merge
    }
}
