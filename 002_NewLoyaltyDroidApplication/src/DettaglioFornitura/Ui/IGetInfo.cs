namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    /// <summary>
    /// Common base of the ore-free chart parts (header, chart, other info) that register with
    /// GetInfoFromPresenter; each part adds its own setters.
    /// </summary>
    public interface IGetInfo
    {
    }
}
