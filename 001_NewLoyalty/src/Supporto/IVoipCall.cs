/*
 * VoIP call screen contract. Each member is an action the controller asks the view to take: start
 * or stop VoIP and the call, switch audio or speaker, handle errors, permission problems,
 * unavailability and timeouts, minimise, go back, open URLs by key, evaluate, or write.
 */
using System;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Supporto
{
    public interface IVoipCall : IBaseView
    {

        void StartVoipAction();

        void StopVoipAction();

        void StartCallAction();

        void StopCallAction();

        void SwitchAudioAction();

        void ErrorRetryAction();

        void PermissionErrorAction();

        /// <summary>
        /// This is the only state action that takes a text, which is the title to show.
        /// </summary>
        void VoipUnavailableAction(String title);

        void SupportoRequestAction();

        void SpeakerAction();

        void PageLoadedAction();

        void MinimizeAction();

        void BackToHomeAction();

        void GoBackOnTimeout();

        void OpenUrl(String keyUrl);

        void StartEvaluation();

        void GoToScrivici(String url);

        void CloseAlertAction();
    }
}
