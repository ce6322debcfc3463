/*
 * Two strong-auth fields; ClientNumber is 0 and the default.
 */
namespace NewLoyalty.Login.AutenticazioneForte
{
    public enum InputTextType
    {
        ClientNumber, ContractNumber
    }
}
