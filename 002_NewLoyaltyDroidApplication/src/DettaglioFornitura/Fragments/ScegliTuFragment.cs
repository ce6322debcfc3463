/*
 * Shows a supply's active Scegli Tu plan and the plans it can switch to, leaving every decision to
 * ScegliTuPresenter. The plans, the supply code and the previous outcome are stored as arguments
 * by CreateInstance. OnViewCreated finds the views, wires continue and back, and builds the
 * presenter from those arguments before calling Init. The presenter then fills the page through
 * the setters. SetActivePlan keeps the active plan for the page that follows, and SetActivablePlan
 * creates the adapter that later receives the selection. A card tap goes through OnCardClicked to
 * the presenter and comes back as SetBorderColorCell; continuing ends in GoToDetailView, which
 * pushes DettaglioPianoScegliTuFragment.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.AppBar;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Home.Enums;
using NewLoyalty.Models.Alert;
using NewLoyalty.ScegliTu.Interface;
using NewLoyalty.ScegliTu.Model;
using NewLoyalty.ScegliTu.Presenter;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// The Scegli Tu plans of a supply: the active plan, and the plans it may take; one picked goes on
    /// to its confirmation page (DettaglioPianoScegliTuFragment).
    /// </summary>
    public class ScegliTuFragment : BaseFragment, IScegliTuView, ICambioPianoScegliTu
    {
        /// <summary>
        /// The three argument keys used by CreateInstance; the plans and the outcome are JSON
        /// strings, and the supply code is a plain string.
        /// </summary>
        private const string KEY_PIANI = "KEY_PIANI";
        private const string KEY_CODICE_FORNITURA = "KEY_CODICE_FORNITURA";
        private const string KEY_ESITO = "KEY_ESITO";

        private ScegliTuPresenter presenter;
        /// <summary>
        /// Null until the presenter calls SetActivePlan; GoToDetailView hands it on as it stands.
        /// </summary>
        private PianoScegliTu activePlan;
        /// <summary>
        /// Created only by SetActivablePlan, so SetBorderColorCell needs that call to have happened
        /// first.
        /// </summary>
        private CambioPianoScegliTuAdapter adapter;
        private CollapsingToolbarLayout toolbarLayout;
        private TextView subTitleTv, activeTitleTv, activableTitleTv, footerTv;
        private CardPianoScegliTu activeCard;
        private RecyclerView pianiRv;
        private Button continueBtn;

        public static ScegliTuFragment CreateInstance(List<PianoScegliTu> piani, string codiceFornitura, ScegliTuResult esitoScegliTu)
        {
            var args = new Bundle();
            args.PutString(KEY_PIANI, JsonConvert.SerializeObject(piani));
            args.PutString(KEY_CODICE_FORNITURA, codiceFornitura);
            args.PutString(KEY_ESITO, JsonConvert.SerializeObject(esitoScegliTu));
            return new ScegliTuFragment { Arguments = args };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_scegli_tu, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            toolbarLayout = view.FindViewById<CollapsingToolbarLayout>(Resource.Id.scegli_tu_toolbar);
            subTitleTv = view.FindViewById<TextView>(Resource.Id.scegli_tu_subtitle_tv);
            activeTitleTv = view.FindViewById<TextView>(Resource.Id.scegli_tu_active_title_tv);
            activeCard = view.FindViewById<CardPianoScegliTu>(Resource.Id.scegli_tu_active_card);
            activableTitleTv = view.FindViewById<TextView>(Resource.Id.scegli_tu_activable_title_tv);
            pianiRv = view.FindViewById<RecyclerView>(Resource.Id.scegli_tu_piani_rv);
            // The list needs its layout manager before the presenter's SetActivablePlan sets the
            // adapter.
            pianiRv.SetLayoutManager(new LinearLayoutManager(Context));
            footerTv = view.FindViewById<TextView>(Resource.Id.scegli_tu_footer_tv);
            continueBtn = view.FindViewById<Button>(Resource.Id.scegli_tu_continue_btn);
            // The lambda reads the presenter field when clicked, so wiring it before the presenter
            // is made below works.
            continueBtn.Click += (sender, e) => presenter.OnContinueButtonClicked();
            view.FindViewById<ImageView>(Resource.Id.scegli_tu_back_iv).Click += (sender, e) => ((BaseActivity)Activity).BackStackFragment();

            // The plans are read anew from the arguments each time the view is made: the presenter
            // marks them up in place.
            presenter = new ScegliTuPresenter(this, JsonConvert.DeserializeObject<List<PianoScegliTu>>(Arguments.GetString(KEY_PIANI)),
                Arguments.GetString(KEY_CODICE_FORNITURA), JsonConvert.DeserializeObject<ScegliTuResult>(Arguments.GetString(KEY_ESITO)));
            // Called once every view field is assigned, since the presenter fills the page through
            // the setters.
            presenter.Init();
        }

        public void OnCardClicked(int index)
        {
            // index is the card's position in the list given to SetActivablePlan.
            presenter.OnItemClicked(index);
        }

        public void SetTitleView(string title)
        {
            toolbarLayout.Title = title;
        }

        public void SetSubTitle(string subtitle)
        {
            subTitleTv.TextFormatted = Tools.GetSpannedFromHtml(subtitle);
        }

        /// <summary>
        /// The presenter's alpha is a double, cast to float for View.Alpha.
        /// </summary>
        public void EnableContinueButton(bool enable, double alpha)
        {
            continueBtn.Enabled = enable;
            continueBtn.Alpha = (float)alpha;
        }

        public void SetFooterLabel(string footerLabel)
        {
            footerTv.TextFormatted = Tools.GetSpannedFromHtml(footerLabel);
        }

        public void GoToDetailView(PianoScegliTu model, string pod)
        {
            ((BaseActivity)Activity).PushFragmentInTab(DettaglioPianoScegliTuFragment.CreateInstance(model, pod, activePlan), Tabs.FORNITURE);
        }

        /// <summary>
        /// The adapter marks the plan as selected (or, when it is disabled, only clears the selection).
        /// </summary>
        public void SetBorderColorCell(int index, string hexCode)
        {
            // hexCode is not used; only index reaches the adapter.
            adapter.SetCardSelected(index);
        }

        public void ShowAlert(ConfermaModel confermaModel)
        {
            var intent = new Android.Content.Intent(Activity, typeof(ConfermaActivity));
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(confermaModel));
            // Started without a result, so the confirmation page sends nothing back to this
            // fragment.
            StartActivity(intent);
        }

        public void SetTitleActivablePlan(string title)
        {
            activableTitleTv.TextFormatted = Tools.GetSpannedFromHtml(title);
        }

        public void SetTitleActivePlan(string title)
        {
            activeTitleTv.TextFormatted = Tools.GetSpannedFromHtml(title);
        }

        public void SetActivePlan(PianoScegliTu activePlan, string hexColorBackground)
        {
            this.activePlan = activePlan;
            activeCard.SetTitle(activePlan.nomePiano);
            activeCard.SetSubTitle(activePlan.descrizionePiano);
            // The time-slot text comes from the presenter, and the background from the hex code
            // through Tools.GetColor.
            activeCard.SetFasciaOrariaDescription(presenter.GetTimeSlotString(activePlan));
            activeCard.SetBackgroundColor(Tools.GetColor(hexColorBackground));
        }

        public void SetActivablePlan(List<PianoScegliTu> activablePlanList)
        {
            // Each call replaces the adapter; card taps come back through this fragment as
            // ICambioPianoScegliTu.
            adapter = new CambioPianoScegliTuAdapter(activablePlanList, this, presenter);
            pianiRv.SetAdapter(adapter);
        }

        public void SetColorContinueButton(string hexColor)
        {
            // The button's background is set straight from the hex code through Tools.GetColor.
            continueBtn.SetBackgroundColor(Tools.GetColor(hexColor));
        }

        public void SetTitleContinueButton(string title)
        {
            // The button's label is set as plain text, while the titles above go through HTML.
            continueBtn.Text = title;
        }

        public void Loader(bool isShow)
        {
            (Activity as BaseActivity)?.Loader(isShow);
        }
    }
}
