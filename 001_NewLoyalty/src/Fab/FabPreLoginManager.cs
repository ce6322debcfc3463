/*
 * Keeps one pre-login FAB state per device in shared settings and tells an attached view to
 * configure, show or remove the FAB. The state is stored as an enum name under a device-specific
 * key: Create writes it only when none is stored, LastStatus reads it back, and Destroy clears it.
 * CheckFabPreLogin or CheckConflictFab attach the view, which ActiveFab and Destroy then use.
 * CheckConflictFab also turns a pending "fabVoip" setting into a stored Voip state.
 */
using System;
using NewLoyalty.Interface;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Helper;
// ReSharper disable All

namespace NewLoyalty.Fab
{
    public class FabPreLoginManager
    {
        #region Proprieta

        static FabPreLoginManager Instance { set; get; }
        string keyFab { set; get; }
        IFabPreLoginView iFabView { set; get; }

        public static FabPreLoginManager Shared
        {
            get
            {
                lock (lockerSFInterface)
                {
                    if (Instance == null)
                    {
                        Instance = new FabPreLoginManager();
                    }
                    return Instance;
                }
            }
        }

        string className = "";

        #endregion

        #region Intereface
        public interface IFabPreLoginView
        {
            void DeleteFab();
            void AddFab();
            void ConfigurateFab();

        }

        #endregion

        #region Gestione Enum

        public enum FabPreLoginState
        {
            FabNone,
            FabVoip,
            FabChat
        }

        #endregion

        #region Construttori
        static Object lockerSFInterface = new Object();

        FabPreLoginManager()
        {
            // The key is the device name plus a fixed suffix, so a device named "D" uses
            // "D-KeyFabPreLogin".
            keyFab = ServiceBoot.Instance.GetDevice.GetDeviceName() + "-KeyFabPreLogin";
        }

        #endregion

        #region Gestioni FAB - metodi
        public bool Create(FabPreLoginState state)
        {
            // Create never overwrites a stored Voip or Chat state and never saves FabNone. For
            // example, with nothing stored, FabChat requested and Save succeeding, the result is
            // true.
            if (LastStatus() == FabPreLoginState.FabNone)
            {
                if (state == FabPreLoginState.FabVoip || state == FabPreLoginState.FabChat)
                {
                    if (Save(state))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void ActiveFab()
        {
            iFabView.ConfigurateFab();
            iFabView.AddFab();
        }

        public bool Save(FabPreLoginState fabState)
        {
            return ServiceBoot.Instance.GetShareSettings.Set(keyFab,fabState.ToString(), true);
        }

        public FabPreLoginState LastStatus()
        {

            // A missing value becomes empty. Any string other than an exact enum name, including
            // the empty string Destroy writes, reads as FabNone.
            string kFab = ServiceBoot.Instance.GetShareSettings.GetString(keyFab, true) ?? "";

            if (FabPreLoginState.FabVoip.ToString() == kFab)
            {
                return FabPreLoginState.FabVoip;
            }

            if (FabPreLoginState.FabChat.ToString() == kFab)
            {
                return FabPreLoginState.FabChat;
            }

            return FabPreLoginState.FabNone;

        }

        public void Destroy()
        {
            SessionManager.Instance.ChatSession = null;

            if (ServiceBoot.Instance.GetShareSettings.Set(keyFab, string.Empty, true))
            {
                iFabView.DeleteFab();
            }
        }

        public void DeactivateFab()
        {
            if (iFabView != null)
            {
                iFabView.DeleteFab();
            }
        }

        public void CheckFabPreLogin(IFabPreLoginView fabPreLoginView, string className)
        {
            iFabView = fabPreLoginView;
            SetClassName(className);

            // Voip alone shows the FAB, while Chat also needs a live chat session; in every other
            // case the FAB is removed.
            if (LastStatus() == FabPreLoginState.FabVoip ||
                (LastStatus() == FabPreLoginState.FabChat && SessionManager.Instance.ChatSession != null))
            {
                ActiveFab();
            }
            else
            {
                DeactivateFab();
            }
        }

        public void CheckConflictFab(IFabPreLoginView fabPreLoginView)
        {
            iFabView = fabPreLoginView;

            if (LastStatus() == FabPreLoginState.FabVoip ||
               LastStatus() == FabPreLoginState.FabChat)
            {
                // The view is configured before Destroy removes the FAB. Destroy leaves FabNone
                // stored, so the Create below can store Voip.
                iFabView.ConfigurateFab();
                Destroy();
            }

            // A pending "fabVoip" value is consumed: it is cleared and then recreated as the
            // pre-login Voip state.
            if (!string.IsNullOrEmpty(ServiceBoot.Instance.GetShareSettings.GetString("fabVoip", true)))
            {
                ServiceBoot.Instance.GetShareSettings.Set("fabVoip", string.Empty, true);
                Create(FabPreLoginState.FabVoip);
            }

        }

        public bool ExistFabPostLogin()
        {

            return !string.IsNullOrEmpty(ServiceBoot.Instance.GetShareSettings.GetString("fabVoip", true));
        }

        public void SetClassName(string name)
        {
            className = name;
        }

        public string GetClassName()
        {
            return className;
        }
        #endregion

    }
}
