/*
 * Shows the paperless-bill state of one supply and forwards its actions. The presenter is made in
 * OnCreate and gets the card once the views are found. It answers with a BollettaWebModel through
 * UpdateView, which fills the page on the UI thread and keeps the model for the main button. Both
 * buttons go back to presenter.TapCta. The presenter then calls one of the three open methods with
 * the container to load.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Dispositive.BollettaWeb;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Models.Dispositive;
using Newtonsoft.Json;
using static NewLoyalty.Forniture.Model.CardResponse;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// The supply's paperless bill: with its dispositive configuration loaded it offers to activate
    /// the service, or shows the contacts it is sent to with change and revoke; each opens the
    /// dispositive web component.
    /// </summary>
    public class LandingBollettaWebFragment : BaseFragment, IBollettaWeb
    {
        /// <summary>
        /// The only Arguments key: the card as JSON.
        /// </summary>
        private const string KEY_CARD = "KEY_CARD";

        private BollettaWebPresenter presenter;
        /// <summary>
        /// The model last shown; the main button reads its state when tapped.
        /// </summary>
        private BollettaWebModel model;
        private TextView toolbarTv, titleSectionTv, titleTv, descTv, subTitleTv, emailTv, cellTv, footerTv;
        private View contattiLl;
        private Button dispositivaBt;

        public static LandingBollettaWebFragment CreateInstance(Card card)
        {
            var args = new Bundle();
            args.PutString(KEY_CARD, JsonConvert.SerializeObject(card));
            return new LandingBollettaWebFragment { Arguments = args };
        }

        /// <summary>
        /// The presenter is made in OnCreate, before any view exists, so OnViewCreated can use it
        /// at once.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            presenter = new BollettaWebPresenter(this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_landing_bolletta_web, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            toolbarTv = view.FindViewById<TextView>(Resource.Id.fragment_bolletta_web_toolbar_tv);
            titleSectionTv = view.FindViewById<TextView>(Resource.Id.fragment_bolletta_web_title_section_tv);
            titleTv = view.FindViewById<TextView>(Resource.Id.fragment_bolletta_web_title_tv);
            descTv = view.FindViewById<TextView>(Resource.Id.fragment_bolletta_web_desc_tv);
            contattiLl = view.FindViewById<View>(Resource.Id.fragment_bolletta_web_contatti_ll);
            subTitleTv = view.FindViewById<TextView>(Resource.Id.fragment_bolletta_web_subtitle_tv);
            emailTv = view.FindViewById<TextView>(Resource.Id.fragment_bolletta_web_email_tv);
            cellTv = view.FindViewById<TextView>(Resource.Id.fragment_bolletta_web_cell_tv);
            dispositivaBt = view.FindViewById<Button>(Resource.Id.fragment_bolletta_web_dispositiva_btn);
            footerTv = view.FindViewById<TextView>(Resource.Id.fragment_bolletta_web_footer_tv);

            // A default title is set before the presenter's data arrives.
            toolbarTv.Text = presenter.TitleDefault();
            // The main button passes the state of the model last shown, so its action follows what
            // the page currently offers.
            dispositivaBt.Click += (sender, e) => presenter.TapCta(model.statoBollettaWeb);
            // The footer always asks for the revoke action, whatever the state.
            footerTv.Click += (sender, e) => presenter.TapCta(StatoBollettaWeb.Revoca);
            view.FindViewById<ImageView>(Resource.Id.fragment_bolletta_web_back_iv).Click += (sender, e) => ClosePage();
            // The card is rebuilt from Arguments and handed over once the handlers are set.
            presenter.OnViewReady(JsonConvert.DeserializeObject<Card>(Arguments.GetString(KEY_CARD)));
        }

        public void UpdateView(BollettaWebModel model)
        {
            // The update is moved to the UI thread; if the fragment is detached, Activity is null
            // and nothing runs.
            Activity?.RunOnUiThread(() =>
            {
                // The model is kept before the views are filled, for the main button's next tap.
                this.model = model;
                titleSectionTv.Text = model.titleSection;
                titleTv.Text = model.title;
                descTv.Text = model.desc;
                subTitleTv.Text = model.subTitle;
                emailTv.Text = model.email;
                cellTv.Text = model.cell;
                // The contacts block appears only when the model allows the revoke.
                contattiLl.Visibility = model.isRevoca ? ViewStates.Visible : ViewStates.Gone;
                dispositivaBt.Text = model.buttonDispositiva;
                // The main button is made visible here, whatever its visibility was before.
                dispositivaBt.Visibility = ViewStates.Visible;
                footerTv.Text = model.buttonFooter;
                // PaintFlags is replaced with underline only, so the footer reads as a link.
                footerTv.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;
                // With no footer text, the link is hidden.
                footerTv.Visibility = string.IsNullOrEmpty(model.buttonFooter) ? ViewStates.Gone : ViewStates.Visible;
            });
        }

        /// <summary>
        /// Activate, change and revoke all open the same web view; only the container prepared by
        /// the presenter differs.
        /// </summary>
        public void AttivaBollettaWeb(SalesForceContainer container)
        {
            Utility.Dispositive.HomeHelperDroid.OpenSalesForceWebView(Activity, container);
        }

        public void ModificaBollettaWeb(SalesForceContainer container)
        {
            Utility.Dispositive.HomeHelperDroid.OpenSalesForceWebView(Activity, container);
        }

        public void RevocaBollettaWeb(SalesForceContainer container)
        {
            Utility.Dispositive.HomeHelperDroid.OpenSalesForceWebView(Activity, container);
        }

        public void ClosePage()
        {
            (Activity as BaseActivity)?.BackStackFragment();
        }

        public void Loader(bool isShow)
        {
            (Activity as BaseActivity)?.Loader(isShow);
        }
    }
}
