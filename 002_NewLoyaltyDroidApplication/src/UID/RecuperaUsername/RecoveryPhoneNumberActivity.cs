/*
 * Builds the shared screen for typing a new mobile number: a prefix spinner fed by SetListPrefix
 * and a number field. Each prefix choice and each edit sends the combined Number to OnNumber, and
 * the continue tap sends it to OnContinue. Subclasses create their presenter in Bind, which runs
 * after every view is found, so the presenter's setter calls land on real views.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Login;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// Base of the pages that ask for a new mobile number: the prefix chosen from the configured
    /// list and the number, handed to the presenter together ("+39" + "3331234567").
    /// </summary>
    public abstract class RecoveryPhoneNumberActivity : RecoveryFlowActivity
    {
        private TextView titleTv, descriptionTv, prefixTv, errorTv;
        private Spinner prefixSp;
        private TextInputLayout numberIl;
        private TextInputEditText numberEt;
        private Button continueBt;
        /// <summary>
        /// Starts empty so Number works before the presenter supplies the list.
        /// </summary>
        private List<string> prefixes = new List<string>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_phone_recovery);
            titleTv = FindViewById<TextView>(Resource.Id.phone_recovery_title_tv);
            descriptionTv = FindViewById<TextView>(Resource.Id.phone_recovery_description_tv);
            prefixTv = FindViewById<TextView>(Resource.Id.phone_recovery_prefix_tv);
            prefixSp = FindViewById<Spinner>(Resource.Id.phone_recovery_prefix_sp);
            numberIl = FindViewById<TextInputLayout>(Resource.Id.phone_recovery_il);
            numberEt = FindViewById<TextInputEditText>(Resource.Id.phone_recovery_et);
            errorTv = FindViewById<TextView>(Resource.Id.phone_recovery_error_tv);
            continueBt = FindViewById<Button>(Resource.Id.phone_recovery_continue_btn);
            FindViewById<ImageView>(Resource.Id.phone_recovery_back_iv).Click += (sender, e) => OnBackPressed();
            // Both the prefix and the typed part feed the same value, so changing either one
            // re-reports the whole number.
            prefixSp.ItemSelected += (sender, e) => OnNumber(Number);
            // With prefixes "+39" and "+41", the second one chosen and "3331234567" typed, Number
            // is "+413331234567". With no valid selection the typed part is sent alone, and with
            // nothing typed the result is empty whatever the prefix.
            numberEt.TextChanged += (sender, e) => OnNumber(Number);
            continueBt.Click += (sender, e) =>
            {
                HideKeyboard();
                OnContinue(Number);
            };
            Tools.LayoutIfIsTablet(continueBt);
            Bind();
        }

        /// <summary>
        /// The number with its prefix, without spaces inside the typed part; empty when none is typed.
        /// </summary>
        private string Number => string.IsNullOrEmpty(numberEt.Text) ? string.Empty
            : (prefixSp.SelectedItemPosition >= 0 && prefixSp.SelectedItemPosition < prefixes.Count ? prefixes[prefixSp.SelectedItemPosition] : string.Empty) + numberEt.Text;

        protected abstract void Bind();

        protected abstract void OnNumber(string telephoneNumber);

        protected abstract void OnContinue(string telephoneNumber);

        public void EnableButton(bool enabled) => continueBt.Enabled = enabled;

        public void SetTitle(string title) => titleTv.TextFormatted = Tools.GetSpannedFromHtml(title);

        public void SetDescription(string description) => descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(description);

        public void SetPrefixTitle(string title) => prefixTv.Text = title;

        public void SetTelephoneTitle(string title) => numberIl.Hint = title;

        public void SetButtonTitle(string title) => continueBt.Text = title;

        /// <summary>
        /// Only ValidationField.error shows the message; any other value hides it.
        /// </summary>
        public void ErrorNumber(ValidationField validationField) => errorTv.Visibility = validationField == ValidationField.error ? ViewStates.Visible : ViewStates.Gone;

        /// <summary>
        /// The configured prefixes; the first is chosen.
        /// </summary>
        public void SetListPrefix(List<string> listPefix)
        {
            // A null list is treated as empty, and the field is replaced before the adapter so
            // that Number indexes the same list the spinner shows.
            prefixes = listPefix ?? new List<string>();
            prefixSp.Adapter = new PrefixAdapter(prefixes);
            // Skipped for an empty list, where position 0 does not exist.
            if (prefixes.Count > 0)
                prefixSp.SetSelection(0);
        }

        /// <summary>
        /// One row per prefix.
        /// </summary>
        private class PrefixAdapter : BaseAdapter<string>
        {
            /// <summary>
            /// Holds the list by reference, the same instance as the prefixes field.
            /// </summary>
            private readonly List<string> items;

            public PrefixAdapter(List<string> items)
            {
                this.items = items;
            }

            public override string this[int position] => items[position];

            public override int Count => items.Count;

            /// <summary>
            /// The position doubles as the id, since rows have no other key.
            /// </summary>
            public override long GetItemId(int position) => position;

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // A recycled row is reused; row_prefix must have a TextView as its root, as the
                // cast below requires.
                var view = convertView ?? LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_prefix, parent, false);
                ((TextView)view).Text = items[position];
                return view;
            }
        }
    }
}
