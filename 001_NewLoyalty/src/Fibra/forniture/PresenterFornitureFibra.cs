/*
 * Drives the screen where the user picks a supply for fiber activation. OnViewReady sets static
 * texts, disables the continue button and starts an async load through the InteractorFibra
 * singleton. The loaded result is kept in Fibra and chooses the subtitle: all active, none
 * available, or the default text. TapFlagFornitura keeps at most one item selected by remembering
 * the last tapped one in itemPrecedente, and TapButton's PROSEGUI branch routes by that item's
 * kind. Fibra and itemPrecedente are the state shared between the load and the taps.
 */
using System;
using NewLoyalty.Fibra.Offerta;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;

namespace NewLoyalty.Fibra.forniture
{
    public class PresenterFornitureFibra
    {
        private InterfaceFornitureFibra Iview;

        private InteractorFibra Interactor;

        /// <summary>
        /// The last tapped eligible item. It is used to clear the earlier selection and to route
        /// PROSEGUI, and it is reset to null when a tap throws.
        /// </summary>
        private ItemFornituraFibra itemPrecedente;

        /// <summary>
        /// The last loaded response; after a non-null load its list is never null.
        /// </summary>
        private FibraForniture Fibra;

        public PresenterFornitureFibra(InterfaceFornitureFibra Iview)
        {
            this.Iview = Iview;
            this.Interactor = InteractorFibra.Instance;
        }

        public void OnViewReady()
        {
            Iview.SetButton(SessionManager.Instance.AppConfig.app.fibra.FibraForniture.button);
            Iview.SetHeader(SessionManager.Instance.AppConfig.app.fibra.FibraForniture.title, string.Empty);
            // The load is not awaited; it runs synchronously up to its first await, so the loader
            // is already showing when the button is disabled on the next line.
            this.GetForniturePerFibra().ContinueWith(delegate (Task arg)
            {
            });
            this.Iview.EnableButton(false);
        }

        public void OnAppear()
        {
            ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.AssociazioneFornitura);
        }

