/*
 * Draws a vertical activation timeline. Each entry is a SectionStatoDiAttivazione shown as a row
 * with an icon, connector lines above and below, a title and an optional fibre tracking panel.
 * Colours come from the model's colour values through Tools.GetColor. BindTimeLineItem first
 * applies the not-active styling, then picks connector visibility from the row's place in the
 * list, then lets the entry's stateItemTimeLine override icon, colours and panel. Entries of any
 * other type are skipped, so the holder keeps what it showed before.
 */
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using System.Collections.Generic;
using Android.Views;
using Android.Graphics;
using Android.Content;
using NewLoyalty.FornitureDetail;
using NewLoyalty.Droid.Application.Utility;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Adapters
{
    public class TimeLineFibraAdapter : RecyclerView.Adapter
    {
        List<SezioneDettaglioFornitura> listTimeLine;

        public TimeLineFibraAdapter(List<SezioneDettaglioFornitura> listTimeLine)
        {
            this.listTimeLine = listTimeLine;
        }

        /// <summary>
        /// The list is read without a null check, so it must be non-null.
        /// </summary>
        public override int ItemCount => listTimeLine.Count;

        /// <summary>
        /// Passes the total count along with the position so the holder can tell whether it is the
        /// first, last or a middle row.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as TimeLineHolder).BindTimeLineItem(listTimeLine[position],position,listTimeLine.Count);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new TimeLineHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_details_fibra, parent, false));
        }

        public class TimeLineHolder : RecyclerView.ViewHolder
        {
            ImageView Icon;
            View TopLine, BottomLine;
            TextView Title, TitoloLogistico, TitoloTecnico,DescriptionModem, DescriptionFibra;
            LinearLayout fibraTrackingLo;
            View HorizontalLine;
            RelativeLayout LogisticoLo, TecnicoLo;
            ImageView LogisticoIcon, TecnicoIcon;
            SectionStatoDiAttivazione timeLine;
            Context context;

            public TimeLineHolder(View itemView) : base(itemView)
            {
                context = itemView.Context;
                TopLine = itemView.FindViewById<View>(Resource.Id.TopLine);
                BottomLine = itemView.FindViewById<View>(Resource.Id.BottomLine);
                Icon = itemView.FindViewById<ImageView>(Resource.Id.Icon);
                Title = itemView.FindViewById<TextView>(Resource.Id.Title);
                fibraTrackingLo = itemView.FindViewById<LinearLayout>(Resource.Id.fibra_tracking_lo);
                TitoloLogistico = itemView.FindViewById<TextView>(Resource.Id.titolo_logistico);
                TitoloTecnico = itemView.FindViewById<TextView>(Resource.Id.titolo_tecnico);
                DescriptionModem = itemView.FindViewById<TextView>(Resource.Id.description_modem);
                DescriptionFibra = itemView.FindViewById<TextView>(Resource.Id.description_fibra);

                HorizontalLine = itemView.FindViewById<View>(Resource.Id.HorizontalLine);
                LogisticoIcon = itemView.FindViewById<ImageView>(Resource.Id.logistico_icon);
                TecnicoIcon = itemView.FindViewById<ImageView>(Resource.Id.tecnico_icon);
                LogisticoLo = itemView.FindViewById<RelativeLayout>(Resource.Id.logistico_lo);
                TecnicoLo = itemView.FindViewById<RelativeLayout>(Resource.Id.tecnico_lo);
            }

            public void BindTimeLineItem(SezioneDettaglioFornitura item, int position, int listSize)
            {
                // A soft cast: an entry of another section type gives null and nothing is bound.
                timeLine = item as SectionStatoDiAttivazione;
                if (timeLine != null)
                {
                    Title.Text = timeLine.valore;
                    TitoloLogistico.Text = timeLine.titoloLogistico;
                    TitoloTecnico.Text = timeLine.titoloTecnico;
                    DescriptionModem.Text = timeLine.descr;
                    DescriptionFibra.Text = timeLine.descrFibra;
                    //setto normal font
                    Title.SetTypeface(null, TypefaceStyle.Normal);
                    // Baseline not-active colours are set first, so the state cases below only
                    // override what differs. The title is also reset to normal weight because both
                    // active states make it bold, and holders are recycled.
                    Title.SetTextColor(Tools.GetColor(timeLine.colorNotActive));
                    DescriptionModem.SetTextColor(Tools.GetColor(timeLine.colorNotActive));
                    HorizontalLine.SetBackgroundColor(Tools.GetColor(timeLine.colorRectNotActive));
                    // With four entries, row 0 hides its top line, row 3 hides its bottom and
                    // horizontal lines, and rows 1 and 2 show all of them. A single-entry list
                    // takes this first branch, because position 0 is checked before the last-row
                    // test. Invisible rather than Gone keeps each line's space, so the icons stay
                    // aligned.
                    if (position == 0)
                    {
                        TopLine.Visibility = ViewStates.Invisible;
                        BottomLine.Visibility = ViewStates.Visible;
                        HorizontalLine.Visibility = ViewStates.Visible;
                    }
                    else if(position == listSize-1)
                    {
                        TopLine.Visibility = ViewStates.Visible;
                        BottomLine.Visibility = ViewStates.Invisible;
                        HorizontalLine.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        TopLine.Visibility = ViewStates.Visible;
                        BottomLine.Visibility = ViewStates.Visible;
                        HorizontalLine.Visibility = ViewStates.Visible;
                    }

                    // A state not listed here keeps the default colours, and the tracking panel
                    // keeps whatever visibility it had.
                    switch (timeLine.stateItemTimeLine)
                    {
                        case StateItemTimeLine.ABILITATO:
                            Icon.SetImageResource(Resource.Drawable.ic_check_circle_el);
                            // Unlike the other states, the enabled title colour comes from an app
                            // colour resource rather than from the model.
                            Title.SetTextColor(context.Resources.GetColor(Resource.Color.newBlack));
                            TopLine.SetBackgroundColor(Tools.GetColor(timeLine.colorActive));
                            BottomLine.SetBackgroundColor(Tools.GetColor(timeLine.colorActive));
                            fibraTrackingLo.Visibility = ViewStates.Gone;
                            break;
                        case StateItemTimeLine.DISABILITATO:
                            Icon.SetImageResource(Resource.Drawable.ic_radio_button_unchecked);
                            TopLine.SetBackgroundColor(Tools.GetColor(timeLine.colorRectNotActive));
                            BottomLine.SetBackgroundColor(Tools.GetColor(timeLine.colorRectNotActive));
                            fibraTrackingLo.Visibility = ViewStates.Gone;
                            break;
                        // In-progress step: the line above uses the active colour and the line
                        // below the not-active one, so the timeline visibly stops at this row.
                        case StateItemTimeLine.ATTIVO:
                            Icon.SetImageResource(Resource.Drawable.ic_check_circle_el);
                            Title.SetTextColor(Tools.GetColor(timeLine.colorTitoloAttivazioneInCorso));

                            Title.SetTypeface(null, TypefaceStyle.Bold);
                            TitoloLogistico.SetTextColor(Tools.GetColor(timeLine.colorTitoloLogistico));
                            TitoloTecnico.SetTextColor(Tools.GetColor(timeLine.colorTitoloTecnico));
                            LogisticoIcon.SetColorFilter(Tools.GetColor(timeLine.colorTitoloLogistico));
                            TecnicoIcon.SetColorFilter(Tools.GetColor(timeLine.colorTitoloTecnico));

                            TopLine.SetBackgroundColor(Tools.GetColor(timeLine.colorActive));
                            BottomLine.SetBackgroundColor(Tools.GetColor(timeLine.colorRectNotActive));
                            // The tracking panel appears only when this row is at position 1 in
                            // the list. An active entry anywhere else hides it.
                            fibraTrackingLo.Visibility = position == 1 ? ViewStates.Visible : ViewStates.Gone;
                            // A tracking sub-row is hidden when its description is null or empty.
                            // It is never set back to visible in this method.
                            if (string.IsNullOrEmpty(timeLine.descr))
                            {
                                LogisticoLo.Visibility = ViewStates.Gone;
                            }
                            if (string.IsNullOrEmpty(timeLine.descrFibra))
                            {
                                TecnicoLo.Visibility = ViewStates.Gone;
                            }
                            break;
                        // Same as ATTIVO except that the line below also uses the active colour,
                        // marking the step as finished.
                        case StateItemTimeLine.ATTIVO_COMPLETATO:
                            Icon.SetImageResource(Resource.Drawable.ic_check_circle_el);
                            Title.SetTextColor(Tools.GetColor(timeLine.colorTitoloAttivazioneInCorso));

                            Title.SetTypeface(null, TypefaceStyle.Bold);
                            TitoloLogistico.SetTextColor(Tools.GetColor(timeLine.colorTitoloLogistico));
                            TitoloTecnico.SetTextColor(Tools.GetColor(timeLine.colorTitoloTecnico));
                            LogisticoIcon.SetColorFilter(Tools.GetColor(timeLine.colorTitoloLogistico));
                            TecnicoIcon.SetColorFilter(Tools.GetColor(timeLine.colorTitoloTecnico));

                            TopLine.SetBackgroundColor(Tools.GetColor(timeLine.colorActive));
                            BottomLine.SetBackgroundColor(Tools.GetColor(timeLine.colorActive));
                            fibraTrackingLo.Visibility = position == 1 ? ViewStates.Visible : ViewStates.Gone;
                            if (string.IsNullOrEmpty(timeLine.descr))
                            {
                                LogisticoLo.Visibility = ViewStates.Gone;
                            }
                            if (string.IsNullOrEmpty(timeLine.descrFibra))
                            {
                                TecnicoLo.Visibility = ViewStates.Gone;
                            }
                            break;
                    }
                }
            }
        }
    }
}
