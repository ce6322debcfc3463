/*
 * Runs an address coverage check with three linked autocomplete fields for municipality, street
 * and house number, driven by PresenterVerificaCoperturaFibra. Each user edit goes to
 * presenter.ShouldChangeCharacters, tagged with the field's type. The presenter answers through
 * the PopulateList* methods, which refill the matching adapter, and through the Enable* and
 * SetEmpty* methods, which unlock or reset the later fields. Picking a suggestion converts the
 * Android adapter item back to the shared model and passes it to the matching Choose* method. The
 * CTA, the "address not found" link and the confirm request result move the flow on, and
 * GoToLeadACaldo opens the lead form with a lead type.
 */
using System;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;

using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Core.Util;
using NewLoyalty.Droid.Application.Extensions.IntegrazioneFE;
using NewLoyalty.Droid.Application.Fibra.Adapters;
using NewLoyalty.Fibra.autocomplete;
using NewLoyalty.Fibra.autocomplete.Model;
using NewLoyalty.Fibra.leadACaldo;

namespace NewLoyalty.Droid.Application.Fibra.Activity
{
    [global::Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class VerificaCoperturaActivity : BaseActivity, InterfaceVerificaCoperturaFibra
    {
        PresenterVerificaCoperturaFibra presenter;

        ScrollView scrollView;
        ImageView backIv;
        TextView titleTv;
        TextView titlePageTv;
        TextView headerTv;
        TextView comuneTv;
        TextView indirizzoTv;
        TextView numeroCivicoTv;
        AutoCompleteTextView comuneACTV;
        AutoCompleteTextView indirizzoACTV;
        AutoCompleteTextView numeroCivicoACTV;
        TextView trovaIndirizzoTv;
        Button ctaBtn;
        ComuniAdapter comuneAdapter;
        IndirizziAdapter indirizzoAdapter;
        NumeriCiviciAdapter numeroCivicoAdapter;

        protected override bool SecureActivity => false;

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only the request code is checked, so any result under CONFERMA_REQUEST, cancel
            // included, leads to GoToRichiestaAggiornamento.
            if (requestCode == CONFERMA_REQUEST)
            {
                presenter.GoToRichiestaAggiornamento();
            }
        }

        public override void OnBackPressed()
        {
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.VerificaCoperturaLayout);
            // The presenter is built before the views, but OnViewReady runs only after
            // InitActivity and Config, so its callbacks find the fields and adapters in place.
            presenter = new PresenterVerificaCoperturaFibra(this);
            InitActivity();
            Config();
            presenter.OnViewReady();
        }

        private void InitActivity()
        {
            // Used to bring a field's label into view when the field's focus changes.
            scrollView = FindViewById<ScrollView>(Resource.Id.scrollview);

            backIv = FindViewById<ImageView>(Resource.Id.btn_dialog_cross);
            titleTv = FindViewById<TextView>(Resource.Id.title_toolbar);

            titlePageTv = FindViewById<TextView>(Resource.Id.titleTv);
            headerTv = FindViewById<TextView>(Resource.Id.headerTv);
            comuneTv = FindViewById<TextView>(Resource.Id.comuneTv);
            indirizzoTv = FindViewById<TextView>(Resource.Id.indirizzoTv);
            numeroCivicoTv = FindViewById<TextView>(Resource.Id.numeroCivicoTv);
            comuneACTV = FindViewById<AutoCompleteTextView>(Resource.Id.comuniAutoCompleteTextView);
            indirizzoACTV = FindViewById<AutoCompleteTextView>(Resource.Id.indirizzoAutoCompleteTextView);
            numeroCivicoACTV = FindViewById<AutoCompleteTextView>(Resource.Id.numeracivicaAutoCompleteTextView);

            // Each adapter starts from an empty list, converted to the Android-side collection
            // type that ConverterUtilities builds.
            comuneAdapter = new ComuniAdapter(this, Utilities.ConverterUtilities.createComuneFibraAndroidLinkedList(new System.Collections.Generic.List<ComuneFibra>()));
            indirizzoAdapter = new IndirizziAdapter(this, Utilities.ConverterUtilities.createIndirizzoFibraAndroidLinkedList(new System.Collections.Generic.List<IndirizzoFibra>()));
            numeroCivicoAdapter = new NumeriCiviciAdapter(this, Utilities.ConverterUtilities.createNumeroCivicoFibraAndroidLinkedList(new System.Collections.Generic.List<NumeroCivicoFibra>()));
            trovaIndirizzoTv = FindViewById<TextView>(Resource.Id.trovaIndirizzoTv);
            ctaBtn = FindViewById<Button>(Resource.Id.ctaBtn);
        }

