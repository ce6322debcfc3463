/*
 * Splash outcomes. GoToTour is zero, so an unset value routes to the tour.
 */
namespace NewLoyalty.Splash
{
    public enum TypePage
    {

        GoToTour,

        GoToSnodo,

        GoToLogin,

        GoToHomeProspect,

        GoToHome,

        Error,

        SpecialCase

    }
}