        /// <summary>
        /// Counts the non-new items and checks that every one of them has fiber active. For
        /// example, with three items, one "new" and two active: totale 3, numeroNuove 1 and
        /// numeroAttive 2, so 3-1 &gt; 0 and 3-1 == 2 gives true, and isMoreActived is true because
        /// 3-1 &gt; 1. A list with only "new" items gives false. A null flag or commodity throws
        /// inside ToLower; the exception is logged and false is returned.
        /// </summary>
        private bool TutteAttive(out bool isMoreActived)
        {
            isMoreActived = false;
            try
            {
                if (this.Fibra != null && this.Fibra.forniture != null)
                {
                    IEnumerable<ItemFornituraFibra> attive = from tmp in this.Fibra.forniture
                                                                 where tmp.flagFornituraFibraAttiva.ToLower().Equals("si") && !tmp.commodity.ToLower().Equals("new")
                                                                 select tmp;
                    IEnumerable<ItemFornituraFibra> nuove = from tmp in this.Fibra.forniture
                                                                  where tmp.commodity.ToLower().Equals("new")
                                                                  select tmp;
                    int totale = this.Fibra.forniture.Count<ItemFornituraFibra>();
                    int numeroNuove = (nuove != null) ? nuove.Count<ItemFornituraFibra>() : 0;
                    int numeroAttive = (attive != null) ? attive.Count<ItemFornituraFibra>() : 0;
                    // Reuses nuove directly rather than numeroNuove; the LINQ query is never null.
                    isMoreActived = (this.Fibra.forniture.Count<ItemFornituraFibra>() - nuove.Count<ItemFornituraFibra>() > 1);
                    return totale - numeroNuove > 0 && totale - numeroNuove == numeroAttive;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            return false;
        }

        /// <summary>
        /// Returns true for a missing response, a missing list, or a list of exactly one item,
        /// whatever its flags. Otherwise it counts the items that cannot be chosen and compares
        /// them with the non-new items. An empty list gives 0 == 0, so true. For example, with
        /// [new, luce with coperta "no"], the luce item matches the second clause, so
        /// numeroNonDisponibili 1 == 2-1 and the result is true. A null flag throws inside ToLower;
        /// the exception is logged and false is returned.
        /// </summary>
        private bool NessunaFornituraDisponibile()
        {
            try
            {
                if (this.Fibra == null || (this.Fibra != null && this.Fibra.forniture == null) || (this.Fibra != null && this.Fibra.forniture != null && this.Fibra.forniture.Count == 1))
                {
                    return true;
                }
                if (this.Fibra != null && this.Fibra.forniture != null)
                {
                    IEnumerable<ItemFornituraFibra> nonDisponibili = from tmp in this.Fibra.forniture
                                                                 where !((tmp.flagFornituraSelezionabile.ToLower().Equals("si") || tmp.commodity.ToLower().Equals("new")) && (!tmp.flagFornituraFibraAttiva.ToLower().Equals("si") || tmp.commodity.ToLower().Equals("new"))) || (tmp.flagFornituraCoperta.ToLower().Equals("no") && !tmp.commodity.ToLower().Equals("new"))
                                                                 select tmp;
                    IEnumerable<ItemFornituraFibra> nuove = from tmp in this.Fibra.forniture
                                                                  where tmp.commodity.ToLower().Equals("new")
                                                                  select tmp;
                    int totale = this.Fibra.forniture.Count<ItemFornituraFibra>();
                    int numeroNuove = (nuove != null) ? nuove.Count<ItemFornituraFibra>() : 0;
                    int numeroNonDisponibili = (nonDisponibili != null) ? nonDisponibili.Count<ItemFornituraFibra>() : 0;
                    return totale - numeroNuove == numeroNonDisponibili;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            return false;
        }
        /// <summary>
        /// The loader is hidden right after the await. A null result changes nothing else, so the
        /// subtitle set in OnViewReady stays empty and the list is not set.
        /// </summary>
        private async Task GetForniturePerFibra()
        {
            Iview.Loader(true);
            FibraForniture fibraForniture = await Interactor.GetForniturePerFibra();
            Iview.Loader(false);
            if (fibraForniture != null && fibraForniture != null)
            {
                Fibra = fibraForniture;
                // Forces an empty list so the counting helpers and SetListForniture always receive
                // a list.
                if (Fibra.forniture == null)
                {
                    Fibra.forniture = new List<ItemFornituraFibra>();
                }
                string title_attiva_forniture = SessionManager.Instance.AppConfig.app.fibra.FibraForniture.title_attiva_forniture;
                bool isMoreActived = false;
                // The all-active test runs first, so the no-supply subtitle applies only when not
                // every non-new item is active; isMoreActived then picks the plural text over the
                // single one.
                if (TutteAttive(out isMoreActived))
                {
                    title_attiva_forniture = SessionManager.Instance.AppConfig.app.fibra.FibraForniture.title_unica_attivata;
                    if (isMoreActived)
                    {
                        title_attiva_forniture = SessionManager.Instance.AppConfig.app.fibra.FibraForniture.title_tutte_attivate;
                    }
                }
                else if (NessunaFornituraDisponibile())
                {
                    title_attiva_forniture = SessionManager.Instance.AppConfig.app.fibra.FibraForniture.title_nessuna_fornitura;
                }
                Iview.SetHeader(SessionManager.Instance.AppConfig.app.fibra.FibraForniture.title, title_attiva_forniture);
                Iview.SetListForniture(Fibra.forniture);
                // The list is still shown before the alert. A non-"0" status code opens an alert
                // only when no other alert is visible, and dismissing it goes back.
                if (Fibra.Status != null && Fibra.Status.code != "0" && !ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), delegate (object sender, EventArgs e)
                    {
                        Iview.GoToBack();
                    }, null, null);
                }
            }
        }

        /// <summary>
        /// An item is eligible when coverage is null, "si" or of the active kind; fiber is null,
        /// not "si" or of the active kind; and selezionabile is not "no", with null counting as
        /// allowed. An eligible item becomes selected if it is of the active kind, or if it has
        /// selezionabile "si" and coperta "si". Taps on ineligible items are ignored.
        /// </summary>
        public void TapFlagFornitura(ItemFornituraFibra item)
        {
            try
            {
                bool nonSelezionabile;
                if ((item.flagFornituraCoperta == null || item.flagFornituraCoperta.ToLower().Equals("si") || item.GetTypeFornituraFibra() == TypeFornituraFibra.FORNITURA_ATTIVA) && (item.flagFornituraFibraAttiva == null || !item.flagFornituraFibraAttiva.ToLower().Equals("si") || item.GetTypeFornituraFibra() == TypeFornituraFibra.FORNITURA_ATTIVA))
                {
                    if (item.flagFornituraSelezionabile != null)
                    {
                        nonSelezionabile = item.flagFornituraSelezionabile.ToLower().Equals("no");
                    }
                    else
                    {
                        nonSelezionabile = false;
                    }
                }
                else
                {
                    nonSelezionabile = true;
                }
                if (!nonSelezionabile)
                {
                    bool selezionato = false;
                    if (item.GetTypeFornituraFibra() == TypeFornituraFibra.FORNITURA_ATTIVA)
                    {
                        selezionato = true;
                    }
                    else if (item.flagFornituraSelezionabile.ToLower().Equals("si") && item.flagFornituraCoperta.ToLower().Equals("si"))
                    {
                        selezionato = true;
                    }
                    // Equals is the default reference equality, because ItemFornituraFibra does
                    // not override it. For example, tapping A selects A; tapping A again flips A's
                    // flag to false and disables the button; tapping B then clears A and selects
                    // B.
                    if (this.itemPrecedente != null && !this.itemPrecedente.Equals(item))
                    {
                        this.itemPrecedente.flagSelezionato = false;
                    }
                    else
                    {
                        if (this.itemPrecedente != null && this.itemPrecedente.Equals(item))
                        {
                            this.itemPrecedente.flagSelezionato = !this.itemPrecedente.flagSelezionato;
                            selezionato = item.flagSelezionato;
                        }
                    }
                    this.itemPrecedente = item;
                    item.flagSelezionato = selezionato;
                    this.Iview.EnableButton(selezionato);
                    this.Iview.SetListForniture(this.Fibra.forniture);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                this.itemPrecedente = null;
                this.Iview.EnableButton(false);
            }
        }

        /// <summary>
        /// Only close and continue are handled; any other button type falls through without effect.
        /// </summary>
        public void TapButton(TypeButton tap)
        {
            if (ClickManager.CanClick(ToString()))
            {
                switch (tap)
                {
                    case TypeButton.CLOSE:
                        Iview.GoToBack();
                        break;
                    case TypeButton.PROSEGUI:
                        // The "new" entry, whose kind is FORNITURA_ATTIVA, goes to the address
                        // coverage check. Any other item, or no tapped item, goes to the
                        // coverage-available screen.
                        if (itemPrecedente != null && itemPrecedente.GetTypeFornituraFibra() == TypeFornituraFibra.FORNITURA_ATTIVA)
                        {
                            Iview.GoToVerificaCopertura();
                        }
                        else
                        {
                            Iview.GoToCoperturaDisponibile();
                        }
                        break;
                }
            }
        }
    }
}
