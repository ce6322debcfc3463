/*
 * Supplies tour pages to a ViewPager, one page per TourModel. Each page is inflated from
 * item_tour, filled with its model's title and description, and added to the container. The page
 * is returned as its own key, which IsViewFromObject checks by identity and DestroyItem removes.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using NewLoyalty.Tour;

namespace NewLoyalty.Droid.Application.Tour.Adapters
{
    public class TourPagerAdapter : PagerAdapter
    {
        private Context context;
        private List<TourModel> models;
        public TourPagerAdapter(Context context, List<TourModel> models)
        {
            this.context = context;
            this.models = models;
        }
        public override int Count
        {
            get
            {
                // The page count follows the list passed in. If that list changes, the pager only
                // learns of it through NotifyDataSetChanged.
                return models.Count;
            }
        }
        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return view == @object;
        }
        /// <summary>
        /// Only positions 0 to 2 get a tour image; later positions keep whatever image the layout
        /// sets. A null model leaves the title and description empty through the null-conditional.
        /// </summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            TourModel item = models[position];
            ViewGroup view = (ViewGroup)LayoutInflater.From(context).Inflate(Resource.Layout.item_tour, container, false);
            ImageView img = view.FindViewById<ImageView>(Resource.Id.item_tour_img);
            TextView title = view.FindViewById<TextView>(Resource.Id.item_tour_title);
            TextView description = view.FindViewById<TextView>(Resource.Id.item_tour_description);

            title.Text = item?.Title;
            description.Text = item?.Description;

            switch (position) {
                case 0:
                    img.SetImageResource(Resource.Drawable.ic_tour_1);
                    break;
                case 1:
                    img.SetImageResource(Resource.Drawable.ic_tour_2);
                    break;
                case 2:
                    img.SetImageResource(Resource.Drawable.ic_tour_3);
                    break;
            }
            if (view != null)
                container.AddView(view);
            return view;
        }
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            container.RemoveView(@object as View);
        }
    }
}
