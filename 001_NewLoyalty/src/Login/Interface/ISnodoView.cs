/*
 * Entry view contract: create account, login, support, version label and badge reset.
 */
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Login.Interface
{
	public interface ISnodoView : IBaseView
	{
		void GoToCreaAccount();

		void GoToLogin();

		void SetVersione(string versionString);

        void ResetIconBadge();

        void GoToSupport();
    }
}
