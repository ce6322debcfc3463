/*
 * Runs the call-back request form: PresenterAssistenza decides its content and validity, and this
 * activity only shows and relays. The presenter fills the header, rows, footer and prefix list
 * through the IAssistenza methods. The nested RowAdapter shows each AssistenzaRow and sends every
 * typed text to CheckAssistenza; the PREFIX row also carries the mobile prefix chosen from the
 * ListView picker. The picker's list and the prefixes field must stay in step, because a tapped
 * position indexes prefixes. The presenter replies through SetEnableButton, ErrorNumber and the
 * navigation methods.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.UID;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Forniture.Assistenza;
using NewLoyalty.Helper;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;
using static NewLoyalty.Forniture.Assistenza.PresenterAssistenza;

namespace NewLoyalty.Droid.Application.Home
{
    /// <summary>
    /// The call-back request for a new supply: name, surname and mobile number with its prefix, the
    /// privacy notice, then the request and its thank-you page.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AssistenzaActivity : BaseActivity, IAssistenza
    {
        protected override bool SecureActivity => false;

        private PresenterAssistenza presenter;
        private TextView titleTv, descriptionTv, infoTv, termsTv, privacyTv;
        private CheckBox accettaCb;
        private Button proseguiBtn;
        private ListView prefixLv;
        /// <summary>
        /// Holds the same prefixes the picker shows, so a picker position maps to an entry here.
        /// SetMobilePrefixList replaces it whole.
        /// </summary>
        private List<string> prefixes = new List<string>();
        private readonly RowAdapter rowAdapter = new RowAdapter();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_assistenza);
            titleTv = FindViewById<TextView>(Resource.Id.assistenza_title_tv);
            descriptionTv = FindViewById<TextView>(Resource.Id.assistenza_description_tv);
            infoTv = FindViewById<TextView>(Resource.Id.assistenza_info_tv);
            termsTv = FindViewById<TextView>(Resource.Id.assistenza_terms_tv);
            privacyTv = FindViewById<TextView>(Resource.Id.assistenza_privacy_tv);
            accettaCb = FindViewById<CheckBox>(Resource.Id.assistenza_accetta_cb);
            proseguiBtn = FindViewById<Button>(Resource.Id.assistenza_prosegui_btn);
            prefixLv = FindViewById<ListView>(Resource.Id.assistenza_prefix_lv);
            var rowsRv = FindViewById<RecyclerView>(Resource.Id.assistenza_rows_rv);
            rowsRv.SetLayoutManager(new LinearLayoutManager(this));
            rowsRv.SetAdapter(rowAdapter);
            FindViewById<ImageView>(Resource.Id.assistenza_back_iv).Click += (sender, e) => OnBackPressed();
            // Each change of the box is passed to the presenter. SetCheck sets the box from the
            // presenter's side, which raises this handler again when the value actually changes.
            accettaCb.CheckedChange += (sender, e) => presenter.SetCheck(e.IsChecked);
            privacyTv.Click += (sender, e) => presenter.TapInformativa();
            proseguiBtn.Click += (sender, e) =>
            {
                // The keyboard is hidden before the request is confirmed.
                HideKeyboard();
                presenter.TapConferma();
            };
            prefixLv.ItemClick += (sender, e) =>
            {
                // The picker hides, and the picked prefix goes to the number row, where it is
                // shown and the number is checked again with it.
                ShowPicker(false);
                rowAdapter.SetPrefix(prefixes[e.Position]);
            };
            presenter = new PresenterAssistenza(this);
            // Set before the profile lookup or OnViewReady can start filling the rows, because the
            // row holders call adapter.Presenter on every text change.
            rowAdapter.Presenter = presenter;
            // A prospect not yet known to the supplier has its name and surname looked up in its profile first.
            (presenter.CheckIfNonCensito() ? presenter.CallProfileAccount() : presenter.OnViewReady()).ContinueWith(arg => { });
        }

        public override void OnBackPressed()
        {
            // Unlike the fibre offer screen, back closes this screen directly without asking the
            // presenter.
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }

        public void SetHeader(string titleSection, string titlePage)
        {
            titleTv.Text = titleSection;
            descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(titlePage);
        }

        public void SetCenter(List<AssistenzaRow> list)
        {
            rowAdapter.Update(list);
        }

        public void SetFooter(string info, string accettaItermini, string accetta, string button)
        {
            infoTv.Text = info;
            termsTv.Text = accettaItermini;
            privacyTv.TextFormatted = Tools.GetSpannedFromHtml(accetta);
            proseguiBtn.Text = button;
        }

        public void SetEnableButton(bool enable)
        {
            proseguiBtn.Enabled = enable;
        }

        public void SetCheck(bool check)
        {
            accettaCb.Checked = check;
        }

        public void GoToInformativa(string titleInformativa, string url)
        {
            // The privacy notice opens in the app's web view with a magenta header.
            OpenWebView(url, titleInformativa, ColorApp.MAGENTA);
        }

        public void GoToThankYouPage(ThankYouModel model)
        {
            ShowThankYouActivity(model);
        }

        public void ShowPicker(bool visible)
        {
            prefixLv.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }

        public void SetMobilePrefixList(List<string> list)
        {
            prefixes = list;
            // Reuses the item adapter of UIDCalcolaCFActivity to draw the prefixes.
            prefixLv.Adapter = new UIDCalcolaCFActivity.ItemAdapter(this, list);
        }

        /// <summary>
        /// The number row shows the prefix found at that position; a position outside the list leaves it.
        /// </summary>
        public void SetPrefixDefultInList(int position)
        {
            // For example, with three prefixes, a position of 3 or -1 changes nothing.
            if (position >= 0 && position < prefixes.Count)
            {
                rowAdapter.ShowPrefix(prefixes[position]);
            }
        }

        public void ErrorNumber(ValidationField validationField)
        {
            // Only the error value shows the mark; every other value clears it.
            rowAdapter.NumberError = validationField == ValidationField.error;
        }

        /// <summary>
        /// The rows of the form; a text typed goes to the presenter with the row (and the prefix of the number row).
        /// </summary>
        private class RowAdapter : RecyclerView.Adapter
        {
            private List<AssistenzaRow> rows = new List<AssistenzaRow>();
            /// <summary>
            /// The holder last bound to the PREFIX row, so error marks and prefixes can reach that
            /// row without a rebind. It is null until that row is first bound.
            /// </summary>
            private RowHolder numberHolder;
            /// <summary>
            /// Kept so that a holder bound later shows the current error state.
            /// </summary>
            private bool numberError;

            public PresenterAssistenza Presenter { get; set; }

            public bool NumberError
            {
                set
                {
                    numberError = value;
                    // Reaches the number row at once when one is bound; if none is bound yet,
                    // OnBindViewHolder applies numberError when it binds.
                    numberHolder?.ShowError(value);
                }
            }

            public void Update(List<AssistenzaRow> list)
            {
                rows = list;
                NotifyDataSetChanged();
            }

            public void ShowPrefix(string prefix) => numberHolder?.SetPrefix(prefix);

            /// <summary>
            /// A prefix picked in the list: the number is checked again with it.
            /// </summary>
            public void SetPrefix(string prefix)
            {
                // Only the first PREFIX row is used; without one, the picked prefix is dropped.
                var row = rows.Find(r => r.TypeRow == RowType.PREFIX);
                if (row == null)
                    return;
                ShowPrefix(prefix);
                // The check uses the row's stored value with the new prefix, since the typed text
                // did not change.
                Presenter.CheckAssistenza(row, row.value, prefix);
            }

            public override int ItemCount => rows.Count;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                return new RowHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_assistenza_row, parent, false), this);
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var rowHolder = (RowHolder)holder;
                rowHolder.Bind(rows[position]);
                // The reference is recorded at each bind, so it follows whichever holder last
                // showed the PREFIX row.
                if (rows[position].TypeRow == RowType.PREFIX)
                {
                    numberHolder = rowHolder;
                    rowHolder.ShowError(numberError);
                }
            }

            private class RowHolder : RecyclerView.ViewHolder
            {
                private readonly TextView titleTv, prefixTv;
                private readonly EditText valueEt;
                private readonly RowAdapter adapter;
                private AssistenzaRow row;

                public RowHolder(View itemView, RowAdapter adapter) : base(itemView)
                {
                    this.adapter = adapter;
                    titleTv = itemView.FindViewById<TextView>(Resource.Id.assistenza_row_title_tv);
                    prefixTv = itemView.FindViewById<TextView>(Resource.Id.assistenza_row_prefix_tv);
                    valueEt = itemView.FindViewById<EditText>(Resource.Id.assistenza_row_value_et);
                    // The prefix is not typed: a tap on it goes to the presenter, which can show
                    // the picker through ShowPicker.
                    prefixTv.Click += (sender, e) => adapter.Presenter.OnPrefixTouched();
                    valueEt.TextChanged += (sender, e) =>
                    {
                        // row is null while Bind fills the fields, so text set there does not
                        // reach the presenter. The comparison with row.value also skips text equal
                        // to what the row already holds.
                        if (row != null && valueEt.Text != row.value)
                            adapter.Presenter.CheckAssistenza(row, valueEt.Text, row.valuePrefix);
                    };
                }

                public void Bind(AssistenzaRow row)
                {
                    // Cleared first so that setting the text below fires no check, neither for the
                    // previous row nor for this one.
                    this.row = null;
                    titleTv.Text = row.title;
                    valueEt.Hint = row.placeholder;
                    valueEt.Text = row.value;
                    // The number row gets the phone keyboard; every other row gets plain text.
                    valueEt.InputType = row.TypeRow == RowType.PREFIX ? Android.Text.InputTypes.ClassPhone : Android.Text.InputTypes.ClassText;
                    prefixTv.Visibility = row.TypeRow == RowType.PREFIX ? ViewStates.Visible : ViewStates.Gone;
                    prefixTv.Hint = row.titlePrefix;
                    prefixTv.Text = row.valuePrefix;
                    // Attached last, once the fields hold this row's values.
                    this.row = row;
                }

                public void SetPrefix(string prefix) => prefixTv.Text = prefix;

                public void ShowError(bool error)
                {
                    // A zero resource removes the end drawable, so the mark shows only while error
                    // is true.
                    valueEt.SetCompoundDrawablesWithIntrinsicBounds(0, 0, error ? Resource.Drawable.icon_error_check_registrazione_account : 0, 0);
                }
            }
        }
    }
}
