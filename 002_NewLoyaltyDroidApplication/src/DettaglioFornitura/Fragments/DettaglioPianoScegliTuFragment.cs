/*
 * Shows the detail screen for one chosen plan and hands its logic to a presenter. CreateInstance
 * packs the chosen plan and the earlier active plan as JSON, along with a supply code, into the
 * arguments bundle. OnViewCreated reads them back, builds the presenter with this fragment as its
 * view interface, binds the views and only then calls presenter.Init. The public Set methods,
 * Loader and ShowTYPOrKOP are the interface methods the presenter can call. Back and continue
 * clicks arrive in OnClick, and continue is forwarded to the presenter.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.AppBar;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Helper;
using NewLoyalty.Models.Alert;
using NewLoyalty.ScegliTu.Interface;
using NewLoyalty.ScegliTu.Model;
using NewLoyalty.ScegliTu.Presenter;
using Newtonsoft.Json;
using System.Diagnostics;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    public class DettaglioPianoScegliTuFragment : BaseFragment, IScegliTuDettaglioPiano, View.IOnClickListener
    {
        /// <summary>
        /// These keys are shared by CreateInstance, which writes them, and OnViewCreated, which
        /// reads them, so both sides must keep using the same constants.
        /// </summary>
        private const string KEY_PLAN_SELECTED = "KEY_PLAN_SELECTED";
        private const string KEY_OLD_PLAN = "KEY_OLD_PLAN";
        private const string KEY_CODICE_FORNITURA = "KEY_CODICE_FORNITURA";

        private ScegliTuDettaglioPianoPresenter presenter;
        private PianoScegliTu pianoScegliTu;
        private PianoScegliTu oldActivePlan;
        private string codiceFornitura;
        private CardPianoScegliTu cardPianoScegliTu;
        private ImageView backIv;
        private AppCompatTextView footerLabel;
        private AppCompatTextView planActivableLabel;
        private AppCompatTextView descriptionLabel;
        private Button continueButton;
        private CollapsingToolbarLayout collapsingToolbarLayout;

        /// <summary>
        /// Both plans travel as JSON strings. A null plan serializes to "null" and deserializes
        /// back to null, so the presenter can receive a null old plan.
        /// </summary>
        public static DettaglioPianoScegliTuFragment CreateInstance(PianoScegliTu pianoScegliTu, string codiceFornitura, PianoScegliTu oldActivePlan )
        {
            var bundle = new Bundle();
            bundle.PutString(KEY_PLAN_SELECTED, JsonConvert.SerializeObject(pianoScegliTu));
            bundle.PutString(KEY_CODICE_FORNITURA, codiceFornitura);
            bundle.PutString(KEY_OLD_PLAN, JsonConvert.SerializeObject(oldActivePlan));

            var fragment = new DettaglioPianoScegliTuFragment
            {
                Arguments = bundle
            };

            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_piano_scegli_tu_dettaglio, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // If the fragment was created without arguments, all three fields stay null and the
            // presenter is built with nulls.
            if (this.Arguments != null)
            {
                pianoScegliTu = JsonConvert.DeserializeObject<PianoScegliTu>(this.Arguments.GetString(KEY_PLAN_SELECTED));
                oldActivePlan = JsonConvert.DeserializeObject<PianoScegliTu>(this.Arguments.GetString(KEY_OLD_PLAN));
                codiceFornitura = this.Arguments.GetString(KEY_CODICE_FORNITURA);
            }

            // The presenter exists before the views are bound, but Init runs only at the end of
            // this method, after every view field is set.
            presenter = new ScegliTuDettaglioPianoPresenter(pianoScegliTu, oldActivePlan, this, codiceFornitura);

            collapsingToolbarLayout = view.FindViewById<CollapsingToolbarLayout>(Resource.Id.toolbar_layout);

            backIv = view.FindViewById<ImageView>(Resource.Id.back);
            cardPianoScegliTu = view.FindViewById<CardPianoScegliTu>(Resource.Id.cardPianoScegliTu);
            footerLabel = view.FindViewById<AppCompatTextView>(Resource.Id.footerLabel);
            planActivableLabel = view.FindViewById<AppCompatTextView>(Resource.Id.planActivableLabel);
            descriptionLabel = view.FindViewById<AppCompatTextView>(Resource.Id.descriptionLabel);
            continueButton = view.FindViewById<Button>(Resource.Id.continueButton);

            cardPianoScegliTu.SetCardElevation(8);

            backIv.SetOnClickListener(this);
            continueButton.SetOnClickListener(this);

            // Init comes last because the setters below write to the bound views without null
            // checks.
            presenter.Init();
        }

        /// <summary>
        /// The footer text is treated as HTML and converted to styled text by
        /// Tools.GetSpannedFromHtml. The subtitle and active-plan labels below are handled the same
        /// way.
        /// </summary>
        public void SetFooterLabel(string footerS)
        {
            footerLabel.TextFormatted = Tools.GetSpannedFromHtml(footerS);
        }

        public void SetTitleView(string title)
        {
            collapsingToolbarLayout.Title = title;
        }

        public void SetSubTitle(string subtitle)
        {
            descriptionLabel.TextFormatted = Tools.GetSpannedFromHtml(subtitle);
        }

        public void SetTitleActivePlan(string title)
        {
            planActivableLabel.TextFormatted = Tools.GetSpannedFromHtml(title);
        }

        public void SetTitleContinueButton(string title)
        {
            continueButton.Text = title;
        }

        /// <summary>
        /// A null plan leaves the card exactly as the layout inflated it.
        /// </summary>
        public void SetSelectedPlanCard(PianoScegliTu activePlan)
        {
            if (activePlan != null)
            {
                cardPianoScegliTu.SetTitle(activePlan.nomePiano);
                cardPianoScegliTu.SetSubTitle(activePlan.descrizionePiano);
                cardPianoScegliTu.SetTitleColor(ColorApp.MAGENTA);
            }
        }

        /// <summary>
        /// Both listeners registered in OnViewCreated come here. The view id picks the action, and
        /// any other id is ignored.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                // The host activity is cast to BaseActivity, so the back action assumes the
                // fragment sits inside one.
                case Resource.Id.back:
                    (Activity as BaseActivity).BackStackFragment();
                    break;

                case Resource.Id.continueButton:
                    presenter.TapConfirmButton();
                    break;
            }
        }

        /// <summary>
        /// Loading-indicator control is passed straight to the host activity.
        /// </summary>
        public void Loader(bool isShow)
        {
            (Activity as BaseActivity).Loader(isShow);
        }

        /// <summary>
        /// The thank-you screen is opened before the back stack is trimmed.
        /// </summary>
        public void ShowTYPOrKOP(ThankYouModel model)
        {
            (Activity as BaseActivity).ShowThankYouActivity(model);

            // Pops every back-stack entry except the bottom one, so the earlier plan-selection
            // steps close while the first screen stays. The pops are queued and run after this
            // method, so the count read on each pass stays the same; with 4 entries the loop runs
            // three times.
            for (int i = 0; i < (Activity as BaseActivity).GetBackStackEntryCount() - 1; i++)
            {
                (Activity as BaseActivity).BackStackFragment();
            }
        }

        /// <summary>
        /// Unlike the other setters, this one uses a null-conditional call, so it does nothing if
        /// the card has not been bound yet.
        /// </summary>
        public void SetTimeSlotsText(string timeSlots)
        {
            cardPianoScegliTu?.SetFasciaOrariaDescription(timeSlots);
        }
    }
}
