/*
 * Builds the Ore Free management list and reacts to taps on it. OnViewReady sets the title, draws
 * a list of placeholder rows at once, then awaits a feasibility check whose completion starts the
 * default-slot and daily-slot requests side by side. Each response stores its result in a shared
 * field and calls SetDati again, which rebuilds the whole list from whatever both fields hold and
 * hands it to the view. The two default flags record that placeholders were drawn, and the
 * feasibility result decides whether tapping a slot row opens the slider or shows an error.
 */
using System;
using System.Collections.Generic;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.OreFree.Interactor;
using NewLoyalty.OreFree.MVP.Models;
using System.Linq;
using System.Threading.Tasks;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Helper;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils;
using NewLoyalty.ServiceError.Interface;

namespace NewLoyalty.OreFree.MVP
{
    public class PresenterGestisciOreFree
    {
        private IGestisciOreFree Iview;
        private List<NewLoyalty.OreFree.MVP.Models.ModelGestioneOreFree> list;
        private InteractorOreFree interactor;
        private NewLoyalty.Forniture.Model.CardResponse.Card card;
        private FreeSlot fasciaGiornaliera;
        private DefaultSlot fasciaBase;
        /// <summary>
        /// TITLE heads the base-slot section and is the base row's left-up text; DESCR is the
        /// right-hand label of every real slot row.
        /// </summary>
        public static readonly string TITLE = "Fascia Base";
        public static readonly string DESCR = "Fascia Ore Free";
        /// <summary>
        /// The first SetDati pass sets both to true when it draws the placeholders.
        /// </summary>
        private bool defaultFasciaBase, defaultfFasciaGiornaliera;
        private IErrorManager error = NewLoyalty.Helper.Boot.ServiceBoot.Instance.GetErrorManager;

        /// <summary>
        /// Stays false until Fattibilita2G completes with true, so taps on slot rows made before
        /// then show the pre-activation error.
        /// </summary>
        private bool esitoFattibilita;

        public PresenterGestisciOreFree(IGestisciOreFree Iview, NewLoyalty.Forniture.Model.CardResponse.Card card)
        {
            this.Iview = Iview;
            this.card = card;
            this.list = new List<NewLoyalty.OreFree.MVP.Models.ModelGestioneOreFree>();
            this.interactor = new NewLoyalty.OreFree.Interactor.InteractorOreFree();
        }

        public void OnViewReady()
        {
            // The single-string call builds a header row, which is used only to read HeaderPage.
            ModelGestioneOreFree model = new ModelGestioneOreFree("");
            Iview?.SetTitlePage(model.HeaderPage);
            SetDati();
            // Not awaited: SetDati has already drawn the list, and the continuation only logs.
            Fattibilita2G().ContinueWith((result) =>
            {
                NewLoyalty.Utils.Logger.Log("Response Fascia base");
            });
            NewLoyalty.Helper.ConstantAnalytics.TracciaOreFree(ConstantAnalytics.OreFree.TrackState__ElencoFasceGiornaliere, "", "", "", "ko funzionale");
        }

        /// <summary>
        /// Builds the enabled base-slot row, dated today, from the default slot and the card's
        /// number of free hours.
        /// </summary>
        public static ModelGestioneOreFree CreateModelGestioneOreFree(DefaultSlot fb, NewLoyalty.Forniture.Model.CardResponse.Card card)
        {
            var fascia = NewLoyalty.OreFree.Utilities.DataFormatter.FasciaFormatted(fb.defaultSlot, card.numeroOreFree);
            var model = new ModelGestioneOreFree(TITLE, string.Empty, fascia, DESCR, true, false, TipoFascia.fascia_base, card, DataFormatter.Today);
            try
            {
                // Example: defaultSlot "14" with numeroOreFree "3" gives inizioSlot 14 and
                // fineSlot 17.
                model.inizioSlot = int.Parse(fb.defaultSlot);
                model.fineSlot = int.Parse(fb.defaultSlot) + int.Parse(card.numeroOreFree);
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
                // On a parse failure an empty numeroOreFree is set to "3" on the card itself, so
                // later rows that share this card see 3, and this row spans 0 to that count. A
                // non-empty value that still fails to parse throws again here.
                if (string.IsNullOrEmpty(card.numeroOreFree)) { card.numeroOreFree = "3"; }
                model.inizioSlot = 0;
                model.fineSlot = model.inizioSlot + int.Parse(card.numeroOreFree);
            }

            // rightDown holds the formatted slot, because the row constructor stores its rightUp
            // argument there.
            ConstantAnalytics.FasciaBaseOreFree = model.rightDown;
            return model;
        }

