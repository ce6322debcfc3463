using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration
{
    /// <summary>
    /// Name and surname step of registration.
    /// </summary>
    public interface ICheckNomeCognomeView : IBaseView, ICheckMissingDate
    {
    }
}
