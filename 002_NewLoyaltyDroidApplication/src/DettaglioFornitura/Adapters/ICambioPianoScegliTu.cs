/*
 * Callback for a card tap that reports the tapped card by its index.
 */
namespace NewLoyalty.Droid.Application.DettaglioFornitura.Adapters
{
    public interface ICambioPianoScegliTu
    {
        void OnCardClicked(int index);
    }
}
