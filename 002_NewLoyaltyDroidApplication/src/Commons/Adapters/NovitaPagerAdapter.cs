/*
 * Supplies ViewPager pages, one per notification model, each a card filled with the model's texts,
 * colours, unread badge and optional image. InstantiateItem inflates the page, sizes the card from
 * the screen width, loads the image with Glide, adds the page to the container and returns the
 * page view itself as the page key. IsViewFromObject relies on that by comparing the view with the
 * key, and DestroyItem removes the same view. Clicks go to the Listener property.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using Com.Bumptech.Glide;
using Java.Lang;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Models.PushNotification;
using AndroidX.ViewPager.Widget;

namespace NewLoyalty.Droid.Application.Commons.Adapters
{
    public class NovitaPagerAdapter : PagerAdapter
    {
        Context context;
        List<PushNotificationModel> models;

        public INovitaPagerListener Listener { get; set; }

        public NovitaPagerAdapter(Context context, List<PushNotificationModel> models)
        {
            this.context = context;
            this.models = models;
        }

        /// <summary>
        /// Reads the list's count on every call, so the page count follows the list the adapter was
        /// given.
        /// </summary>
        public override int Count => models.Count;

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => view == @object;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var model = models[position];

            var convertView = (ViewGroup)LayoutInflater.From(context).Inflate(Resource.Layout.item_novita_layout, container, false);

            var card = (CardView)convertView.FindViewById(Resource.Id.card);

            var image = (ImageView)convertView.FindViewById(Resource.Id.image);
            var badge = (ImageView)convertView.FindViewById(Resource.Id.badge);
            var title = (TextView)convertView.FindViewById(Resource.Id.title);
            var subTitle = (TextView)convertView.FindViewById(Resource.Id.subTitle);
            var descr = (TextView)convertView.FindViewById(Resource.Id.descr);

            //estraggo i parametri di stile da configurazione
            card.SetCardBackgroundColor(Tools.GetColor(model?.backgroundColor));


            // The card is 70% of the screen width with a 1.7 aspect ratio: on a 1080 px wide
            // screen the width is 756 and the height 756 / 1.7 = 444.7, rounded to 445.
            int width = Convert.ToInt32((context.Resources.DisplayMetrics.WidthPixels * 0.7));
            int heigth = Convert.ToInt32(width / 1.7);

            card.LayoutParameters = new LinearLayout.LayoutParams(width, heigth);

            title.Text = model?.title;
            title.SetTextColor(Tools.GetColor(model?.titleTextColor));

            subTitle.Text = model?.descrizioneNotifica;
            subTitle.SetTextColor(Tools.GetColor(model?.subtitleTextColor));

            descr.TextFormatted = Tools.GetSpannedFromHtml(model?.descrizioneOfferta);
            descr.SetTextColor(Tools.GetColor(model?.descriptionTextColor));

            // The unread badge shows only for a non-null model whose isRead is false.
            if (model != null && model.isRead == false)
                badge.Visibility = ViewStates.Visible;
            else
                badge.Visibility = ViewStates.Gone;

            // With no image URL Glide is not called and the image view keeps its layout default.
            if (!(model?.urlImmagine is null))
            {
                Glide
                    .With(context)
                    .Load(Tools.GetUrl(model?.urlImmagine))
                    .Into(image);
            }

            if (!(container is null))
                container.AddView(convertView);

            // Listener is read when the click happens, so it can be set after pages have been
            // created.
            convertView.Click += (sender, e) => Listener.OnNovitaClick(model);

            return convertView;
        }

        /// <summary>
        /// Removes the page view returned by InstantiateItem for this position.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            container.RemoveView(@object as View);
        }

        public interface INovitaPagerListener
        {
            void OnNovitaClick(PushNotificationModel item);
        }
    }
}
