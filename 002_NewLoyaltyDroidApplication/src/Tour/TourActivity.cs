/*
 * Shows a swipeable onboarding tour, then hands off through NavigationManager.GoToSnodo. The
 * presenter supplies the models and button texts. PopulateView binds them to a ViewPager and page
 * indicator, and OnPageSelected tracks currentPosition and swaps the buttons. Each newly selected
 * page is reported through SeeTourModel. Index 2 is treated as the last page.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using NewLoyalty.Droid.Application.Commons.Ui;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Tour.Adapters;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Droid.Application.Utility.Boot;
using NewLoyalty.Tour;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Droid.Application.Tour
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TourActivity : BaseActivity, ITourView, View.IOnClickListener, ViewPager.IOnPageChangeListener
    {
        private TourPresenter presenter;

        private ViewPager viewPager;
        private TextView leftTv;
        private TextView rightTv;

        private TourPagerAdapter pagerAdapter;
        private CirclePageIndicator indicator;

        private List<TourModel> models = null;
        /// <summary>
        /// Index of the last selected page. OnClick uses it to choose between advancing and leaving
        /// the tour.
        /// </summary>
        private int currentPosition = 0;

        protected override bool SecureActivity => false;

        /// <summary>
        /// A ViewPager does not raise OnPageSelected for its initial page, so the first model is
        /// reported here instead. If notifications are disabled, an alert appears each time this
        /// screen is created.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_tour);
            presenter = new TourPresenter(this);
            presenter.OnViewReady();
            InitUiRefs();
            ConfigUiRefs();
            PopulateView();
            if(models != null && models.Count > 0)
            {
                presenter.SeeTourModel(models[0]);
            }
            if(!AndroidX.Core.App.NotificationManagerCompat.From(this).AreNotificationsEnabled())
            {
                new ErrorManager().ShowAlert(ServiceError.Model.ErrorModel.ErrorNotification(), null, null, null);
            }
        }
        private void InitUiRefs()
        {
            viewPager = FindViewById<ViewPager>(Resource.Id.activity_tour_viewPager);
            leftTv = FindViewById<TextView>(Resource.Id.activity_tour_LeftText);
            rightTv = FindViewById<TextView>(Resource.Id.activity_tour_RightText);
            indicator = FindViewById<CirclePageIndicator>(Resource.Id.activity_tour_circlePageIndicator);
        }
        private void ConfigUiRefs()
        {
            leftTv.SetOnClickListener(this);
            rightTv.SetOnClickListener(this);
            indicator.SetOnClickListener(this);
        }
        /// <summary>
        /// OffscreenPageLimit 2 keeps up to two pages alive on each side of the current one, so a
        /// three-page tour stays fully inflated while swiping.
        /// </summary>
        public void PopulateView()
        {
            models = presenter.GetModels();
            pagerAdapter = new TourPagerAdapter(this, models);
            viewPager.OffscreenPageLimit = 2;
            viewPager.AddOnPageChangeListener(this);
            viewPager.Adapter = pagerAdapter;
            indicator.SetViewPager(viewPager);
            indicator.SaveEnabled = false;

            leftTv.Text = presenter.ButtonSalta;
            rightTv.Text = presenter.ButtonAvanti;
        }

        /// <summary>
        /// Example: on page 1, the right button moves to page 2. On page 2, it calls GoToSnodo
        /// instead. The left button leaves the tour from any page.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.activity_tour_LeftText:
                    NavigationManager.GoToSnodo();
                    break;
                case Resource.Id.activity_tour_RightText:
                    if (currentPosition == 2)
                    {
                        NavigationManager.GoToSnodo();
                        break;
                    }
                    viewPager.CurrentItem = currentPosition + 1;
                    break;
            }
        }

        /// <summary>
        /// Back closes the tour without calling GoToSnodo.
        /// </summary>
        public override void OnBackPressed()
        {
            Finish();
        }

        
        
        public void OnPageScrollStateChanged(int state)
        {
            
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            
        }

        /// <summary>
        /// On page 2 the left button is hidden and the right one shows ButtonContinua. Other pages
        /// restore the left button and ButtonAvanti. The model at the new position is then reported
        /// to the presenter.
        /// </summary>
        public void OnPageSelected(int position)
        {
            currentPosition = position;
            if (currentPosition == 2)
            {
                leftTv.Visibility = ViewStates.Gone;
                rightTv.Text = presenter.ButtonContinua;
            }
            else
            {
                leftTv.Visibility = ViewStates.Visible;
                rightTv.Text = presenter.ButtonAvanti;
            }
            presenter.SeeTourModel(models[position]);
        }
    }
}
