using NewLoyalty.Supporto.Model;
using NewLoyalty.Droid.Application.Core.Ui;

namespace NewLoyalty.Droid.Application.Supporto.Fragments
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    public class SnodoChatFragment : BaseFragment
    {
        public static SnodoChatFragment CreateInstance(string title, string subTitle, ChatOperationType chatOperationType)
        {
            return new SnodoChatFragment();
        }
    }
}
