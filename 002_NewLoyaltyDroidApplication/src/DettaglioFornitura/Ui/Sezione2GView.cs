/*
 * Shows a section with a title from the app configuration, a description and an optional news
 * block, and reports taps on the section container to a listener. PopulateView may be called many
 * times. It stores the latest section and registers the click handler only on the first call, and
 * that handler reads the current section and listener at the moment of the tap.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using NewLoyalty.FornitureDetail;
using NewLoyalty.Managers;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class Sezione2GView : LinearLayoutCompat
    {
        AppCompatTextView title;
        AppCompatTextView description;
        AppCompatTextView newsTv;
        Android.Views.View newsContainer;
        Android.Views.View sectionContainer;
        I2GSectioniListener sectionListener;
        SectionConsumi2G currentSection;

        /// <summary>
        /// Keeps PopulateView from adding another Click handler on each call, which would make one
        /// tap fire the listener several times.
        /// </summary>
        bool isFirstTime = true;

        public interface I2GSectioniListener
        {
            void OnItemClick(SectionConsumi2G sectionConsumi2G);
        }

        public Sezione2GView(Context context) : base(context) { Initialize(context); }
        public Sezione2GView(Context context, IAttributeSet attrs) : base(context, attrs) { Initialize(context); }

        private void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_section_2g, this, true);
            sectionContainer = FindViewById<Android.Views.View>(Resource.Id.container_on_fork);
            title = FindViewById<AppCompatTextView>(Resource.Id.tv_title_2g);
            newsTv = FindViewById<AppCompatTextView>(Resource.Id.tv_news);
            description = FindViewById<AppCompatTextView>(Resource.Id.tv_description);
            newsContainer = FindViewById<Android.Views.View>(Resource.Id.container_news);
        }
        public void PopulateView(SectionConsumi2G sectionConsumi2G)
        {
            currentSection = sectionConsumi2G;
            title.Text = SessionManager.Instance.AppConfig.app.consumi2G.consumi2GSection;
            description.Text = sectionConsumi2G.description;
            newsTv.Text = sectionConsumi2G.novita;
            // When novitaVisibility is false the news block is set to Gone, so it also takes no
            // space in the layout.
            newsContainer.Visibility = sectionConsumi2G.novitaVisibility ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;

            if (isFirstTime)
            {
                sectionContainer.Click += (c, d) =>
                {
                    if (sectionListener != null) sectionListener.OnItemClick(currentSection);
                };
             
                isFirstTime = false;
            }
        }

        /// <summary>
        /// Can be called before or after PopulateView; while the listener is null, taps do nothing.
        /// </summary>
        public void SetListener(I2GSectioniListener sectionListener)
        {
            this.sectionListener = sectionListener;
        }
    }

}
