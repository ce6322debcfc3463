/*
 * Declares three component kinds, an info contract whose setters each take a title, a value and a
 * loading flag, and a hook that clicks a spinner.
 */
namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{

    public enum TypeComponent { Header, Grafico, OtherInfo}

    public interface IOtherInfo : IGetInfo
    {
        void SetConsumoStimato(string title, string value, bool isModeLoad);
        void SetOreFree(string title, string value, bool isModeLoad);
        void SetSpesaCompEnergia(string title, string subTitle, string value, bool isModeLoad);
    }

    public interface ISpinneClick
    {
        void PerformClickSpinner();
    }
}
