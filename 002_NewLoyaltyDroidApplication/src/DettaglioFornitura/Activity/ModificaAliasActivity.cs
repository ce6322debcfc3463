using Android.Content.PM;
using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Activity
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ModificaAliasActivity : BaseActivity
    {
        protected override bool SecureActivity => false;

        public const string KEY_ALIAS = "KEY_ALIAS";
        public const string KEY_INDIRIZZO = "KEY_INDIRIZZO";
        public const string KEY_CODICE_FORNITURA = "KEY_CODICE_FORNITURA";
        public const string KEY_COMMODITY = "KEY_COMMODITY";
    }
}
