/*
 * Builds the tax-code form from the presenter's texts, then feeds every edit and every choice back
 * into the presenter. The presenter holds the data, checks it and answers through the
 * ICalcolaCFView methods. The sex and born-in-Italy lists are built locally, while province, town
 * and foreign-state lists are requested from the presenter, which calls back ShowListProvincia,
 * ShowListComune or ShowListStati. All lists share the one ShowList dialog. Name and surname start
 * from the registration request held by SessionManager, and on success the screen sets Result.Ok
 * and closes with the back button's slide.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Managers;
using NewLoyalty.Registration;

namespace NewLoyalty.Droid.Application.UID
{
    /// <summary>
    /// Computes the tax code (CalcolaCFPresenter) from name, surname, sex, birth date and birth place:
    /// province and town when born in Italy, else the foreign state, each chosen from a list. The code
    /// goes into the registration request and the screen closes, back to the tax-code step.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class UIDCalcolaCFActivity : BaseActivity, ICalcolaCFView
    {
        private CalcolaCFPresenter presenter;
        private TextView sessoTv, natoTv, provinciaTv, comuneTv;
        private TextInputEditText statoEt;
        private TextInputLayout statoIl;
        private Button ctaBt;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_calcola_cf_uid);
            presenter = new CalcolaCFPresenter(this);

            FindViewById<TextView>(Resource.Id.activity_termini_and_conditions_tv_title).Text = presenter.Title;
            var nomeEt = Field(Resource.Id.activity_calcola_cf_et_nome_il, presenter.HintName);
            var cognomeEt = Field(Resource.Id.activity_calcola_cf_et_cognome_il, presenter.HintSurname);
            var dataEt = Field(Resource.Id.activity_calcola_cf_et_data_il, presenter.HintDate);
            // The state layout is kept besides its edit text because ShowBirthPlace hides or shows
            // the whole layout.
            statoIl = FindViewById<TextInputLayout>(Resource.Id.activity_calcola_cf_et_stato_il);
            statoEt = Field(Resource.Id.activity_calcola_cf_et_stato_il, presenter.HintStato);
            sessoTv = Picker(Resource.Id.activity_calcola_cf_tv_sesso, presenter.HintSex);
            natoTv = Picker(Resource.Id.activity_calcola_cf_tv_nato_italia, presenter.HintNatoItalia);
            provinciaTv = Picker(Resource.Id.activity_calcola_cf_tv_provincia, presenter.HintProv);
            comuneTv = Picker(Resource.Id.activity_calcola_cf_tv_comune, presenter.HintComune);
            ctaBt = FindViewById<Button>(Resource.Id.cta_btn);
            ctaBt.Text = presenter.ButtonName;
            // This runs before any answer exists, so neither province and town nor the state field
            // shows until born-in-Italy is chosen.
            ShowBirthPlace(null);

            // The name typed on the name step is proposed; both go back into the request as edited.
            nomeEt.Text = SessionManager.Instance.RegisterRequest.Content.nome ?? "";
            cognomeEt.Text = SessionManager.Instance.RegisterRequest.Content.cognome ?? "";
            // The prefilled values are pushed explicitly because they are set before the
            // TextChanged handlers are attached, so those handlers never see them.
            presenter.SetNome(nomeEt.Text);
            presenter.SetCognome(cognomeEt.Text);
            nomeEt.TextChanged += (sender, e) => { presenter.SetNome(nomeEt.Text); presenter.Check(); };
            cognomeEt.TextChanged += (sender, e) => { presenter.SetCognome(cognomeEt.Text); presenter.Check(); };
            // SetDataDiNascita does not re-check the button itself.
            dataEt.TextChanged += (sender, e) => { presenter.SetDataDiNascita(dataEt.Text); presenter.Check(); };
            // The state reaches the presenter only through this handler. A state picked from the
            // list also arrives here, because ShowListStati writes it into this field.
            statoEt.TextChanged += (sender, e) => { presenter.SetInizialeStato(statoEt.Text); presenter.SetStato(statoEt.Text); };
            statoEt.Click += (sender, e) => presenter.TapListStati();
            sessoTv.Click += (sender, e) => ShowList(presenter.TitlePopUpSesso, presenter.GetListSesso(), value =>
            {
                sessoTv.Text = value;
                presenter.SetSesso(value);
            });
            natoTv.Click += (sender, e) => ShowList(presenter.TitlePopUpNatoInItalia, presenter.GetListNatoInItalia(), value =>
            {
                natoTv.Text = value;
                // The first entry of the list counts as the Italy answer. Choosing it shows
                // province and town, and any other entry shows the state field. For example, with
                // a two-entry list, the second entry shows the state.
                ShowBirthPlace(value == presenter.GetListNatoInItalia()[0]);
                presenter.SetNatoInItalia(value);
            });
            provinciaTv.Click += (sender, e) => presenter.TapListProvince();
            // The province currently shown is passed along, so the town list follows the chosen
            // province. Before any choice this is the empty text.
            comuneTv.Click += (sender, e) => presenter.TapListComune(provinciaTv.Text);
            ctaBt.Click += (sender, e) =>
            {
                HideKeyboard();
                presenter.CreateCF();
            };
            FindViewById<ImageView>(Resource.Id.back_btn).Click += (sender, e) => OnBackPressed();
            Tools.LayoutIfIsTablet(ctaBt);

            presenter.OnViewReady();
        }

        protected override void OnResume()
        {
            base.OnResume();
            CheckFabPreLogin(GetType().FullName);
        }

        public override void OnBackPressed()
        {
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }

        private TextInputEditText Field(int layoutId, string hint)
        {
            var layout = FindViewById<TextInputLayout>(layoutId);
            layout.Hint = hint;
            return (TextInputEditText)layout.EditText;
        }

        private TextView Picker(int id, string hint)
        {
            var view = FindViewById<TextView>(id);
            view.Hint = hint;
            return view;
        }

        /// <summary>
        /// Province and town for a birth in Italy, the foreign state otherwise; none before the
        /// answer.
        /// </summary>
        private void ShowBirthPlace(bool? italia)
        {
            provinciaTv.Visibility = comuneTv.Visibility = italia == true ? ViewStates.Visible : ViewStates.Gone;
            statoIl.Visibility = italia == false ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// A list to choose one value from, with the presenter's cancel button.
        /// </summary>
        private void ShowList(string title, List<string> items, Action<string> onChoice)
        {
            // The dialog body is a ListView inflated with no parent and filled by ItemAdapter.
            var listView = (ListView)LayoutInflater.Inflate(Resource.Layout.dialog_select_list, null);
            listView.Adapter = new ItemAdapter(this, items);
            // The negative button has no action of its own: pressing it only closes the dialog,
            // and no value is chosen.
            var dialog = new AlertDialog.Builder(this).SetTitle(title).SetView(listView).SetNegativeButton(presenter.ButtonPopUp, (sender, e) => { }).Create();
            listView.ItemClick += (sender, e) =>
            {
                dialog.Dismiss();
                // The dialog is dismissed before the callback runs. The chosen value is taken by
                // row position from the same list the adapter shows.
                onChoice(items[e.Position]);
            };
            dialog.Show();
        }

        #region ICalcolaCFView

        public void OnCalcolaCFOK()
        {
            // Sets the result for a caller that started this screen for one, then closes through
            // OnBackPressed with the closing slide.
            SetResult(Result.Ok);
            OnBackPressed();
        }

        public void ShowListProvincia(List<string> list, string titolo)
        {
            ShowList(titolo, list, value =>
            {
                provinciaTv.Text = value;
                presenter.SetProv(value);
            });
        }

        public void ShowListComune(List<string> list, string titolo)
        {
            ShowList(titolo, list, value =>
            {
                comuneTv.Text = value;
                presenter.SetComune(value);
            });
        }

        public void ShowListStati(List<string> list, string titolo)
        {
            // Only the text is set here; the state field's TextChanged handler then hands it to
            // the presenter.
            ShowList(titolo, list, value => statoEt.Text = value);
        }

        public void ClearCitta()
        {
            // Empties the town view, so its hint shows again.
            comuneTv.Text = "";
        }

        public void EnableButton(bool isEnable)
        {
            ctaBt.Enabled = isEnable;
        }

        #endregion

        internal class ItemAdapter : BaseAdapter<string>
        {
            private readonly Android.App.Activity context;
            private readonly List<string> items;

            public ItemAdapter(Android.App.Activity context, List<string> items)
            {
                this.context = context;
                this.items = items;
            }

            public override string this[int position] => items[position];

            public override int Count => items.Count;

            public override long GetItemId(int position) => position;

            /// <summary>
            /// A recycled convertView is reused instead of inflating a new row, and only its text
            /// is changed.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.dialog_select_item, null);
                view.FindViewById<TextView>(Resource.Id.text_tv).Text = items[position];
                return view;
            }
        }
    }
}
