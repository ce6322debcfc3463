/*
 * OreFree alert variants. Info is zero, the default.
 */
namespace NewLoyalty.OreFree.MVP
{
    public enum TypeAlertOreFree
    {
         Info,

         ResetFasciaBase,

         ThankYouPage,

         KoPage,

         FibraCoperturaOk
    }
}
