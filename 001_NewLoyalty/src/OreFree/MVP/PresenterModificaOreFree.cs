/*
 * Runs the screen that edits an Ore Free slot for one ModelGestioneOreFree item. OnViewReady
 * builds the display model, which differs for a base slot and a daily slot. TapDone validates the
 * chosen start hour and sends either a default-slot command or a one-day free-slot command for the
 * item's card. It then reports the outcome to analytics and shows the returned alert.
 * TapRipristinaDefault only shows a confirmation alert of the ResetFasciaBase type, which
 * PresenterAlertOreFree turns into a reset request when confirmed.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.OreFree.Interactor;
using NewLoyalty.OreFree.MVP.Models;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;


namespace NewLoyalty.OreFree.MVP
{
    public class PresenterModificaOreFree
    {
        IModificaOreFree Iview;

        ModelGestioneOreFree item;

        InteractorOreFree interactor;

        public PresenterModificaOreFree(IModificaOreFree Iview, ModelGestioneOreFree item)
        {
            this.Iview = Iview;
            this.item = item;
            this.interactor = new InteractorOreFree();
        }


        public void OnViewReady()
        {
            try
            {
                var modelSetGraficaEditOreFree = new ModelSetGraficaEditOreFree();
                modelSetGraficaEditOreFree.SubTitleMonth = item?.leftDown;
                modelSetGraficaEditOreFree.TitleDay = item?.leftUp;
                modelSetGraficaEditOreFree.HeaderSection = "Trascina il cursore per modificare le ore e scegli le Ore Free più adatte alle tue esigenze di consumo.";
                // A base slot hides the footer and clears the day and month titles; a daily slot
                // keeps them and shows the footer for restoring the base slot.
                if (item?.tipoFascia == TipoFascia.fascia_base)
                {
                    modelSetGraficaEditOreFree.isVisibleFooter = false;
                    modelSetGraficaEditOreFree.HeaderPage = "Fascia Base";
                    modelSetGraficaEditOreFree.TitleDay = "";
                    modelSetGraficaEditOreFree.TitleFooter = "";
                    modelSetGraficaEditOreFree.SubTitleMonth = "";
                    modelSetGraficaEditOreFree.data = item?.data;
                    modelSetGraficaEditOreFree.isFasciaBase = true;
                    ConstantAnalytics.TracciaOreFree(ConstantAnalytics.OreFree.TrackState__NuovaFasciaBase);



                }
                else if (item?.tipoFascia == TipoFascia.fascia_giornaliera)
                {

                    modelSetGraficaEditOreFree.HeaderPage = "Fascia Giornaliera";
                    modelSetGraficaEditOreFree.isVisibleFooter = true;
                    modelSetGraficaEditOreFree.TitleFooter = "Ripristina configurazione Fascia Base";
                    modelSetGraficaEditOreFree.data = item?.data;
                    modelSetGraficaEditOreFree.isFasciaBase = false;

                    ConstantAnalytics.TracciaOreFree(ConstantAnalytics.OreFree.TrackState__NuovaFasciaGiornaliera, "", modelSetGraficaEditOreFree.TitleDay.ToLower(), item?.indiceGiornoAnticipo.ToString() ?? "");


                }
                // The restore option is enabled only when the item exists and allows it.
                modelSetGraficaEditOreFree.isEnableDefault = item != null && item.IsEnableRipristina;
                Iview?.ImpostaGrafica(modelSetGraficaEditOreFree);
            }
            catch (Exception e)
            {
                Logger.Log("Gestisci ore free - OnViewReady " + e.StackTrace);
            }

        }

        public void TapDone(string data, string inizio, bool isCambioFasciaBase)
        {
            // An empty start hour shows an error alert and sends nothing.
            if (string.IsNullOrEmpty(inizio))
            {

                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorImpostaFascia());
                return;
            }

            // Builds the current start as "HH:00", so an inizioSlot of 7 gives "07:00" and 14
            // gives "14:00".
            var dataEqual = (item?.inizioSlot.ToString() ?? "");

            dataEqual = (dataEqual ?? "").Length == 1 ? "0" + dataEqual + ":00" : dataEqual + ":00";


            // Choosing the hour that is already set is rejected with its own alert.
            if (inizio.Contains(dataEqual))
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorImpostaFasciaUguale());
                return;
            }

            // Pads a one-character hour, so "7" becomes "07".
            inizio = inizio.Length < 2 ? "0" + inizio : inizio;
            Iview?.Loader(true);
            // Not awaited; SetCommandOreFree hides the loader and shows the result alert.
            SetCommandOreFree(data, inizio, isCambioFasciaBase).ContinueWith(obj => Logger.Log("request command"));


        }

        async Task SetCommandOreFree(string data, string inizio, bool isCambioFasciaBase)
        {
            AlertOreFree model = null;

            // Keeps only the hour, so "07:00" becomes "07".
            if (inizio.Length > 2)
            {
                inizio = inizio.Substring(0, 2);
            }

            // The flag chooses between a default slot from the given date and a free slot for that
            // single date; both requests carry the card's pod and idAsset.
            if (isCambioFasciaBase)
            {
                var request = new Request_SetDefaultSlot();
                request.Content = new Request_SetDefaultSlot.DataContent()
                {
                    pod = item.card.pod,
                    date = data,
                    defaultSlot = inizio,
                    idAsset = item.card.idAsset
                };

                model = await interactor.CommandDefaultSlot(request);
            }
            else
            {
                var requestDay = new SetFreeSlotRequest();
                requestDay.Content = new SetFreeSlotRequest.DataContent()
                {
                    pod = item.card.pod,
                    freeSlot = new SetFreeSlotRequest.Slot()
                    {
                        date = data,
                        slot = inizio
                    },
                    idAsset = item.card.idAsset
                };

                model = await interactor.CommandFreeSlot(requestDay);
            }



            // Analytics label: start "07" with numeroOreFree "3" gives "07:00 - 10:00".
            var fasciaFormatted = DataFormatter.FasciaFormatted(inizio, item.card.numeroOreFree);

            // Four events: base change OK or KO, and daily change KO or OK. The daily ones also
            // carry the lowercased day title and indiceGiornoAnticipo.
            if (isCambioFasciaBase && model.isOkResult)
                ConstantAnalytics.TracciaOreFree(ConstantAnalytics.OreFree.TrackAction_OK_NuovaFasciaBase, fasciaFormatted);
            else if (isCambioFasciaBase && !model.isOkResult)
                ConstantAnalytics.TracciaOreFree(ConstantAnalytics.OreFree.TrackAction_KO_NuovaFasciaBase, fasciaFormatted);
            else if (!model.isOkResult)
                ConstantAnalytics.TracciaOreFree(ConstantAnalytics.OreFree.TrackAction_KO_NuovaFasciaGiornaliera
                     , fasciaFormatted, item.leftUp.ToLower(), item.indiceGiornoAnticipo.ToString() ?? "");
            else
                ConstantAnalytics.TracciaOreFree(ConstantAnalytics.OreFree.TrackAction_OK_NuovaFasciaGiornaliera
                    , fasciaFormatted, item.leftUp.ToLower(), item.indiceGiornoAnticipo.ToString() ?? "");

            Iview.Loader(false);

            // The model returned by the interactor is shown as the result alert.
            Iview.Alert(model);



        }

        public void TapRipristinaDefault()
        {
            var model2 = new AlertOreFree();
            model2.Title = "Vuoi ripristinare la Fascia Base?";
            model2.Desc = "Confermando questa scelta su tutti i giorni, verrà ripristinata la Fascia Base rispetto alla programmazione giornaliera impostata precedentemente. Potrai comunque reimpostare le Ore Free giornaliere in un secondo momento.";
            model2.TitleButton = "Conferma";
            model2.TitleFooter = "Annulla";
            model2.isVisibleFooter = true;
            model2.TypeAlert = TypeAlertOreFree.ResetFasciaBase;
            // The card travels with the alert so the reset request can use its pod and idAsset.
            model2.card = item.card;


            Iview.Alert(model2);

        }

        public void TapBack()
        {

            Iview?.BackPage();
        }

    }
}
