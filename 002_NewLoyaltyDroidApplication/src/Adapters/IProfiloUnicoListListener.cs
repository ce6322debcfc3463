namespace NewLoyalty.Droid.Application.Adapters
{
    /// <summary>
    /// Implemented by the profile screen that shows ProfiloUnicoListAdapter; the rows report no
    /// taps.
    /// </summary>
    public interface IProfiloUnicoListListener
    {
    }
}
