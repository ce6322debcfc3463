using System.Collections.Generic;
using AndroidX.Fragment.App;
using NewLoyalty.Droid.Application.Home.Fragments.Visore;
using Banner = NewLoyalty.Home.Model.GetVisoreResponse.Banner;

namespace NewLoyalty.Droid.Application.Home.Adapters
{
    /// <summary>
    /// Pages of the home banner carousel, one VisoreFragment per banner; every page reports its
    /// CTA and footer taps to Listener.
    /// </summary>
    public class VisoreViewPagerAdapter : FragmentStatePagerAdapter
    {
        public List<Banner> Banners { get; private set; } = new List<Banner>();

        public VisoreFragment.IVisoreFornitureListener Listener { get; set; }

        public VisoreViewPagerAdapter(FragmentManager fm) : base(fm)
        {
        }

        public override int Count => Banners.Count;

        public override Fragment GetItem(int position)
        {
            var fragment = VisoreFragment.CreateInstance(Banners[position], position);
            fragment.Listener = Listener;
            return fragment;
        }

        /// <summary>
        /// Every page is rebuilt after a change, so new banners never show an old page.
        /// </summary>
        public override int GetItemPosition(Java.Lang.Object @object)
        {
            return PositionNone;
        }

        public void SetNewBanners(List<Banner> banners)
        {
            Banners = banners ?? new List<Banner>();
            NotifyDataSetChanged();
        }
    }
}
