/*
 * Draws the activation status of a supply as a vertical timeline, where each step has an icon,
 * connector lines above and below, a horizontal rule, a title and a description. Only
 * SectionStatoDiAttivazione items are drawn. The adapter passes each item with its index and the
 * list size so the holder can trim the lines at both ends. Colours are read from the item through
 * Tools.GetColor, and the step's StateItemTimeLine decides which of them the icon, lines and text
 * use.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.FornitureDetail;
using static NewLoyalty.Droid.Application.Utility.Tools;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Adapters
{
    public class TimeLineAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// Held by reference; ItemCount and the size passed to each bind both read its current
        /// Count.
        /// </summary>
        private readonly List<SezioneDettaglioFornitura> listTimeLine;

        public TimeLineAdapter(List<SezioneDettaglioFornitura> listTimeLine)
        {
            this.listTimeLine = listTimeLine;
        }

        public override int ItemCount => listTimeLine.Count;

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            (holder as TimeLineHolder).BindTimeLineItem(listTimeLine[position],position,listTimeLine.Count);
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.singleTimeLineRecyclerView, parent, false);
            return new TimeLineHolder(itemView);
        }

        public class TimeLineHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
        {
            private ImageView Icon;
            private View TopLine;
            private View BottomLine;
            private TextView Title;
            private TextView Description;
            private View HorizontalLine;

            private SectionStatoDiAttivazione timeLine;

            private readonly Context context;

            public TimeLineHolder(View itemView) : base(itemView)
            {
                context = itemView.Context;

                TopLine = itemView.FindViewById<View>(Resource.Id.TopLine);
                BottomLine = itemView.FindViewById<View>(Resource.Id.BottomLine);
                Icon = itemView.FindViewById<ImageView>(Resource.Id.Icon);
                Title = itemView.FindViewById<TextView>(Resource.Id.Title);
                Description = itemView.FindViewById<TextView>(Resource.Id.Description);
                HorizontalLine =
                    itemView.FindViewById<View>(Resource.Id.HorizontalLine);
            }

            public void BindTimeLineItem(SezioneDettaglioFornitura item,int position, int listSize)
            {
                // Any other subtype returns at once and leaves the holder showing what it was
                // bound to before.
                timeLine = item as SectionStatoDiAttivazione;
                if(timeLine == null) return;

                Title.Text = timeLine.valore;
                Description.Text = timeLine.descr;

                // Typeface and colours start from the not-active look, because holders are reused
                // and the ATTIVO case makes the title bold and recolours it.
                Title.SetTypeface(null, TypefaceStyle.Normal);
                Title.SetTextColor(GetColor(timeLine.colorNotActive));
                Description.SetTextColor(GetColor(timeLine.colorNotActive));
                HorizontalLine.SetBackgroundColor(GetColor(timeLine.colorRectNotActive));

                // The first step has no line above it, and the last has no line or rule below it.
                // With one item, position 0 is also the last, but the first branch wins, so its
                // bottom line and rule stay visible. Example: three items send positions 0, 1 and
                // 2 to the first, middle and last branches.
                if (position == 0)
                {
                    TopLine.Visibility = ViewStates.Invisible;
                    BottomLine.Visibility = ViewStates.Visible;
                    HorizontalLine.Visibility = ViewStates.Visible;
                }
                else if (position == listSize - 1)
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

                switch (timeLine.stateItemTimeLine)
                {
                    // Filled icon and a dark grey title with no description, with both lines in
                    // the active colour.
                    case StateItemTimeLine.ABILITATO:
                        Icon.SetImageResource(Resource.Drawable.IconRectActive);
                        Description.Visibility = ViewStates.Gone;
                        Title.SetTextColor(context.Resources.GetColor(Resource.Color.dark_grey));
                        TopLine.SetBackgroundColor(GetColor(timeLine.colorActive));
                        BottomLine.SetBackgroundColor(GetColor(timeLine.colorActive));
                        break;

                    // Filled icon with a bold title and a visible description in the active
                    // colour; the line above is active and the line below is not, so the colour
                    // changes at this step.
                    case StateItemTimeLine.ATTIVO:
                        Icon.SetImageResource(Resource.Drawable.IconRectActive);
                        Description.Visibility = ViewStates.Visible;
                        Title.SetTextColor(GetColor(timeLine.colorActive));
                        Title.SetTypeface(null, TypefaceStyle.Bold);
                        Description.SetTextColor(GetColor(timeLine.colorActive));
                        TopLine.SetBackgroundColor(GetColor(timeLine.colorActive));
                        BottomLine.SetBackgroundColor(GetColor(timeLine.colorRectNotActive));
                        break;

                    // Outline icon with no description and both lines in the not-active colour;
                    // the text keeps the not-active colours set above.
                    case StateItemTimeLine.DISABILITATO:
                        Icon.SetImageResource(Resource.Drawable.IconRect);
                        Description.Visibility = ViewStates.Gone;
                        TopLine.SetBackgroundColor(GetColor(timeLine.colorRectNotActive));
                        BottomLine.SetBackgroundColor(GetColor(timeLine.colorRectNotActive));
                        break;
                }
            }
        }
    }
}
