using Android.Content.PM;
using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.Commons.Activity.Conferma
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ConfermaActivity : BaseActivity
    {
        protected override bool SecureActivity => false;

        public const string KEY_CONFERMA_MODEL = "KEY_CONFERMA_MODEL";
    }
}
