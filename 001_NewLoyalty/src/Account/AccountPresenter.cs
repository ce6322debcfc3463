/*
 * Drives the account menu screen: it builds the list of header, row, space and logout items shown
 * by the IAccount view, and turns a tapped item into navigation or a logout. Items are identified
 * by their tipo together with their title, so the display strings in the ITEM_ constants double as
 * keys in both GetListAccount and OnItemClick. Logout goes through AccountInteractor, but first
 * checks whether a support chat or a VoIP call is active. If one is, it asks for confirmation
 * using texts from the app configuration. The view's loader is shown and hidden around the logout
 * call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NewLoyalty.Account.Model;
using NewLoyalty.Fab;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Home.Presenter;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Chat;
using NewLoyalty.Presenter;
using NewLoyalty.Utils;

namespace NewLoyalty.Account
{
    public class AccountPresenter:BaseNavigatorPresenter
    {
        /// <summary>
        /// Menu labels; OnItemClick compares titles against these, so changing one changes both the
        /// visible text and the match.
        /// </summary>
        public const string ITEM_ANAGRAFICA ="Gestisci";
        public const string ITEM_ACCOUNT ="Account";
        public const string ITEM_CONTATTI_CONSENSI = "Dati di contatto e consensi";
        public const string ITEM_PROFILO_UNICO = "Profilo Unico";
        public const string ITEM_RICONOSCIMENTO_BIOMETRICO = "Riconoscimento biometrico";
        public const string ITEM_NOTE= "Note legali";
        public const string ITEM_TERMINI = "Termini e condizioni";
        public const string ITEM_INFORMATIVA = "Informativa sulla privacy";
        public const string ITEM_LOGOUT = "Logout";
        public const string ITEM_SPACE = "";
        public const string ITEM_LOCAL_NOTIFICATION = "Local Notification";

        private readonly IAccount iview;
        private readonly AccountInteractor interactor;
     
        List<ItemAccount> list = new List<ItemAccount>();
        /// <summary>
        /// Captured once, when the presenter is created, so it still holds the logged-in username
        /// when the chat keys are cleared after logout.
        /// </summary>
        private string keyUsername = SessionManager.Instance.Username;

        public AccountPresenter(IAccount iview)
        {
            this.iview = iview;
            this.interactor = new AccountInteractor();
        }

        /// <summary>
        /// A fixed value; it is not computed from the list built by GetListAccount.
        /// </summary>
        public int PositionContattiEConsensi()
        {
            return 2;
        }

        /// <summary>
        /// Hides the loader, then handles any pending navigation coming from a push notification
        /// through the base presenter.
        /// </summary>
        public void OnViewReady()
        {
            this.iview.Loader(false);
        
            this.CheckNextNavigationFromPush();
        }

        public void OnResume()
        {
            // Re-enables taps on the home screen when this screen comes back to the foreground.
            HomePresenter.Instance.SetBlockTapHome(false);
        }

        public string GetTitleSection()
        {
            return AccountPresenter.ITEM_ACCOUNT;
        }

        public void OnItemClick(ItemAccount item)
        {
            // Returns at once when ClickManager refuses the click for this presenter's key.
            if (!Utils.ClickManager.CanClick(this.ToString())) return;
            if (item != null)
            {
                // Header and space items match no branch, so tapping them does nothing.
                if (item.tipo == TipoRiga.ROW && item.title == AccountPresenter.ITEM_CONTATTI_CONSENSI)
                {
                    // The disservice check runs for the "moge" key. When it returns true, the
                    // contacts screen is not opened, and the supplied callback can send the user
                    // to support instead.
                    var canShow = Models.AppConfig.Functionality.DisserviceControlAndWarning("MOGE".ToLower(), true, (sender, e) => {
                        this.iview.GoToSupport();
                    });
                    
                    if (!canShow)
                    {
                        this.iview.GoToContattiEConsensi();
                    }
                }
                else if (item.tipo == TipoRiga.ROW && item.title == AccountPresenter.ITEM_PROFILO_UNICO)
                {
                    this.iview.GoToProfiloUnico();
                }
                else if (item.tipo == TipoRiga.ROW && item.title == AccountPresenter.ITEM_TERMINI)
                {
                    // The two flags are swapped between the terms branch here and the privacy
                    // branch below, so analytics can tell which document was opened.
                    ConstantAnalytics.TerminiECondizioni(true, false);
                    // The URL comes from the app configuration links under this key. It is shown
                    // in the legal-notes view with the item's title and the magenta color.
                    var texv = Models.AppConfig.Link.GetUrl("terminiEcondizioniAccount",true);
                    this.iview.GoToNoteLegali(texv, AccountPresenter.ITEM_TERMINI, ColorApp.MAGENTA);

                }
                else if (item.tipo == TipoRiga.ROW && item.title == AccountPresenter.ITEM_INFORMATIVA)
                {
                    ConstantAnalytics.TerminiECondizioni(false, true);
                    var texv = Models.AppConfig.Link.GetUrl("infoPrivacyAccount",true);
                    this.iview.GoToNoteLegali(texv, AccountPresenter.ITEM_INFORMATIVA, ColorApp.MAGENTA);
                }
                else if (item.tipo == TipoRiga.LOGOUT)
                {
                    // Logout has three paths: chat active, VoIP active, or plain logout. The first
                    // two return after showing a confirmation.
                    var utility = new UtilityChat();
                    if (utility.TheChatIsActive())
                    {
                        ConfermaModel model = new ConfermaModel();
                        model.UniqueId = false;
                        model.Title = SessionManager.Instance.AppConfig.app.supporto.logoutAlertTitleChatActive;
                        model.SubTitle = SessionManager.Instance.AppConfig.app.supporto.logoutAlertDescriptionChatActive;
                        model.FirstButton = SessionManager.Instance.AppConfig.app.supporto.logoutAlertFirstButtonChatActive;
                        model.SecondButton = SessionManager.Instance.AppConfig.app.supporto.logoutAlertSecondButtonChatActive;
                        model.HiddenCloseButton = false;
                        model.HiddenFirstButton = false;
                        model.ShowCancelButton = true;
                        model.CloseOnResult = false;
                        // First callback: log out, then destroy the FAB and blank the per-user
                        // chat keys (userId, alias, secureKey, idGenesys, chatId, each prefixed
                        // with keyUsername) before calling FabLogout. Second callback: reopen the
                        // chat using the chat presenter's configuration.
                        iview.ShowAlert(model, () => {
                            // ContinueWith runs the cleanup once the logout task has finished,
                            // however it ended; LogoutStatic catches its own exceptions.
                            this.Logout().ContinueWith(arg => 
                            {
                                FabManager.Shared.Destroy();
                            
                                ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "userId", string.Empty);
                                ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "alias", string.Empty);
                                ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "secureKey", string.Empty);
                                ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "idGenesys", string.Empty);
                                ServiceBoot.Instance.GetShareSettings.Set(keyUsername + "chatId", string.Empty);
                                FabManager.Shared.FabLogout();
                            });
                        }, () => {
                            if (this.iview != null)
                            {
                                var presenter = new Chat.Presenter.SnodoChatPresenter();              
                                var config = presenter.ChatConfig();
                                this.iview.OpenUrlInterno(config.url, "Chat", ColorApp.MAGENTA, config);
                            }
                        });
    
                        return;
                    }
                    // Checked only when no chat is active.
                    if (FabManager.Shared.LastStatus() == FabState.FabVoip)
                    {
                        ConfermaModel model = new ConfermaModel();
                        model.UniqueId = false;
                        model.Title = SessionManager.Instance.AppConfig.app.supporto.logoutAlertTitleVoipActive;
                        model.SubTitle = SessionManager.Instance.AppConfig.app.supporto.logoutAlertDescriptionVoipActive;
                        model.FirstButton = SessionManager.Instance.AppConfig.app.supporto.logoutAlertFirstButtonVoipActive;
                        model.SecondButton = SessionManager.Instance.AppConfig.app.supporto.logoutAlertSecondButtonVoipActive;
                        model.HiddenCloseButton = false;
                        model.HiddenFirstButton = false;
                        model.ShowCancelButton = true;
                        model.CloseOnResult = false;
                        // The first callback records the VoIP state in shared settings before
                        // logging out; the second callback reopens the call screen.
                        iview.ShowAlert(model, () => {
                            ServiceBoot.Instance.GetShareSettings.Set("fabVoip", FabState.FabVoip.ToString());
                        
                            this.Logout().ContinueWith(arg => {});
                        }, () => {
                            
                            if (this.iview != null)
                            {
                                this.iview.OpenChiamataVoip();
                            }
                        });
                        return;
                    }

                    // With no chat or call in progress, logout happens immediately without
                    // confirmation, and the continuation is empty.
                    this.Logout().ContinueWith(arg => {});

                }
                else if (item.tipo == TipoRiga.ROW && item.title == AccountPresenter.ITEM_LOCAL_NOTIFICATION)
                {
                    this.iview.GoToLocalNotification();
                }
                else if (item.tipo == TipoRiga.ROW && item.title == AccountPresenter.ITEM_RICONOSCIMENTO_BIOMETRICO)
                {                    
                    this.iview.GoToBiometricsSettings();
                }
            }
        }

        /// <summary>
        /// Refills the same list instance on each call, so a caller holding an earlier reference
        /// sees the new contents. Order: account header, contacts row (only when CheckIfNonCensito
        /// is false), unique-profile row, biometrics row (only when CheckBiometrics is true), legal
        /// header, terms, privacy, space, logout, space.
        /// </summary>
        public List<ItemAccount> GetListAccount()
        {
            this.list?.Clear();
            if (this.list == null) this.list = new List<ItemAccount>();
            this.list.Add(new ItemAccount(AccountPresenter.ITEM_ANAGRAFICA, TipoRiga.HEADER));
            

            if (!this.iview.CheckIfNonCensito())
            {
                this.list.Add(new ItemAccount(AccountPresenter.ITEM_CONTATTI_CONSENSI, TipoRiga.ROW));
            }

            this.list.Add(new ItemAccount(AccountPresenter.ITEM_PROFILO_UNICO, TipoRiga.ROW));
            
            if (this.iview.CheckBiometrics())
                this.list.Add(new ItemAccount(AccountPresenter.ITEM_RICONOSCIMENTO_BIOMETRICO, TipoRiga.ROW));
            this.list.Add(new ItemAccount(AccountPresenter.ITEM_NOTE, TipoRiga.HEADER));
            this.list.Add(new ItemAccount(AccountPresenter.ITEM_TERMINI, TipoRiga.ROW));
            this.list.Add(new ItemAccount(AccountPresenter.ITEM_INFORMATIVA, TipoRiga.ROW));
            this.list.Add(new ItemAccount(AccountPresenter.ITEM_SPACE, TipoRiga.SPACE));
            this.list.Add(new ItemAccount(AccountPresenter.ITEM_LOGOUT, TipoRiga.LOGOUT));
            this.list.Add(new ItemAccount(AccountPresenter.ITEM_SPACE, TipoRiga.SPACE));
            return this.list;
        }

        /// <summary>
        /// The loader is shown for the duration of the call. AccountInteractor.Logout catches its
        /// own exceptions, so the loader is always hidden afterwards.
        /// </summary>
        public async Task Logout()
        {
            this.iview.Loader(true);
            await this.interactor.Logout();
            this.iview.Loader(false);
        }
    }
}
