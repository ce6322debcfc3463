using System;
using NewLoyalty.Helper.Boot;

namespace NewLoyalty.Fab
{
    /// <summary>
    /// Lazy singleton holding the post-login voice/chat button. A voice call in progress is also
    /// kept in the "fabVoip" setting, which FabPreLoginManager reads after a logout.
    /// </summary>
    public class FabManager
    {
        public const string KEY_FAB_VOIP = "fabVoip";

        static readonly object locker = new object();
        static FabManager instance;

        IFabPresenter iFabPresenter;
        IFabView iFabView;
        FabContext context;
        Action<string> console;
        FabState state = FabState.FabNone;

        public static FabManager Shared
        {
            get
            {
                lock (locker)
                {
                    if (instance == null)
                    {
                        instance = new FabManager();
                    }
                    return instance;
                }
            }
        }

        FabManager()
        {
        }

        public void Start(IFabPresenter fabPresenter, IFabView fabView, FabContext fabContext, Action<string> log)
        {
            iFabPresenter = fabPresenter;
            iFabView = fabView;
            context = fabContext;
            console = log;
            console?.Invoke("FAB start " + context);
        }

        public FabState LastStatus()
        {
            if (state == FabState.FabNone && !string.IsNullOrEmpty(ServiceBoot.Instance.GetShareSettings.GetString(KEY_FAB_VOIP, true)))
            {
                return FabState.FabVoip;
            }
            return state;
        }

        /// <summary>
        /// Shows the button for the state; FabNone removes it.
        /// </summary>
        public void Create(FabState fabState)
        {
            state = fabState;
            if (fabState == FabState.FabNone)
            {
                iFabView?.RemoveFab();
                return;
            }
            if (fabState == FabState.FabVoip)
            {
                ServiceBoot.Instance.GetShareSettings.Set(KEY_FAB_VOIP, fabState.ToString(), true);
            }
            iFabView?.DragFab(fabState);
            iFabView?.SetHandlerFab(() => iFabPresenter?.FabTap(fabState));
            console?.Invoke("FAB create " + fabState);
        }

        /// <summary>
        /// Ends the chat or call: the state is cleared and the button removed.
        /// </summary>
        public void Destroy()
        {
            state = FabState.FabNone;
            ServiceBoot.Instance.GetShareSettings.Set(KEY_FAB_VOIP, string.Empty, true);
            iFabView?.RemoveFab();
            iFabPresenter?.FabDispose();
        }

        /// <summary>
        /// Removes the button but keeps the state, e.g. while the service is closed.
        /// </summary>
        public void Hidden()
        {
            iFabView?.RemoveFab();
        }

        /// <summary>
        /// After a logout the home is gone: the button is removed and the view released.
        /// </summary>
        public void FabLogout()
        {
            iFabView?.RemoveFab();
            iFabView = null;
            iFabPresenter = null;
            console?.Invoke("FAB logout");
        }
    }
}
