using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.RecyclerView.Widget;
using Com.Bumptech.Glide;
using Java.Lang;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Models.PushNotification;

namespace NewLoyalty.Droid.Application.Commons.Adapters
{
    /// <summary>
    /// List adapter for the same news cards as NovitaPagerAdapter, using the same item layout and
    /// listener type.
    /// </summary>
    public class NovitaRecyclerView : RecyclerView.Adapter
    {
        List<PushNotificationModel> models;
        NovitaPagerAdapter.INovitaPagerListener Listener;

        public NovitaRecyclerView(List<PushNotificationModel> models, NovitaPagerAdapter.INovitaPagerListener listener)
        {
            this.models = models;
            Listener = listener;
        }

        public override int ItemCount => models.Count;

        /// <summary>
        /// Assumes every holder is a NovitaHolder, since OnCreateViewHolder creates nothing else.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) => (holder as NovitaHolder).BindNovita(models, position);

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) =>
            new NovitaHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_novita_layout, parent, false), Listener);



        public class NovitaHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            CardView cardView;
            ImageView image;
            ImageView badge;
            TextView title;
            TextView subTitle;
            TextView descr;

            Context context;
            NovitaPagerAdapter.INovitaPagerListener listener;
            PushNotificationModel model;


            public NovitaHolder(View itemView, NovitaPagerAdapter.INovitaPagerListener listener) : base(itemView)
            {
                context = itemView.Context;
                this.listener = listener;
                itemView.SetOnClickListener(this);


                cardView = (CardView)itemView.FindViewById(Resource.Id.card);
                image = (ImageView)itemView.FindViewById(Resource.Id.image);
                badge = (ImageView)itemView.FindViewById(Resource.Id.badge);
                title = (TextView)itemView.FindViewById(Resource.Id.title);
                subTitle = (TextView)itemView.FindViewById(Resource.Id.subTitle);
                descr = (TextView)itemView.FindViewById(Resource.Id.descr);

                // Fixed card size is applied only on tablets, with the same rule as the pager: 70%
                // of screen width and a 1.7 ratio, e.g. 1600 px gives 1120 by 659.
                if (Tools.IsTablet(context))
                {
                    int width = Convert.ToInt32((context.Resources.DisplayMetrics.WidthPixels * 0.7));
                    int heigth = Convert.ToInt32(width / 1.7);

                    cardView.LayoutParameters = new LinearLayout.LayoutParams(width, heigth);

                    var container = itemView.FindViewById<LinearLayout>(Resource.Id.containerLL);
                    container.LayoutParameters.Width = width;
                    // The container width matches the card and its height wraps the content, so
                    // the item does not stretch.
                    container.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                }
            }

            /// <summary>
            /// The model is stored so that OnClick can hand back the model of the current binding.
            /// </summary>
            public void BindNovita(List<PushNotificationModel> list, int position)
            {
                model = list[position];

                cardView.SetCardBackgroundColor(Tools.GetColor(model?.backgroundColor));


                title.Text = model?.title;
                title.SetTextColor(Tools.GetColor(model?.titleTextColor));

                subTitle.Text = model?.descrizioneNotifica;
                subTitle.SetTextColor(Tools.GetColor(model?.subtitleTextColor));

                descr.TextFormatted = Tools.GetSpannedFromHtml(model?.descrizioneOfferta);
                descr.SetTextColor(Tools.GetColor(model?.descriptionTextColor));

                if (model != null && model.isRead == false)
                    badge.Visibility = ViewStates.Visible;
                else
                    badge.Visibility = ViewStates.Gone;

                // When the URL is null no image load runs, so a recycled holder can keep the
                // previous item's image.
                if (!(model?.urlImmagine is null))
                {
                    Glide
                        .With(context)
                        .Load(Tools.GetUrl(model?.urlImmagine))
                        .Into(image);
                }
            }

            public void OnClick(View v) => listener?.OnNovitaClick(model);
        }
    }
}