        private void SetDati()
        {
            // The first pass sets both flags, so any later pass that finds both responses still
            // null, such as a null default-slot response arriving before the daily one, shows the
            // service error (if no alert is already visible) and returns without redrawing.
            if (defaultFasciaBase && defaultfFasciaGiornaliera && fasciaBase == null && fasciaGiornaliera == null)
            {
                if (!error.IsAlertVisible())
                {
                    error.ShowAlert(NewLoyalty.ServiceError.Model.ErrorModel.ErroreServizioFascia2g(), (sender, e) =>
                    {
                        Iview.ClosePage();
                    });
                }

                return;
            }

            // Blank text for placeholder rows, which are built in load mode so that TapRow ignores
            // them.
            string spazio = "                         ";
            var list = new List<NewLoyalty.OreFree.MVP.Models.ModelGestioneOreFree>();

            // Optional description rows come from the "checkOreFree" dynamic feature labels; each
            // is added only when present, not hidden and non-empty.
            var funzionalitaDinamiche = NewLoyalty.Managers.SessionManager.Instance.AppConfig.app.funzionalitaDinamiche.TryGetValue("checkOreFree", out var value);
            if (value.label != null && value.label.ContainsKey("labelDetailGestioneOreFree"))
            {
                var faq = value.label.TryGetValue("labelDetailGestioneOreFree", out var description);
                if (description != null && !description.hidden && !string.IsNullOrEmpty(description.desc))
                {
                    ModelGestioneOreFree informazioniAggiuntive = new ModelGestioneOreFree(description.desc, description.color);
                    list.Add(informazioniAggiuntive);
                }
            }


            ModelGestioneOreFree header = new ModelGestioneOreFree(TITLE);
            list.Add(header);
            ModelGestioneOreFree fascia = null;
            // Three outcomes: a real base row; no row and no header once placeholders were drawn
            // and the response is null; otherwise a placeholder, which is also drawn when
            // defaultSlot is null.
            if (fasciaBase != null && fasciaBase.defaultSlot != null)
            {
                fascia = CreateModelGestioneOreFree(fasciaBase, card);
            }

            else if (defaultFasciaBase && fasciaBase == null)
            {
                if (header != null) { list.Remove(header); }
                if (fascia != null) { list.Remove(fascia); }
            }
            else
            {
                defaultFasciaBase = true;
                fascia = new ModelGestioneOreFree(spazio, spazio, spazio, spazio, true, true, TipoFascia.fascia_base, card, NewLoyalty.OreFree.Utilities.DataFormatter.Today);
            }

            if (value.label != null && value.label.ContainsKey("labelFasciaBase"))
            {
                var fornitura = value.label.TryGetValue("labelFasciaBase", out var desc2);
                if (desc2 != null && !desc2.hidden && !string.IsNullOrEmpty(desc2.desc))
                {
                    ModelGestioneOreFree intro2 = new ModelGestioneOreFree(desc2.desc, desc2.color);
                    list.Add(intro2);
                }
            }

            if (fascia != null) { list.Add(fascia); }

            ModelGestioneOreFree description3 = new ModelGestioneOreFree("Fascia Giornaliera");
            list.Add(description3);

            // The empty colour falls back to black in the description constructor.
            var descr4 = new ModelGestioneOreFree("Le Ore Free che puoi scegliere <b>per i prossimi sette giorni.</b>", "");

            list.Add(descr4);

            var fasciaBaseIsChanged = false;

            // True as soon as any daily slot differs from the default slot, and every daily row
            // then gets this same IsEnableRipristina value.
            if (fasciaBase != null && fasciaGiornaliera != null && fasciaBase.defaultSlot != null && fasciaGiornaliera.freeSlotList != null)
            {
                foreach (ResponseFreeSlot r in fasciaGiornaliera.freeSlotList)
                {
                    if (r.slot != fasciaBase.defaultSlot)
                    {
                        fasciaBaseIsChanged = true;
                        break;
                    }
                }
            }

            if (fasciaGiornaliera != null && fasciaGiornaliera.freeSlotList != null && fasciaGiornaliera.freeSlotList.Any())
            {
                int x = 0;
                foreach (ResponseFreeSlot d in fasciaGiornaliera.freeSlotList)
                {
                    var giornoFormattato = NewLoyalty.OreFree.Utilities.DataFormatter.TodayFormatted(d.date);
                    var data = NewLoyalty.OreFree.Utilities.DataFormatter.TodaySoloGiornoFormatted(d.date);
                    var fasciaFormattata = NewLoyalty.OreFree.Utilities.DataFormatter.FasciaFormatted(d.slot, card.numeroOreFree);
                    ModelGestioneOreFree gio = new ModelGestioneOreFree(data, giornoFormattato, fasciaFormattata, DESCR, true, false, TipoFascia.fascia_giornaliera, card, d.date);
                    list.Add(gio);
                    gio.IsEnableRipristina = fasciaBaseIsChanged;
                    try
                    {
                        gio.inizioSlot = int.Parse(d.slot);
                        gio.fineSlot = int.Parse(d.slot) + int.Parse(card.numeroOreFree);
                        // The last two days in the list are disabled, for example indexes 5 and 6
                        // of seven entries. x advances only when parsing succeeds, so a failed row
                        // keeps the constructor's isEnable true and the next row takes its index.
                        gio.isEnable = (x == fasciaGiornaliera.freeSlotList.Count() - 1 || x == fasciaGiornaliera.freeSlotList.Count() - 2) ? false : true;
                        gio.indiceGiornoAnticipo = x;
                        x++;
                    }
                    catch (Exception ex)
                    {

                        Logger.Log(ex.Message);
                        // Same fallback as CreateModelGestioneOreFree: an empty count becomes "3"
                        // on the shared card and the row starts at 0.
                        if (string.IsNullOrEmpty(card.numeroOreFree)) { card.numeroOreFree = "3"; }
                        gio.inizioSlot = 0;
                        gio.fineSlot = gio.inizioSlot + int.Parse(card.numeroOreFree);
                    }
                }
            }
            else
            {
                // No daily data yet, or none returned, so seven load-mode placeholder rows are
                // shown.
                defaultfFasciaGiornaliera = true;
                for (int i = 0; i < 7; i++)
                {
                    var modello = new ModelGestioneOreFree(spazio, spazio, spazio, spazio, true, true, TipoFascia.fascia_giornaliera, card, string.Empty);
                    list.Add(modello);
                }
            }

            Iview?.ReloadList(list);
        }

