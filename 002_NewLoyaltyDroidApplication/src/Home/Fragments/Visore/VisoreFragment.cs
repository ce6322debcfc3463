/*
 * Shows one banner as a full page: a two-colour gradient background with an image loaded over it,
 * a title and subtitle, an optional icon, a pill-shaped call-to-action button and a footer label.
 * The banner arrives as JSON in the fragment arguments and is restored in OnCreate. PopulateView
 * draws it once OnViewCreated has bound the view references, and runs again on OnResume and
 * whenever the host marks the page user-visible. Taps on the button and the footer are passed to
 * the optional Listener that the host sets.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Newtonsoft.Json;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Home.Model;
using NewLoyalty.Interface;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Utils;

namespace NewLoyalty.Droid.Application.Home.Fragments.Visore
{
    public class VisoreFragment : BaseFragment, View.IOnClickListener
    {
        /// <summary>
        /// Implemented by the host to react to taps. OnCTAClick receives the banner most recently
        /// passed to PopulateView.
        /// </summary>
        public interface IVisoreFornitureListener
        {
            void OnCTAClick(GetVisoreResponse.Banner banner);
            void OnFooterLabelClick();
        }

        /// <summary>
        /// The banner travels as JSON in the Bundle because arguments survive fragment recreation,
        /// while plain fields do not. A null banner serializes to "null", so OnCreate gets back a
        /// null banner and PopulateView shows the fallback background.
        /// </summary>
        public static VisoreFragment CreateInstance(GetVisoreResponse.Banner banner, int position)
        {
            var args = new Bundle();
            args.PutString("BANNER", JsonConvert.SerializeObject(banner));
            args.PutString("POS", position.ToString());
            var fragment = new VisoreFragment { positionBanner = position.ToString(), Arguments = args };
            return fragment;
        }

        public string positionBanner { get; set; }
        public IVisoreFornitureListener Listener { get; set; }

        /// <summary>
        /// Set from the arguments in OnCreate and replaced by each PopulateView call; OnClick
        /// reports this value.
        /// </summary>
        GetVisoreResponse.Banner banner;
        ImageView backgroundImageIv;
        ImageView iconaIv;
        TextView titleTv;
        TextView subTitleTv;
        Button ctaBt;
        TextView footerTv;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Arguments must have been set, which CreateInstance does; without them this line
            // throws.
            var bannerStr = Arguments.GetString("BANNER");
            banner = JsonConvert.DeserializeObject<GetVisoreResponse.Banner>(bannerStr);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_visore, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            InitUiRefs(view);
            ConfigUiRefs();
        }

        public override bool UserVisibleHint
        {
            get
            {
                return base.UserVisibleHint;
            }
            set
            {
                base.UserVisibleHint = value;

                // Pager adapters can set the hint before OnViewCreated. In that case the view
                // fields are still null, and the exception this raises is caught and logged inside
                // PopulateView, so nothing is drawn until OnResume.
                if(value)
                {
                    PopulateView(banner);
                }
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // Repopulates on every resume, so a page that was also made visible by the hint may be
            // populated twice.
            PopulateView(banner);
        }

        void InitUiRefs(View view)
        {
            this.backgroundImageIv = view.FindViewById<ImageView>(Resource.Id.backgroundImageIv);
            this.iconaIv = view.FindViewById<ImageView>(Resource.Id.iconaIv);
            this.titleTv = view.FindViewById<TextView>(Resource.Id.titleTv);
            this.subTitleTv = view.FindViewById<TextView>(Resource.Id.subTitleTv);
            this.ctaBt = view.FindViewById<Button>(Resource.Id.ctaBt);
            this.footerTv = view.FindViewById<TextView>(Resource.Id.footerTv);
        }

        void ConfigUiRefs()
        {
            // Both views share this fragment as their click listener; OnClick tells them apart by
            // view id.
            ctaBt.SetOnClickListener(this);
            footerTv.SetOnClickListener(this);
        }

        public void PopulateView(GetVisoreResponse.Banner banner)
        {
			try
			{
                // Storing the argument here means a later CTA tap reports whatever banner was
                // drawn last, not necessarily the one from the arguments.
                this.banner = banner;

                // With no banner, only the fallback image is set; text, icon and button keep
                // whatever they showed before.
                if (banner == null)
                {
                    backgroundImageIv.SetImageResource(Resource.Drawable.visoreFallbackBackground);
                    return;
                }

                var bg = new Android.Graphics.Drawables.GradientDrawable();
                // GetColor turns a missing or '#'-less value into white, so a banner with no
                // gradient colours gives a plain white background.
                var colors = new int[] { Tools.GetColor(banner.bgGradient1), Tools.GetColor(banner.bgGradient2) };
                bg.SetColors(colors);
                bg.SetGradientType(Android.Graphics.Drawables.GradientType.LinearGradient);
                bg.SetShape(Android.Graphics.Drawables.ShapeType.Rectangle);
                backgroundImageIv.SetBackgroundDrawable(bg);

                titleTv.Text = banner?.titolo;
                titleTv.SetTextColor(Tools.GetColor(banner?.textColorHi));

                subTitleTv.Text = banner?.sottotitolo;
                subTitleTv.SetTextColor(Tools.GetColor(banner?.textColorHi));

                // No icon URL hides the icon entirely, collapsing its space under Gone instead of
                // leaving an empty slot.
                if (string.IsNullOrEmpty(banner?.urlIcona))
                    iconaIv.Visibility = ViewStates.Gone;
                else
                {
                    iconaIv.Visibility = ViewStates.Visible;
                    Glide.With(Activity).Load(Tools.GetUrl(banner?.urlIcona)).Into(iconaIv);
                }

                ctaBt.Visibility = ViewStates.Visible;

                var myButtonBackground = new Android.Graphics.Drawables.GradientDrawable();
                // A radius far larger than any button height rounds both ends fully, giving a pill
                // shape.
                myButtonBackground.SetCornerRadius(500);

                // Without a fill colour the button is transparent with a 1-pixel outline in the
                // text colour; otherwise it is filled and outlined in the text colour.
                if (string.IsNullOrEmpty(banner?.ctaBgColor))
                {
                    myButtonBackground.SetColor((int)Android.Graphics.Color.Transparent);
                    myButtonBackground.SetStroke(1, Tools.GetColor(banner?.ctaTextColor));
                }
                else
                {
                    myButtonBackground.SetColor((int)Tools.GetColor(banner?.ctaBgColor));
                    myButtonBackground.SetStroke(1, Tools.GetColor(banner?.ctaTextColor));
                    ctaBt.SetBackgroundColor(Tools.GetColor(banner?.ctaBgColor));
                }

                ctaBt.SetBackgroundDrawable(myButtonBackground);
                ctaBt.SetTextColor(Tools.GetColor(banner?.ctaTextColor));
                ctaBt.Text = banner?.ctaLabel;

                footerTv.Text = banner?.footerCtaLabel;
                footerTv.Visibility = string.IsNullOrEmpty(banner?.footerCtaLabel) ? ViewStates.Gone : ViewStates.Visible;
                footerTv.SetTextColor(Tools.GetColor(banner?.textColorLow));
                footerTv.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;

                Logger.Log("Immaginve visore " + banner?.urlImmagine);
                // Glide puts the image into the view's source, which is drawn over the gradient
                // set as its background, so the gradient shows while loading or where the image is
                // transparent.
                Glide.With(Activity).Load(Tools.GetUrl(banner?.urlImmagine)).Into(backgroundImageIv);
                footerTv.Visibility = ViewStates.Gone;

            }
            catch (Exception err)
			{
                // Any failure, including a bad colour string rejected by Color.ParseColor or views
                // not yet bound, is only logged, leaving the page partly populated.
                Logger.Log(err.StackTrace);
			}
        }

        public void OnClick(View v)
        {
            // A null Listener makes both taps no-ops.
            switch (v.Id)
            {
                case Resource.Id.ctaBt:
                    Listener?.OnCTAClick(banner);
                    break;
                case Resource.Id.footerTv:
                    Listener?.OnFooterLabelClick();
                    break;
            }
        }
    }
}
