/*
 * Drives an Ore Free alert whose confirm action depends on the TypeAlertOreFree stored by
 * OnViewReady, so OnViewReady must run before ActionEditOreFree. For an Info alert it checks
 * feasibility for the card's asset, then loads the card's default slot and opens the edit screen
 * with it. For ResetFasciaBase it sends a reset request starting today, and the other types only
 * close or navigate. Server calls run as started tasks whose continuations just log, with the
 * view's loader shown before each call and hidden after it.
 */
using System;
using System.Threading.Tasks;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.OreFree.Interactor;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;

namespace NewLoyalty.OreFree.MVP
{
    public class PresenterAlertOreFree
    {
        IAlertOreFree Iview;

        InteractorOreFree interactor;

        Card card;

        DefaultSlot fasciaBase;

        TypeAlertOreFree type;

        public PresenterAlertOreFree(IAlertOreFree Iview, Card card)
        {
            this.Iview = Iview;
            interactor = new InteractorOreFree();
            this.card = card;
        }

        public void OnViewReady(TypeAlertOreFree type)
        {
            this.type = type;
            if (type == TypeAlertOreFree.ResetFasciaBase)
                ConstantAnalytics.TracciaOreFree(ConstantAnalytics.OreFree.TrackState__Alert_RipristinoFasciaBase);

        }

        public void ActionEditOreFree(bool EsitoOk)
        {
            // The throttle key is the type name, because the class does not override ToString, so
            // all instances of this presenter use the same key.
            if (!ClickManager.CanClick(this.ToString()))
            {
                Logger.Log("wait");
                return;
            }

            if (type == TypeAlertOreFree.Info)
            {
                Iview.Loader(true);
                // Not awaited: the continuation only logs, and the loader is hidden inside
                // Fattibilita2G or FasciaBase.
                Fattibilita2G().ContinueWith(result => Logger.Log("Fattibilita2G Fascia base"));
            }
            else if (type == TypeAlertOreFree.ThankYouPage)
            {
                Iview.BackAndClose();
                // The review prompt needs app config with an inappreview entry and a positive
                // outcome; BackAndClose runs first regardless.
                if (SessionManager.Instance.AppConfig != null && SessionManager.Instance.AppConfig.app != null)
                {
                    if (SessionManager.Instance.AppConfig.app?.inappreview != null)
                    {
                        if (EsitoOk)
                        {
                            Iview.InAppReview();
                        }
                    }

                }
            }
            else if (type == TypeAlertOreFree.KoPage)
            {
                Iview.ClosePage();
            }
            else if (type == TypeAlertOreFree.ResetFasciaBase)
            {
                Iview?.Loader(true);
                SetResetOreFree().ContinueWith(obj => Logger.Log("reset command"));
            }
            else if (type == TypeAlertOreFree.FibraCoperturaOk)
            {

                Iview?.BackAndGoToLeadConsensati();
            }

         

        }

        async Task SetResetOreFree()
        {
            // The reset applies from DataFormatter.Today for the alert's card, identified by its
            // idAsset and pod.
            var request = new RequestResetSlot();
            request.Content = new RequestResetSlot.DataContent()
            {
                fromDate = DataFormatter.Today,
                idAsset = card.idAsset,
                pod = card.pod
            };

            var model = await interactor.CommandResetSlot(request);
            // The reset outcome decides whether the OK or the KO analytics event is sent.
            ConstantAnalytics.TracciaOreFree( model.isOkResult ? ConstantAnalytics.OreFree.TrackAction_OK_Ripristino : ConstantAnalytics.OreFree.TrackAction_KO_Ripristino
                 ,ConstantAnalytics.FasciaBaseOreFree);

            Iview.Loader(false);

            Iview.UpdateModel(model);
        }

        async Task Fattibilita2G()
        {
            var check = await interactor.Fattibilita2G(card.idAsset);

            // Only a positive feasibility check leads on to loading the default slot.
            if (check)
                CallFasciaBase();
            else
            {
                // Skips a second alert if one is already visible; the loader is hidden either way.
                Iview.Loader(false);
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {

                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorePreAttivazione(), (sender, e) => { Iview.ClosePage(); });
                }
            }
        }

        void CallFasciaBase()
        {
            FasciaBase().ContinueWith(result => Logger.Log("Response Fascia base"));
        }

        async Task FasciaBase()
        {
            // A null result hides the loader and leaves the alert open with nothing more shown.
            fasciaBase = await interactor.DefaultSlot(card.pod);

            Iview.Loader(false);

            if (fasciaBase != null)
            {
                // The loaded default slot and the card are turned into the edit-screen model.
                var result = PresenterGestisciOreFree.CreateModelGestioneOreFree(fasciaBase, card);
                Iview.MostraModificaFasciaBase(result);


            }

        }

        public void ActionNonMostrarePiu()
        {
            // Remembers the opt-out only for Info alerts; the page closes for every type.
            if (type == TypeAlertOreFree.Info)
                ServiceBoot.Instance.GetShareSettings.Set("nmpOreFree", true);
            Iview.ClosePage();


        }
    }
}
