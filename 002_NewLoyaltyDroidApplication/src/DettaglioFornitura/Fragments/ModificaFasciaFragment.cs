/*
 * Edits the start hour of one Ore Free slot through PresenterModificaOreFree. CreateInstance
 * stores the slot model as JSON. OnViewCreated restores it, builds the presenter, wires back,
 * Conferma and the footer to it, fills the slider and then starts the presenter. The presenter
 * fills the labels through ImpostaGrafica, and that model is kept for the Conferma tap. Alert
 * opens ConfirmOreFreeActivity for a result, and OnActivityResult closes the editor only on a
 * "Back" answer.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Commons.Activity;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.OreFree.MVP;
using NewLoyalty.OreFree.MVP.Models;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// The editor of one Ore Free slot (the Fascia Base or a day's), for PresenterModificaOreFree: the
    /// slider picks the start hour, Conferma sends it, the footer restores the Fascia Base on every day.
    /// The answer is shown by ConfirmOreFreeActivity; when it closes with "Back" the editor closes too.
    /// </summary>
    public class ModificaFasciaFragment : BaseFragment, IModificaOreFree
    {
        /// <summary>
        /// Argument key under which the slot model travels as JSON from CreateInstance to
        /// OnViewCreated.
        /// </summary>
        private const string KEY_MODEL = "KEY_MODEL";

        private PresenterModificaOreFree presenter;
        /// <summary>
        /// Null until the presenter calls ImpostaGrafica; Conferma reads it when tapped.
        /// </summary>
        private ModelSetGraficaEditOreFree grafica;
        private SliderFree sliderFree;
        private TextView titleTv, dayTv, monthTv, descriptionTv, footerLabelTv;
        private Button confirmBtn;

        public static ModificaFasciaFragment CreateInstance(ModelGestioneOreFree model)
        {
            var args = new Bundle();
            args.PutString(KEY_MODEL, JsonConvert.SerializeObject(model));
            return new ModificaFasciaFragment { Arguments = args };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_modifica_fascia, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var model = JsonConvert.DeserializeObject<ModelGestioneOreFree>(Arguments.GetString(KEY_MODEL));
            presenter = new PresenterModificaOreFree(this, model);
            titleTv = view.FindViewById<TextView>(Resource.Id.title_tv);
            dayTv = view.FindViewById<TextView>(Resource.Id.dayTv);
            monthTv = view.FindViewById<TextView>(Resource.Id.monthTv);
            descriptionTv = view.FindViewById<TextView>(Resource.Id.descriptionTv);
            footerLabelTv = view.FindViewById<TextView>(Resource.Id.footerLabelTv);
            confirmBtn = view.FindViewById<Button>(Resource.Id.confirmBtn);
            sliderFree = view.FindViewById<SliderFree>(Resource.Id.sliderFree);
            view.FindViewById<ImageView>(Resource.Id.back_iv).Click += (sender, e) => presenter.TapBack();
            // If Conferma is tapped before ImpostaGrafica has run, the presenter gets null data
            // and false for isFasciaBase, because of the null-conditional and the ?? default.
            confirmBtn.Click += (sender, e) => presenter.TapDone(grafica?.data, Start(), grafica?.isFasciaBase ?? false);
            footerLabelTv.Click += (sender, e) => presenter.TapRipristinaDefault();
            // The slider reports whether its current pick can be confirmed, and the button's
            // enabled state follows every report.
            sliderFree.Callback = enable => confirmBtn.Enabled = enable;
            // The slider is filled from the slot model before OnViewReady, so it already holds a
            // value by the time the presenter starts.
            sliderFree.PopulateView(model, string.Empty, string.Empty);
            presenter.OnViewReady();
        }

        /// <summary>
        /// The slider's start hour as the presenter compares it with the slot in force ("08:00").
        /// </summary>
        private string Start()
        {
            var hour = sliderFree.getInizioFascia();
            // Null or empty passes through unchanged; otherwise the hour must parse as an int, or
            // int.Parse throws, e.g. "8" gives "08:00" and "14" gives "14:00".
            return string.IsNullOrEmpty(hour) ? hour : int.Parse(hour).ToString("00") + ":00";
        }

        public void ImpostaGrafica(ModelSetGraficaEditOreFree model)
        {
            grafica = model;
            titleTv.Text = model.HeaderPage;
            dayTv.Text = model.TitleDay;
            monthTv.Text = model.SubTitleMonth;
            descriptionTv.Text = model.HeaderSection;
            confirmBtn.Text = model.ButtonTitle;
            footerLabelTv.Text = model.TitleFooter;
            // Visibility and enabled state come from two separate flags, so the footer can be
            // shown but not tappable.
            footerLabelTv.Visibility = model.isVisibleFooter ? ViewStates.Visible : ViewStates.Gone;
            footerLabelTv.Enabled = model.isEnableDefault;
        }

        public void Alert(AlertOreFree model)
        {
            // Posted to the UI thread; when the fragment is detached and Activity is null, no
            // dialog opens.
            Activity?.RunOnUiThread(() =>
            {
                var intent = new Intent(Activity, typeof(ConfirmOreFreeActivity));
                intent.PutExtra(ConfirmOreFreeActivity.KEY_CONFERMA_MODIFICA, "1");
                intent.PutExtra(ConfirmOreFreeActivity.KEY_MODEL, JsonConvert.SerializeObject(model));
                // Started from the fragment rather than the activity, so the answer comes back to
                // this fragment's OnActivityResult under CONFERMA_REQUEST.
                StartActivityForResult(intent, CONFERMA_REQUEST);
                Activity.OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.slide_out_up);
            });
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Any other answer, or none at all (data null), leaves the editor open so the slot can
            // be changed again.
            if (requestCode == CONFERMA_REQUEST && data?.GetStringExtra(ConfirmOreFreeActivity.EXTRA) == "Back")
            {
                BackPage();
            }
        }

        /// <summary>
        /// Pops the editor from the tab stack; does nothing when the fragment is detached.
        /// </summary>
        public void BackPage()
        {
            ((BaseActivity)Activity)?.BackStackFragment();
        }

        public void Loader(bool isShow)
        {
            ((BaseActivity)Activity)?.Loader(isShow);
        }
    }
}