        async Task FasciaGiornaliera()
        {
            // Requests daily slots from today up to the date TodayPlus gives for the offset "8",
            // then redraws.
            fasciaGiornaliera = await this.interactor.FreeSlot(this.card.pod, DataFormatter.Today, DataFormatter.TodayPlus(DataFormatter.Today, "8"));
            SetDati();
        }

        async Task FasciaBase()
        {
            this.fasciaBase = await this.interactor.DefaultSlot(this.card.pod);
            SetDati();
        }

        /// <summary>
        /// Both requests run concurrently; either may finish first, and each one triggers its own
        /// SetDati pass.
        /// </summary>
        private void CallFasce()
        {
            FasciaBase().ContinueWith((result) =>
            {
                NewLoyalty.Utils.Logger.Log("Response Fascia base");
            });

            FasciaGiornaliera().ContinueWith((result) =>
            {
                NewLoyalty.Utils.Logger.Log("Response Fascia giornaliera");
            });
        }

        async Task Fattibilita2G()
        {
            // The slot requests start only after this check returns, so esitoFattibilita is set
            // before any real slot row can appear.
            this.esitoFattibilita = await this.interactor.Fattibilita2G(this.card.idAsset);

            CallFasce();
        }

        public void TapBackButton()
        {
            Iview?.ClosePage();
        }

        public void TapRow(NewLoyalty.OreFree.MVP.Models.ModelGestioneOreFree item)
        {
            switch (item.typeRow)
            {
                case TypeRow.Header:
                    break;
                case TypeRow.Row:
                    {
                        // Also reached while the check is still pending; the alert's callback
                        // closes the page.
                        if (!esitoFattibilita)
                        {
                            error.ShowAlert(NewLoyalty.ServiceError.Model.ErrorModel.ErrorePreAttivazione(), (sender, e) =>
                            {
                                Iview.ClosePage();
                            }
                            );
                        }
                        else
                        {

                            // Placeholder rows and disabled days, such as the last two, open
                            // nothing.
                            if (!item.isLoadMode && item.isEnable)
                            {
                                this.Iview?.GoToSlider(item);
                            }
                        }

                        break;
                    }
                case TypeRow.Description:
                    break;
                default:
                    break;
            }
        }

    }
}