        private void Config()
        {
            // Municipality and street show suggestions only after MIN_CHARS characters are typed.
            // The house number shows them after one.
            comuneACTV.Threshold = PresenterVerificaCoperturaFibra.MIN_CHARS;
            indirizzoACTV.Threshold = PresenterVerificaCoperturaFibra.MIN_CHARS;
            numeroCivicoACTV.Threshold = 1;
            ctaBtn.Click += CTA_Click;
            backIv.Click += BackIv_Click;
            trovaIndirizzoTv.Click += TrovaIndirizzo_Click;
            comuneACTV.Adapter = comuneAdapter;
            indirizzoACTV.Adapter = indirizzoAdapter;
            numeroCivicoACTV.Adapter = numeroCivicoAdapter;
            // TextChanged also fires for text set in code, such as SetEmptyAddressEt; the handlers
            // filter only completions.
            comuneACTV.TextChanged += ComuneET_TextChanged;
            indirizzoACTV.TextChanged += IndirizzoET_TextChanged;
            numeroCivicoACTV.TextChanged += NumeroCivicoET_TextChanged;
            // FocusChange fires on both gaining and losing focus, so the handlers scroll in both
            // cases.
            comuneACTV.FocusChange += ComuneET_Click;
            indirizzoACTV.FocusChange += IndirizzoET_Click;
            numeroCivicoACTV.FocusChange += NumeroCivicoET_Click;
            comuneACTV.ItemClick += comuneACTV_ItemClick;
            indirizzoACTV.ItemClick += indirizzoACTV_ItemClick;
            numeroCivicoACTV.ItemClick += numeroCivicoACTV_ItemClick;

            // Each field gets its own callback instance. It refuses to create the selection action
            // mode, so no copy or paste menu appears and values must be typed or picked.
            comuneACTV.CustomSelectionActionModeCallback = new CopyPasteDisabler();
            indirizzoACTV.CustomSelectionActionModeCallback = new CopyPasteDisabler();
            numeroCivicoACTV.CustomSelectionActionModeCallback = new CopyPasteDisabler();
        }

        private void ComuneET_Click(object sender, EventArgs e)
        {
            // Scrolls the form vertically to the top coordinate of the field's label.
            scrollView.ScrollTo(0, comuneTv.Top);
        }

        private void IndirizzoET_Click(object sender, EventArgs e)
        {
            scrollView.ScrollTo(0, indirizzoTv.Top);
        }

        private void NumeroCivicoET_Click(object sender, EventArgs e)
        {
            scrollView.ScrollTo(0, numeroCivicoTv.Top);
        }

