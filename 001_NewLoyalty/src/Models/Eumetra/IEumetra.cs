/*
 * Lets a controller close the screen or open the consents section.
 */
namespace NewLoyalty.Models.Eumetra
{
    public interface IEumetra
    {

        void ClosePage();

        void OpenConsentsSection();

    }
}
