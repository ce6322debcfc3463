using Android.Content.PM;
using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Activity
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LandingRettifica : BaseActivity
    {
        protected override bool SecureActivity => false;
    }
}
