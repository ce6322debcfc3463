/*
 * Shared bridge between one PresenterGraficoOreFree and the Android views that show its output.
 * Instance keeps a single static object, rebinds it to whichever view calls and, when a card is
 * given, rebuilds the presenter for that card. Each view is bound only under the interfaces it
 * implements, and presenter callbacks are forwarded to the matching view or dropped when none is
 * bound. Taps and lifecycle calls travel the other way, to the presenter, while ShowAlert opens a
 * new activity.
 */
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Models.Alert;
using NewLoyalty.OreFree.MVP;
using NewLoyalty.OreFree.MVP.Models;
using NewLoyalty.Utils.Core;
using System.Collections.Generic;
using Android.Content;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using Newtonsoft.Json;
using Plugin.CurrentActivity;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class GetInfoFromPresenter : IGraficoOreFree, IBaseView
    {
        private PresenterGraficoOreFree presenter;
        private IHeader iheader;
        private IGrafico igrafico;
        private IOtherInfo otherInfo;

        private Card card;

        #region SINGLETON
        private static GetInfoFromPresenter instance = null;

        /// <summary>
        /// Each call rebinds the calling view; a non-null card replaces the stored one and creates
        /// a new presenter, while a null card keeps the existing presenter. On the first call the
        /// constructor already builds a presenter, even for a null card.
        /// </summary>
        public static GetInfoFromPresenter Instance(IGetInfo info, Card card)
        {
            if (instance == null)
            {
                instance = new GetInfoFromPresenter(info, card);
            }

            instance.SetIView(info);

            if (card != null)
            {
                instance.card = card;
                instance.Initialize();
            }
           
            return instance;
        }

        #endregion

        /// <summary>
        /// Only the roles that info implements are overwritten, so bindings from earlier callers
        /// stay: a view implementing only IGrafico leaves any earlier header and other-info views
        /// bound.
        /// </summary>
        private void SetIView(IGetInfo info)
        {
            if (info is IHeader)
            {
                this.iheader = info as IHeader;
            }

            if (info is IGrafico)
            {
                this.igrafico = info as IGrafico;
            }

            if (info is IOtherInfo)
            {
                this.otherInfo = info as IOtherInfo;
            }

        }

        private GetInfoFromPresenter(IGetInfo info, Card card)
        {
            this.card = card;
            SetIView(info);
            Initialize();
        }

        /// <summary>
        /// Lifecycle and tap calls pass straight to the presenter and do nothing while it is null.
        /// </summary>
        public void OnViewReady()
        {
            presenter?.OnViewReady();
        }

        public void OnResume()
        {
            presenter?.OnResume();
        }

        private void Initialize()
        {
            this.presenter = new PresenterGraficoOreFree(this, card);           
        }

        public void TapInfo(TypeInfo typeInfo)
        {
            presenter?.TapInfo(typeInfo);
        }

        public void TapCalendar(TypeDay typeDay)
        {
            presenter?.TapCalendar(typeDay);
        }

        /// <summary>
        /// Starts ConfermaActivity from the activity currently in front, passing the model
        /// serialized as JSON in the extra and applying a slide transition.
        /// </summary>
        public void ShowAlert(ConfermaModel model)
        {
            Intent intent = new Intent(CrossCurrentActivity.Current.Activity, typeof(ConfermaActivity));
            intent.PutExtra("KEY_CONFERMA_MODEL", "1");
            intent.PutExtra("KEY_CONFERMA_MODEL", JsonConvert.SerializeObject(model));
            CrossCurrentActivity.Current.Activity.StartActivity(intent);
            CrossCurrentActivity.Current.Activity.OverridePendingTransition(Resource.Animation.swip_right_in, Resource.Animation.swap_left_out);
        }

        /// <summary>
        /// The three info setters forward to the other-info view and are ignored when none is
        /// bound.
        /// </summary>
        public void SetConsumoStimato(string title, string value, bool isModeLoad)
        {
            if (this.otherInfo != null)
            {
                if (this.otherInfo != null)
                {
                    this.otherInfo.SetConsumoStimato(title, value, isModeLoad);
                }
            }
        }

        public void SetOreFree(string title, string value, bool isModeLoad)
        {
            if (this.otherInfo != null)
            {
                if (this.otherInfo != null)
                {
                    this.otherInfo.SetOreFree(title, value, isModeLoad);
                }
            }
        }

        public void SetSpesaCompEnergia(string title, string subTitle, string value, bool isModeLoad)
        {
            if (this.otherInfo != null)
            {
                if (this.otherInfo != null)
                {
                    this.otherInfo.SetSpesaCompEnergia(title, subTitle, value, isModeLoad);
                }
            }
        }

        #region IGrafico
        public void Loader(bool isShow)
        {
          
        }

        /// <summary>
        /// Header calls reach only the view bound as IHeader, if any.
        /// </summary>
        public void SetHeader(string title, string subTitle)
        {
            if (this.iheader != null)
            {
                if (this.iheader != null)
                {
                    this.iheader.SetHeader(title, subTitle);
                }
            }
        }

        public void SetButtonDayGrafico(bool leftEnableButton, bool rightEnableButton)
        {
            if (this.iheader != null)
            {
                if (this.iheader != null)
                {
                    this.iheader.SetButtonDayGrafico(leftEnableButton, rightEnableButton);
                }
            }
        }

        public void ShowCalendar()
        {
            if (this.iheader != null)
            {
                if (this.iheader != null)
                {
                    this.iheader.ShowCalendar();
                }
            }
        }

        /// <summary>
        /// The defaults apply when the presenter omits colours or slot indices; every value is
        /// handed unchanged to the bound chart view.
        /// </summary>
        public void SetGrafico(List<ColonneGrafico> colonne, bool isModeLoad, string msg,
            string submsg, string coloreOre="#54BD5A", string coloreOreFree="#D3135A", int inizioSlotFree = -1, int fineSlotFree = -1, int slotDiPartenza=-1)
        {
            if (this.igrafico != null)
            {
                if (this.igrafico != null)
                {
                    this.igrafico.SetGrafico(colonne, isModeLoad, msg, submsg, coloreOre, coloreOreFree, inizioSlotFree, fineSlotFree, slotDiPartenza);
                }
            }
        }
        #endregion
    }

}
