using Android.App;
using Android.Content.PM;
using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.Supporto
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class VoipCallActivity : BaseActivity
    {
        protected override bool SecureActivity => false;
    }
}
