/*
 * Login view contracts and the enums they exchange. ILoginView extends IMergeView, so a login
 * screen must also handle the merge and legacy-profile steps: super user, home chosen by
 * TypeGoToLogin, merge URL, missing data and the complete-profile flow chosen by StatiLegacy.
 * IRecuperaPassword and loyalty enrollment step 2 also use ValidationField.
 */
using NewLoyalty.Models.Alert;
using NewLoyalty.Social;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Login
{
    public enum ViewType
    {
        PrimoAccesso, SecondoAccesso
    }

    public enum ValidationField
    {
        /// <summary>
        /// none and EMPTY are separate members, 2 and 3; success is 0 and the default.
        /// </summary>
        success, error, none, EMPTY
    }

    public enum  TypeGoToLogin
    {
        AUTENTICAZIONE_FORTE, PROSPECT_PURO, HOME, ERROR, LOGIN
    }

    public enum TypeResponseLogin
    {
        AUTENTICAZIONE_FORTE, CREDENZIALI_ERRATE, PROSPECT_PURO, USER_ACTIVATION, TOKEN, ERROR, LOGIN_BUSINESS_ERROR
    }

    public enum LocalAuth
    {
        /// <summary>
        /// Indefinito is 0, so an unset LocalAuth is Indefinito.
        /// </summary>
        Indefinito, NonAbilitato, Abilitato, AppenaRegistrato, Registrato
    }

    /// <summary>
    /// Default is 0, the Case3 to Case8 members are 7 to 12, and None is last at 22.
    /// </summary>
    public enum StatiLegacy
    {
        Default,
        Error,
        UsersToMigrate,
        NotUsersToMigrate,
        NoResponseFromAccountManager,
        UsersToCompletePhoneNumberNotFound,
        UsersToCompletePhoneNumberClear,
        Case3_UsernamePhoneNumberNotFound,
        Case4_UsernamePhoneNumberNotFound,
        Case5_UsernameEmailNotFound,
        Case6_UsernameEmailAndPersonalIdNotFound,
        Case7_UsernamePhoneNumberAndPersonalIdNotFound,
        Case8_UsernamePersonalIdNotFound,
        Consents,
        CodFisc,
        Email,
        Nome,
        PhoneNumber,
        Login,
        Home,
        Password,
        Otp,
        None
    }

    public interface ILoginView : IBaseView, IMergeView
    {
        void GoToAutenticazioneForte();

        void GoToForgotPasswordExternalLink(string urlString, string titleSection);

        void GoToForgotPassword();

        void GoToForgotUsername();

        void GoToRegister();

        void GoToHomeProspect();

        void AlertCustom(ThankYouModel thankYouModel);

        void ErrorUsername(ValidationField validation);

        void EnableButtonLogin(bool enabled);

        void SetUsername(string username);

        void GoToSocial(string url, string titlePage, TypeSocial social);

		void GoToLocalAuthentication();

		/// <summary>
		/// In ILoginView, CheckLocalAuth, CheckBiometricsAvailability and CheckTypeLogin are the
		/// only members that return a value, each a bool.
		/// </summary>
		bool CheckLocalAuth ();

		bool CheckBiometricsAvailability ();

		bool CheckTypeLogin ();

		void PasswordAggiornata();

        void GoToSupport();
    }

    public interface IMergeView : IBaseView
    {
		void GoToSuperUser();

		void GoToHome(TypeGoToLogin street);

        void GoToMerge(string url);

        void GoToDatiMancanti(StatiLegacy start);

        void AlertAvvisoDatiMancanti(ConfermaModel model);

        void GoToStartFlowCompleteProfile(StatiLegacy statoLegacy);
    }
}