        private void comuneACTV_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes the adapter's current items, which the converter maps back to a
            // ComuneFibra for the presenter.
            presenter.ChooseComune(Utilities.ConverterUtilities.ConvertToComuneFibra(comuneAdapter.GetElem(e.Position)));
        }

        private void indirizzoACTV_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            presenter.ChooseAddress(Utilities.ConverterUtilities.ConvertToIndirizzoFibra(indirizzoAdapter.GetElem(e.Position)));
        }

        private void numeroCivicoACTV_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            presenter.ChooseHouseNumber(Utilities.ConverterUtilities.ConvertToNumeroCivicoFibra(numeroCivicoAdapter.GetElem(e.Position)));
        }

        /// <summary>
        /// Changes only focusability. A field that is not focusable cannot be typed into, but text
        /// set in code still changes it and still raises TextChanged.
        /// </summary>
        private void EnableEditText(AutoCompleteTextView autoCompleteTextView, bool enable)
        {
            autoCompleteTextView.Focusable = enable;
            autoCompleteTextView.FocusableInTouchMode = enable;
        }

        public void EnableAdressEditText(bool enable)
        {
            EnableEditText(indirizzoACTV, enable);
        }

        public void EnableHouseNumberEditText(bool enable)
        {
            EnableEditText(numeroCivicoACTV, enable);
        }

        private void ComuneET_TextChanged(object sender, TextChangedEventArgs e)
        {
            // IsPerformingCompletion is true while the widget writes a chosen suggestion into the
            // field. Skipping that change keeps the chosen text from being sent as a new query;
            // the ItemClick handler reports the choice instead.
            if (!comuneACTV.IsPerformingCompletion)
            {
                presenter.ShouldChangeCharacters(comuneACTV.Text, TypeLabelHint.comune);
            }
        }

        private void IndirizzoET_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!indirizzoACTV.IsPerformingCompletion)
            {
                presenter.ShouldChangeCharacters(indirizzoACTV.Text, TypeLabelHint.indirizzo);
            }
        }

        private void NumeroCivicoET_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!numeroCivicoACTV.IsPerformingCompletion)
            {
                // The house number field follows the same guard and tags its text as civico.
                presenter.ShouldChangeCharacters(numeroCivicoACTV.Text, TypeLabelHint.civico);
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            presenter.OnAppear();
        }

        private void BackIv_Click(object sender, EventArgs e)
        {
            presenter.TapBack();
        }

        private void CTA_Click(object sender, EventArgs e)
        {
            // Hides the keyboard before the presenter acts on the tap.
            HideKeyboard();
            presenter.TapCTA();
        }

        private void TrovaIndirizzo_Click(object sender, EventArgs e)
        {
            presenter.TapNonTrovoIndirizzo();
        }

        public void GoToBack()
        {
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }

        public void SetButton(string title)
        {
            ctaBtn.Text = title;
        }

        public void SetHeader(string title, string subTitle, string desc)
        {
            // The title goes to the toolbar, the subtitle to the page heading and the description
            // to the header text.
            titleTv.Text = title;
            titlePageTv.Text = subTitle;
            headerTv.Text = desc;
        }
        public void SetFooter(string title)
        {
            // The footer text is HTML and acts as the "address not found" link handled by
            // TrovaIndirizzo_Click.
            trovaIndirizzoTv.TextFormatted = Droid.Application.Utility.Tools.GetSpannedFromHtml(title);
        }

        public void EnableButton(bool enable)
        {
            ctaBtn.Enabled = enable;
        }

        public void SetHintLabel(ModelCityAutocompleteBody model)
        {
            // Expects at least three entries in center, in the order municipality, street, house
            // number. With fewer entries the indexing throws.
            comuneTv.Text = model.center[0].label;
            comuneACTV.Hint = model.center[0].hint;
            indirizzoTv.Text = model.center[1].label;
            indirizzoACTV.Hint = model.center[1].hint;
            numeroCivicoTv.Text = model.center[2].label;
            numeroCivicoACTV.Hint = model.center[2].hint;
        }

        public void GoToLeadACaldo(TypeLeadFibra typeLeadFibra)
        {
            Intent intent = new Intent(this, typeof(LeadACaldoFibraActivity));
            // Writes the lead type under the key that LeadACaldoFibraActivity.OnCreate reads back.
            intent.PutExtra<TypeLeadFibra>(LeadACaldoFibraActivity.TypeLeadFibra, typeLeadFibra);
            StartActivity(intent);
            OverridePendingTransitionWithSlide();
        }

        public void ShowConfirmPopup(NewLoyalty.OreFree.MVP.AlertOreFree model)
        {
            ShowConfirmAlert(model);
        }

        /// <summary>
        /// Every callback returns false, and refusing OnCreateActionMode is what stops the copy and
        /// paste mode.
        /// </summary>
        private class CopyPasteDisabler : Java.Lang.Object, ActionMode.ICallback
        {
            public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
            {
                return false;
            }

            public bool OnCreateActionMode(ActionMode mode, IMenu menu)
            {
                return false;
            }

            public void OnDestroyActionMode(ActionMode mode)
            {
            }

            public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
            {
                return false;
            }
        }

        public void PopulateListMunicipality(System.Collections.Generic.List<ComuneFibra> comuni)
        {
            // Clears, adds each converted item, then notifies the widget. A null list leaves the
            // adapter empty; for example, three municipalities from the presenter give three
            // suggestions.
            comuneAdapter.Clear();
            comuni?.ForEach(comuneFibra =>
            {
                comuneAdapter.Add(Utilities.ConverterUtilities.ConvertToComuneFibraAndroid(comuneFibra));
            });
            comuneAdapter.NotifyDataSetChanged();
        }

        public void PopulateListAddress(System.Collections.Generic.List<IndirizzoFibra> indirizzi)
        {
            indirizzoAdapter.Clear();
            indirizzi?.ForEach(indirizzoFibra =>
            {
                indirizzoAdapter.Add(Utilities.ConverterUtilities.ConvertToIndirizzoFibraAndroid(indirizzoFibra));
            });
            indirizzoAdapter.NotifyDataSetChanged();
        }

        public void PopulateListHouseNumber(System.Collections.Generic.List<NumeroCivicoFibra> numeri)
        {
            numeroCivicoAdapter.Clear();
            numeri?.ForEach(numeroCivicoFibra =>
            {
                numeroCivicoAdapter.Add(Utilities.ConverterUtilities.ConvertToNumeroCivicoFibraAndroid(numeroCivicoFibra));
            });
            numeroCivicoAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Alias kept for the presenter's interface; it forwards to EnableAdressEditText.
        /// </summary>
        public void EnableAddressEt(bool isEnable)
        {
            EnableAdressEditText(isEnable);
        }

        public void EnableHouseNumberEt(bool isEnable)
        {
            EnableHouseNumberEditText(isEnable);
        }

        public void SetEmptyAddressEt()
        {
            // Because this is not a completion, clearing the text also sends an empty string for
            // the street to presenter.ShouldChangeCharacters.
            indirizzoACTV.Text = string.Empty;
        }

        public void SetEmptyHouseNumberEt()
        {
            numeroCivicoACTV.Text = string.Empty;
        }

        public void ClearListMunicipality()
        {
            // The null-conditional call skips clearing if the adapter has not been created yet.
            comuneAdapter?.Clear();
        }

        public void ClearListAddress()
        {
            indirizzoAdapter?.Clear();
        }

        public void ClearListHouseNumber()
        {
            numeroCivicoAdapter?.Clear();
        }

        /// <summary>
        /// Takes the same path as a result returned for CONFERMA_REQUEST.
        /// </summary>
        public void BackAndGoToLeadConsensati()
        {
            presenter.GoToRichiestaAggiornamento();
        }
    }
}
