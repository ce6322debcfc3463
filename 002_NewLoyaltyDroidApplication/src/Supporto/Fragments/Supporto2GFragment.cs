using Android.OS;
using NewLoyalty.Supporto;

namespace NewLoyalty.Droid.Application.Supporto.Fragments
{
    /// <summary>
    /// The support page opened from the 2G consumption page: the same page in the 2G support context
    /// (its own title, the 2G list of channels).
    /// </summary>
    public class Supporto2GFragment : SupportoFragment
    {
        public static Supporto2GFragment CreateInstance()
        {
            var bundle = new Bundle();
            bundle.PutString("deep_link", string.Empty);
            bundle.PutInt(KEY_CONTEXT, (int)ContextSupport.SUPPORTO_CONSUMI_2G);
            return new Supporto2GFragment { Arguments = bundle };
        }
    }
}
