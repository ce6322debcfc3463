namespace NewLoyalty.Helper
{
    /// <summary>
    /// Common base of the interactors that call the backend through the Connector.
    /// </summary>
    public abstract class BaseInteractor
    {
    }
}
