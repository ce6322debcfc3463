/*
 * Shows the plans a customer can switch to as cards, one per PianoScegliTu, with each card's look
 * chosen by the plan's Status. The adapter keeps the list it was given and uses it for selection:
 * SetCardSelected rewrites statuses in place and then rebinds every card. Each holder fills its
 * CardPianoScegliTu with the plan name, the description and the time-slot text built by the
 * presenter. It reports taps through ICambioPianoScegliTu with the position it was bound to.
 */
using Android.Content;
using Android.Graphics;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Java.Lang;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Helper;
using NewLoyalty.ScegliTu.Model;
using NewLoyalty.ScegliTu.Presenter;
using System.Collections.Generic;
using Color = Android.Graphics.Color;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Adapters
{
    public class CambioPianoScegliTuAdapter : RecyclerView.Adapter
    {
        private List<PianoScegliTu> planList;
        private readonly ICambioPianoScegliTu cambioPianoScegliTu;
        private readonly ScegliTuPresenter scegliTuPresenter;

        public CambioPianoScegliTuAdapter(List<PianoScegliTu> planList, ICambioPianoScegliTu cambioPianoScegliTu, ScegliTuPresenter scegliTuPresenter)
        {
            this.planList = planList;
            this.cambioPianoScegliTu = cambioPianoScegliTu;
            this.scegliTuPresenter = scegliTuPresenter;
        }
        /// <summary>
        /// A null list shows no cards.
        /// </summary>
        public override int ItemCount => planList == null ? 0 : planList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as PianoScegliTuHolder).BindFaqDetailItem(planList[position],position);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.singleCambioPianoScegliTuRecyclerView, parent, false);
            return new PianoScegliTuHolder(itemView, cambioPianoScegliTu, scegliTuPresenter);
        }

        /// <summary>
        /// Moves the selection to one card, and an index outside the list does nothing. Every
        /// SELECTED plan becomes ENABLED first, so at most one is selected afterwards, and a
        /// DISABLED target stays disabled, which leaves none selected. Example: [SELECTED, ENABLED,
        /// DISABLED] with index 1 becomes [ENABLED, SELECTED, DISABLED]; with index 2 it becomes
        /// [ENABLED, ENABLED, DISABLED].
        /// </summary>
        public void SetCardSelected(int index)
        {
            if (index < 0 || index >= planList.Count) return;

            foreach (var piano in planList)
            {
                if (piano.status == Status.SELECTED)
                {
                    piano.status = Status.ENABLED;
                }
            }

            if (planList[index].status != Status.DISABLED)
            {
                planList[index].status = Status.SELECTED;
            }

            // Rebinds every card, because both the old selection and the new one change their
            // look.
            NotifyDataSetChanged();

        }

        public class PianoScegliTuHolder : RecyclerView.ViewHolder
        {
            public CardPianoScegliTu cardPianoScegliTu { get; set; }

            private PianoScegliTu pianoScegliTu;
            private readonly ScegliTuPresenter scegliTuPresenter;
            private readonly ICambioPianoScegliTu listener;
            private readonly View itemView;
            private int position;
            public PianoScegliTuHolder(View itemView, ICambioPianoScegliTu listener, ScegliTuPresenter scegliTuPresenter) : base(itemView)
            {
                this.listener = listener;
                this.itemView = itemView;
                this.scegliTuPresenter = scegliTuPresenter;
                cardPianoScegliTu = itemView.FindViewById<Ui.CardPianoScegliTu>(Resource.Id.CardPianoScegliTu);
                // Attached once per holder; it reads the position field that each bind updates, so
                // a recycled holder reports the index it shows now.
                this.itemView.Click += (c, d) =>
                {
                    this.listener?.OnCardClicked(position);
                };
            }

            public void BindFaqDetailItem(PianoScegliTu pianoScegliTu,int position)
            {
                this.pianoScegliTu = pianoScegliTu;
                this.position = position;
                cardPianoScegliTu.SetTitle(this.pianoScegliTu.nomePiano);
                cardPianoScegliTu.SetSubTitle(this.pianoScegliTu.descrizionePiano);
                cardPianoScegliTu.SetSubTitleBold(true);
                cardPianoScegliTu.SetFasciaOrariaDescription(scegliTuPresenter.GetTimeSlotString(pianoScegliTu));
                // Elevation goes back to 8 on every bind, because the DISABLED case lowers it to 0
                // and holders are reused.
                cardPianoScegliTu.SetCardElevation(8);
                switch (pianoScegliTu.status)
                {
                    case Status.ENABLED:
                        cardPianoScegliTu.SetCardBackground(Resource.Drawable.bg_cambio_piano_unselected);
                        cardPianoScegliTu.SetTitleColor(ColorApp.MAGENTA);
                        cardPianoScegliTu.SetSubTitleColor("#222222");
                        cardPianoScegliTu.SetFasciaOrariaDescriptionColor("#222222");
                        break;

                    case Status.DISABLED:
                        cardPianoScegliTu.SetCardBackground(Resource.Drawable.bg_cambio_piano_disabled);
                        cardPianoScegliTu.SetTitleColor("#707070");
                        cardPianoScegliTu.SetSubTitleColor("#707070");
                        cardPianoScegliTu.SetFasciaOrariaDescriptionColor("#707070");
                        cardPianoScegliTu.SetCardElevation(0);
                        break;

                    case Status.SELECTED:
                        cardPianoScegliTu.SetCardBackground(Resource.Drawable.bg_cambio_piano_selected);
                        cardPianoScegliTu.SetTitleColor(ColorApp.MAGENTA);
                        cardPianoScegliTu.SetSubTitleColor("#222222");
                        cardPianoScegliTu.SetFasciaOrariaDescriptionColor("#222222");
                        break;

                    // Any other status only gets the disabled background; title and text colours
                    // stay as last set on this holder.
                    default:
                        cardPianoScegliTu.SetCardBackground(Resource.Drawable.bg_cambio_piano_disabled);
                        break;
                }
            }
        }
    }
}
