/*
 * Routes the profile-completion start screen to the first data-entry screen, based on the legacy
 * state set through SetStateLegacy. Cases 3, 4 and 7 open phone number entry, cases 5 and 6 open
 * email username entry, and case 8 opens personal-ID entry with the session's user email. Any
 * other state makes TapDone do nothing.
 */
using System;
using NewLoyalty.Helper;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration.Interface;
using NewLoyalty.Registration.UniqueId;

namespace NewLoyalty.Registration.RecoveryUSername_ModificaNumero
{
    public class StartFlowCompleteProfilePresenter
    {
        StartFlowCompleteProfileView view;
        InteractorRecoveryAndCompleteProfile interactor;
        StatiLegacy stateLegacy;

        public StartFlowCompleteProfilePresenter(StartFlowCompleteProfileView view)
        {
            this.view = view;
            interactor = new InteractorRecoveryAndCompleteProfile();
        }


        public void OnViewReady()
        {
            // Null-conditional calls make this a no-op when no view was supplied. The description
            // comes from config; the button and title texts are fixed.
            view?.SetDescription(SessionManager.Instance.AppConfig.app.completeProfile.startFlowCompleteProfileDescription);
            view?.SetTitleButton("Inizia");
            view?.SetTitlePage("Completa il tuo profilo");
        }

        public string Informativa()
        {
            // Substitutes the new phone number stored in the session for the [NUMBER] placeholder
            // in the configured text.
            return SessionManager.Instance.AppConfig.app.recoveryAccessData.modifyEmailSubtileThroughNumber.Replace("[NUMBER]", SessionManager.Instance.PhoneNumberlNew); ;
        }

        public void SetStateLegacy(StatiLegacy stateLegacy)
        {
            this.stateLegacy = stateLegacy;
        }

        

        public void TapDone()
        {
            // Each branch passes the state on so the next screen can pick its own behaviour, such
            // as whether to request an OTP or add the personal ID.
            if (stateLegacy == StatiLegacy.Case3_UsernamePhoneNumberNotFound)
            {
                view?.GoToSetPhoneNumberCompleteProfile(stateLegacy);
            }
            else if (stateLegacy == StatiLegacy.Case4_UsernamePhoneNumberNotFound)
            {
                view?.GoToSetPhoneNumberCompleteProfile(stateLegacy);
            }
            else if (stateLegacy == StatiLegacy.Case5_UsernameEmailNotFound)
            {
                view?.GoToSetUsernameEmailCompleteProfile(stateLegacy);
            }
            else if (stateLegacy == StatiLegacy.Case6_UsernameEmailAndPersonalIdNotFound)
            {
                view?.GoToSetUsernameEmailCompleteProfile(stateLegacy);
            }
            else if (stateLegacy == StatiLegacy.Case7_UsernamePhoneNumberAndPersonalIdNotFound)
            {
                view?.GoToSetPhoneNumberCompleteProfile(stateLegacy);
            }
            else if (stateLegacy == StatiLegacy.Case8_UsernamePersonalIdNotFound)
            {
               
                // Case8 skips the contact step and passes the email already held in the session.
                view?.GoToInsertCf(stateLegacy, SessionManager.Instance.UserEmail);
               
            }
        }
    }
}
