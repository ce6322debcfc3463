/*
 * Edits the alias of one supply. OnCreate fills the title, the address, the current alias, the
 * character hint, the save button and the underlined cancel label. Labels come from
 * SetAliasPresenter and values come from Intent extras. Save hides the keyboard and sends the
 * supply code, the typed text and the commodity to the presenter. Cancel goes to ActionAnnulla,
 * while the close icon and the back key go to ActionExit. CloseView is how the presenter ends the
 * screen.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Alias;
using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Activity
{
    /// <summary>
    /// Renames a supply: the field starts with the current alias (KEY_ALIAS); saving sends the new
    /// one with the supply's code and commodity and closes on success, so the detail and the home
    /// card show it (the presenter leaves it under REFRESH_ALIAS).
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class ModificaAliasActivity : BaseActivity, ISetAlias, View.IOnClickListener
    {
        protected override bool SecureActivity => false;

        /// <summary>
        /// Intent extras, all strings. The alias prefills the field and the address is shown above
        /// it. The code and the commodity are read only when saving.
        /// </summary>
        public const string KEY_ALIAS = "KEY_ALIAS";
        public const string KEY_INDIRIZZO = "KEY_INDIRIZZO";
        public const string KEY_CODICE_FORNITURA = "KEY_CODICE_FORNITURA";
        public const string KEY_COMMODITY = "KEY_COMMODITY";

        private SetAliasPresenter presenter;
        private ImageView closeIv;
        private TextView titleTv, indirizzoTv, maxTv, annullaTv;
        private EditText aliasEt;
        private Button salvaBt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_modifica_alias);
            presenter = new SetAliasPresenter(this);

            closeIv = FindViewById<ImageView>(Resource.Id.activity_modifica_alias_close_iv);
            titleTv = FindViewById<TextView>(Resource.Id.activity_modifica_alias_title_tv);
            indirizzoTv = FindViewById<TextView>(Resource.Id.activity_modifica_alias_indirizzo_tv);
            aliasEt = FindViewById<EditText>(Resource.Id.activity_modifica_alias_et);
            maxTv = FindViewById<TextView>(Resource.Id.activity_modifica_alias_max_tv);
            salvaBt = FindViewById<Button>(Resource.Id.activity_modifica_alias_salva_btn);
            annullaTv = FindViewById<TextView>(Resource.Id.activity_modifica_alias_annulla_tv);

            titleTv.Text = presenter.GetTitle();
            indirizzoTv.Text = Intent.GetStringExtra(KEY_INDIRIZZO);
            // A missing extra sets null, which leaves the field empty.
            aliasEt.Text = Intent.GetStringExtra(KEY_ALIAS);
            maxTv.Text = presenter.GetMaxCaratteri();
            salvaBt.Text = presenter.GetTitleButton();
            annullaTv.Text = presenter.GetTitleLabelFooter();
            // Sets the paint flags to UnderlineText alone, so the cancel label is drawn
            // underlined.
            annullaTv.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;

            closeIv.SetOnClickListener(this);
            salvaBt.SetOnClickListener(this);
            annullaTv.SetOnClickListener(this);
            presenter.OnViewReady();
        }

        public void OnClick(View v)
        {
            // Only the three views wired above reach this method; any other id is ignored.
            switch (v.Id)
            {
                case Resource.Id.activity_modifica_alias_salva_btn:
                    HideKeyboard();
                    // The alias is sent exactly as typed, with no trimming or length check in this
                    // class. The code and the commodity are read from the extras at this moment
                    // and are null if absent.
                    presenter.SalvaAlias(Intent.GetStringExtra(KEY_CODICE_FORNITURA), aliasEt.Text, Intent.GetStringExtra(KEY_COMMODITY));
                    break;
                case Resource.Id.activity_modifica_alias_annulla_tv:
                    presenter.ActionAnnulla();
                    break;
                case Resource.Id.activity_modifica_alias_close_iv:
                    presenter.ActionExit();
                    break;
            }
        }

        public void CloseView()
        {
            // RunOnUiThread lets CloseView be called from any thread. Finish and the closing slide
            // then run on the UI thread, in that order.
            RunOnUiThread(() =>
            {
                Finish();
                OverridePendingTransitionWithSlideOnClosing();
            });
        }

        public override void OnBackPressed()
        {
            // Back behaves like the close icon instead of finishing directly.
            presenter.ActionExit();
        }
    }
}
