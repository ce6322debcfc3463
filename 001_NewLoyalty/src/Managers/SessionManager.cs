/*
 * Keeps the app's per-process session state in one singleton that is created on first use: login
 * and migration tokens, user contact data, account and supply lists, push badge dictionaries,
 * registration data and the dynamic app configuration. JWTToken and JWTSocialTokenModel decode the
 * payload segment of a token into a model on demand, and EvvanixID reads from that decoded model.
 * OkSap checks a supply against the "checkOreFree" dynamic feature, either through a remote call
 * or against the cached supply states. ResetSession and ResetForProspectUser clear both persisted
 * settings and in-memory fields, and IsUserLoggedIn is true only while a token is present and
 * IsLoginOk is set.
 */
using Newtonsoft.Json;
using NewLoyalty.Account.Model;
using static NewLoyalty.Dispositive.Autolettura.AutoletturaContoTerzi;
using NewLoyalty.Fibra.autocomplete.Model;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Home.Enums;
using NewLoyalty.Home.Presenter;
using NewLoyalty.Interface;
using NewLoyalty.Login;
using NewLoyalty.Login.Model;
using NewLoyalty.Logging.Piattaforma;
using NewLoyalty.Models;
using NewLoyalty.Models.Chat;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.Models.Rest;
using NewLoyalty.OreFree.Interactor;
using NewLoyalty.QRCode.Model;
using NewLoyalty.Registration;
using NewLoyalty.Rest;
using NewLoyalty.ServiceError.Service;
using NewLoyalty.ServiziStatoConti;
using NewLoyalty.ServiziStatoConti.Rest;
using NewLoyalty.Social;
using NewLoyalty.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace NewLoyalty.Managers
{
    public class SessionManager
    {
        public string dataAggiornamento { get; set; }
        public string sogliaOvf { get; set; }
        public string App_Sezione { get; set; }

        private static SessionManager instance;
        private Guid _sid;
        private string _token;
        private string _migrationToken;
        private string _username;
        private string _userEmail;
        private string _newUserEmail;
        private string _newUserNumber;
        private string _userEmailReal;
        private string _userPhoneNumberReal;
        private string _userCodiceFiscale;
        private string _idAccount;
        private string _tokenFibra;
        private string _validQRCode;
        private string _tipoRichiestaDomiciliazione;
        private bool _isWhiteListed;
        private string _accountIdJakala;
        private string _targetLogging;
        private JWTTokenModel _JWTToken;
        private JWTSocialTokenModel _JWTSocialTokenModel;
        private string _pushRegistrationToken;
        private Dictionary<Tabs, Boolean> _pushBadgeDictionary;
        private Dictionary<Tabs, List<NotificationExtract>> _pushBadgeToReadDictionary;
        public int IndexDayConsumi2GSelected { get; set; }
        public AppConfig AppConfig { get; set; }

        public LoginResponse loginResponse { get; set; }

        /// <summary>
        /// This property holds no copy of its own: every read goes through BackgroundRequest, the
        /// same object that ResetSession resets.
        /// </summary>
        public DatiAnagraficiResponse datiAnagraficiResponse
        {
            get { return BackgroundRequest.Instance.GetAnagrafica(); }
        }

        /// <summary>
        /// This starts as the literal "not found" rather than null, so readers see that text until
        /// a value is assigned.
        /// </summary>
        public string businessPartner { get; set; } = "not found";
        public RegisterRequest _registerRequest { get; set; }
        public GetContactResponse.Contact contatti { get; set; }
        public bool IsShowedKoPage { get; set; }

        public bool IsRatingChecked { get; set; }

        public string dataPushSubscription { get; set; }

        public string CommoditySelected { get; set; }

        public ReponseBollettaQRcode riepilogoQrCode { get; set; }
        public Dictionary<string, Boolean> listaStatiForniture { get; set; }
        public List<string> ListaContiContrattuali { get; set; }

        public Dictionary<string, List<string>> listaContiPerBusinessPartner { get; set; }

        public ResponseStatoFornitura responseStatoFornitura { get; set; }
        public string UsernameTmp { get; set; }

        public bool closeManutenzioneStraordinaria { get; set; }
        public ChatSession ChatSession { get; set; }

        public bool IsChatFromForniture { get; set; }

        #region Functions

        //OUT : true -> validato
        //OUT : false -> non-validato
        public async Task<bool> OkSap(string contoContrattuale, String pod, Boolean IsShow = false)
        {
            // The result starts false and stays false when the "checkOreFree" entry is missing or
            // its enable flag is off. Its reserve flag chooses between the remote check and the
            // local check against cached supply states.
            Boolean Check = false;
            AppConfig.FunzionalitaDinamiche OC = null;
            // The ?. skips the lookup when app is null, which leaves OC null and the result false.
            SessionManager.Instance.AppConfig.app?.funzionalitaDinamiche.TryGetValue("checkOreFree", out OC);

            if (OC != null && OC.enable)
            {
                if (!OC.reserve)
                {
                    OkSap isOk = await interactorOreFree.OkaySap(pod);
                    // The check defaults to validated. Only a response whose Esito is present and
                    // is not "OK" (compared after ToUpper) makes it false; a null response, or one
                    // with no Esito whatever its status code, stays true.
                    Check = true;
                    if (isOk != null)
                    {
                        if (isOk.Esito != null)
                            Check = isOk.Esito.ToUpper().Equals("OK");
                        else if (isOk.Status != null && isOk.Status.code.ToUpper().Equals("999"))
                            Check = true;
                    }
                }
                else
                {
                    Check = false;

                    if (string.IsNullOrEmpty(contoContrattuale))
                        Check = false;

                    // Reserve mode checks locally. It is true when the given account string
                    // contains any cached statoFornitura account number as a substring; for
                    // example "001234" matches an item "1234". With no cached states or an empty
                    // account it stays false.
                    if (!string.IsNullOrEmpty(contoContrattuale) && (responseStatoFornitura != null) && (responseStatoFornitura.statoFornitura != null) && (responseStatoFornitura.statoFornitura.Count > 0))
                        foreach (var item in responseStatoFornitura.statoFornitura)
                        {
                            if (contoContrattuale.Contains(item.contoContrattuale))
                            {
                                Check = true;
                                break;
                            }
                        }
                }
            }


            // The alert appears only for a false result, when the caller passed IsShow and the
            // config entry exists, and it shows the entry's title and msg. Its callback clears the
            // service-state caches through a new InteractorServiziStatoConti.
            if (!Check && IsShow && OC != null)
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorService.CustomError(OC?.title, OC?.msg, "ok"), (object sender, EventArgs e) =>
                {
                    InteractorServiziStatoConti interactorServiziStatoConti = new InteractorServiziStatoConti();
                    interactorServiziStatoConti.EliminaCacheForRateizzaEPullToRefresch();
                    return;
                }
                );

            return Check;
        }
        #endregion



        public IndirizzoFibra indirizzoFibra { get; set; }
        public ComuneFibra comuneFibra { get; set; }
        public NumeroCivicoFibra NumeroCivicoFibra { get; set; }
        /// <summary>
        /// This is created together with the singleton and reused by every OkSap call.
        /// </summary>
        InteractorOreFree interactorOreFree = new InteractorOreFree();
        private SessionManager()
        {
            // Each instance gets one random session id. Since Instance builds a single instance,
            // the id stays fixed for the process unless SID is assigned.
            SID = Guid.NewGuid();
        }

        public void ResetForProspectUser()
        {
            // The stored token, email and super-user flag are cleared before CheckSuperUser runs,
            // so that call happens with the flag already false. The in-memory token, name and
            // login response are cleared next, and the connector is invalidated last.
            var settings = ServiceBoot.Instance.GetShareSettings;

            GWLogInteractor.TragetLogging("ResetSession From Prospect User", false);

            settings.Set("Login_token", string.Empty, true);
            settings.Set("Login_email", string.Empty, true);            
            settings.Set("Set_SuperUser", false);
            // StartApplication is created on first need and kept in the start field, which
            // ResetSession shares.
            if (start == null)
                start = new StartApplication();
            start.CheckSuperUser();

            Instance.Token = string.Empty;
            Instance.Username = string.Empty;
            Instance.loginResponse = null;

            Proxy.Connector.Instance.InvalidateConnector();
        }

        public void ResetSession(bool FromLogout = false)
        {           
            // Compared with ResetForProspectUser, this also clears the UPN, the strong-auth flag,
            // the crash-report user id, the cached account lists and the home presenter state.
            GWLogInteractor.TragetLogging("ResetSession FromLogout " + FromLogout, false);
            
            var settings = ServiceBoot.Instance.GetShareSettings;
            settings.Set("Login_token", string.Empty, true);
            settings.Set("Login_userUPN", string.Empty, true);

            ServiceBoot.Instance.GetCrashLytics.SetUserID(string.Empty);

            settings.Set("Login_isStrongAuthenticated", false);

            Instance.Token = string.Empty;

            Instance.loginResponse = null;
            if (start == null)
                start = new StartApplication();
            start.CheckSuperUser();

            BackgroundRequest.Instance.Reset();
            PresenterAutoletturaContoTerzi.Reset();

            Instance.ListaContiContrattuali = null;

            // Only a logout clears the stored email, user email, social flag, super-user flag and
            // Username; a plain reset keeps them.
            if (FromLogout)
            {
                settings.Set("Set_SuperUser", false);
                settings.Set("Login_email", string.Empty, true);
                settings.Set("Login_user_email", string.Empty, true);
                settings.Set("Login_Social", false);



                Instance.Username = string.Empty;
            }
            // This stores the JSON of an empty list, "[]", rather than an empty string, so the
            // setting stays valid JSON.
            string manutenzioneStraordinaria = JsonConvert.SerializeObject(new List<string>());
            settings.Set("manutenzioneStraordinaria", manutenzioneStraordinaria, true);
            settings.Set("MERGE", string.Empty, true);

            HomePresenter.Instance.NonIscritto = false;
            HomePresenter.Instance.responseGetVisore = null;
            Instance.CurrentNotification = null;

            InteractorServiziStatoConti.ResetCache();
            Instance.closeManutenzioneStraordinaria = false;

            // This is cleared last. With Token already empty as well, IsUserLoggedIn returns false
            // after this line.
            Instance.IsLoginOk = false;
        }

        public bool IsUserLoggedIn()
        {
            // Both conditions are needed. A token without IsLoginOk, or IsLoginOk with an empty
            // token, both count as logged out.
            return !string.IsNullOrEmpty(Instance.Token) && IsLoginOk;
        }

        #region Properties

        public static SessionManager Instance
        {
            get
            {
                // The one instance is created on first access; the private constructor keeps other
                // code from building more.
                if (instance == null)
                    instance = new SessionManager();
                return instance;
            }
        }

        public string Username
        {
            get { return _username; }
            set
            {
                _username = value;
            }
        }


        public string UserEmail
        {
            get { return _userEmail; }
            set
            {
                _userEmail = value;
            }
        }



       

        public string TargetLogging
        {
            get { return _targetLogging; }
            set
            {
                _targetLogging = value;
            }
        }

        public string UserEmailNew
        {
            get { return _newUserEmail; }
            set { _newUserEmail = value; }
        }

      
        public string PhoneNumberlNew
        {
            get { return _newUserNumber; }
            set { _newUserNumber = value; }
        }

        public string UserEmailReal
        {
            get { return _userEmailReal; }
            set { _userEmailReal = value; }
        }

        
        public string PhoneNumberReal
        {
            get { return _userPhoneNumberReal; }
            set { _userPhoneNumberReal = value; }
        }

     
        public string CodiceFiscale
        {
            get { return _userCodiceFiscale; }
            set { _userCodiceFiscale = value; }
        }

        public string TipoRichiestaDomiciliazione
        {
            get { return _tipoRichiestaDomiciliazione; }
            set { _tipoRichiestaDomiciliazione = value; }
        }

        public bool IsWhiteListed
        {
            get { return _isWhiteListed; }
            set { _isWhiteListed = value; }
        }
        public string IdAccount
        {
            get { return _idAccount; }
            set { _idAccount = value; }
        }

        public string TokenFibra
        {
            get { return _tokenFibra; }
            set { _tokenFibra = value; }
        }

        public ReponseBollettaQRcode RiepilogoQrCode
        {
            get { return riepilogoQrCode; }
            set { riepilogoQrCode = value; }
        }

        public string Pwd { get; set; }

        public string TokenSocial{get;set;}
        
        public string Token
        {
            get { return _token; }
            set
            {
                _token = value;
            }
        }

        public string MigrationToken
        {
            get { return _migrationToken; }
            set
            {
                _migrationToken = value;
            }
        }

        /// <summary>
        /// This throws FormatException on invalid Base64, and the token decoders call it inside try
        /// blocks. The bytes are read as UTF-8, the encoding of JSON token payloads.
        /// </summary>
        public String Base64Decode(String value)
        {
            byte[] bytes = Convert.FromBase64String(value);
            return System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }

        public JWTTokenModel JWTToken
        {
            get
            {
                // A set _JWTToken is returned as is. Otherwise the getter decodes _token on every
                // read without storing the result, so EvvanixID, which reads this property twice,
                // decodes twice.
                if (_JWTToken != null)
                {
                    return _JWTToken;
                }
                else
                {
                    if (!string.IsNullOrEmpty(_token))
                    {
                        try
                        {
                            // This takes the middle (payload) segment of a
                            // header.payload.signature token. A token without a '.' throws at
                            // index 1, and the catch turns that into null.
                            var tokenSplittato = _token.Split('.');
                            // This maps the URL-safe alphabet back to standard Base64 ('-' to '+',
                            // '_' to '/'), because Convert.FromBase64String accepts only the
                            // standard characters.
                            var base64 = tokenSplittato[1].Replace('-', '+').Replace('_', '/');
                            bool CheckBase64 = true;
                            // The loop pads with '=' up to a multiple of 4. A 22-character payload
                            // gets two, giving 24; a 21-character payload gets three, which
                            // FromBase64String rejects, so the catch logs it and null is returned.
                            do
                            {
                                if (base64.Length % 4 != 0)
                                {
                                    base64 += "=";
                                }
                                else
                                    CheckBase64 = false;
                            } while (CheckBase64);

                            // Any failure in decoding or in JSON parsing goes to the catch, and
                            // the getter returns null instead of throwing.
                            return JsonConvert.DeserializeObject<JWTTokenModel>(Base64Decode(base64));
                        }
                        catch (Exception e)
                        {
                            Logger.Log(e);
                        }
                    }
                }
                return null;
            }
        }

        public JWTSocialTokenModel JWTSocialTokenModel(string socialToken)
        {
            // A cached _JWTSocialTokenModel is returned whatever socialToken is passed. Otherwise
            // the argument is decoded the same way as in JWTToken, and the result is not stored.
            if (_JWTSocialTokenModel != null)
            {
                return _JWTSocialTokenModel;
            }
            else
            {
                if (!string.IsNullOrEmpty(socialToken))
                {
                    try
                    {
                        var tokenSplittato = socialToken.Split('.');
                        var base64 = tokenSplittato[1].Replace('-', '+').Replace('_', '/');
                        bool CheckBase64 = true;
                        do
                        {
                            if (base64.Length % 4 != 0)
                            {
                                base64 += "=";
                            }
                            else
                                CheckBase64 = false;
                        } while (CheckBase64);

                        return JsonConvert.DeserializeObject<JWTSocialTokenModel>(Base64Decode(base64));
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e);
                    }
                }
            }
            return null;
        }

        public String EvvanixID
        {
            get
            {
                // This returns an empty string, not null, when no token can be decoded.
                if (JWTToken != null)
                    return JWTToken.EvvanixID;
                return string.Empty;
            }
        }

        public string AccountIdJakala
        {
            get { return _accountIdJakala; }
            set { _accountIdJakala = value; }
        }

        #endregion

        public Guid SID
        {
            get { return _sid; }
            set { _sid = value; }
        }

        List<EnProperty> _listhtmlsfdc;

        public List<EnProperty> ConstantHtmlSfdc
        {
            get { return _listhtmlsfdc; }
            set { _listhtmlsfdc = value; }
        }

        private Guid _idProcesso;

        public Guid IdProcesso
        {
            get { return _idProcesso; }
            set { _idProcesso = value; }
        }

        public RegisterRequest RegisterRequest
        {
            get
            {
                // The getter builds an empty request with Content already set, so callers can fill
                // Content fields without a null check. It shares its stored value with the
                // _registerRequest property.
                if (_registerRequest == null)
                {
                    _registerRequest = new RegisterRequest();
                    _registerRequest.Content = new RegisterRequest.DataContent();
                }
                return _registerRequest;
            }
            set { _registerRequest = value; }
        }

        #region NOTIFICATION

        public string PushRegistrationToken
        {
            get { return _pushRegistrationToken; }
            set { _pushRegistrationToken = value; }
        }

        /// <summary>
        /// Dictionary per tenere traccia delle Notifiche ricevute su ogni tab.
        /// se true -> messaggio ricevuto e non letto su quella tab
        /// </summary>
        public Dictionary<Tabs, Boolean> PushBadgeDictionary
        {
            get
            {
                // The dictionary is created on first read, and again after null is assigned, so
                // this getter never returns null.
                if (_pushBadgeDictionary == null)
                    _pushBadgeDictionary = new Dictionary<Tabs, bool>();
                return _pushBadgeDictionary;
            }
            set { _pushBadgeDictionary = value; }
        }

        /// <summary>
        /// Dictionary per tenere traccia delle Notifiche da leggere su ogni tab.
        /// </summary>
        public Dictionary<Tabs, List<NotificationExtract>> PushBadgeToReadDictionary
        {
            get
            {
                // This is created in the same way as PushBadgeDictionary, so the getter never
                // returns null.
                if (_pushBadgeToReadDictionary == null)
                    _pushBadgeToReadDictionary = new Dictionary<Tabs, List<NotificationExtract>>();
                
                return _pushBadgeToReadDictionary;
            }
            set { _pushBadgeToReadDictionary = value; }
        }

        public void resetPushDict(Tabs tabs)
        {
            // The indexer adds the tab if it is missing, so resetting a tab that never had a badge
            // stores false instead of throwing.
            PushBadgeDictionary[tabs] = false;
        }

        public string CurrentNotification { get; set; }

        //messaggi inbox
        public List<PushNotificationModel> ListPushNotificationUnread { get; set; }//da pubblicare nell'inbox
        public List<PushNotificationModel> ListPushNotificationSubscription { get; set; }//in subscription ho tutti i messaggi letti e non letti.

        public bool isInNavigationFromPush { get; set; }//viene messo a true solo quando clicco sul push
        #endregion
        public string ValidQRCode
        {
            get { return _validQRCode; }
            set { _validQRCode = value; }
        }
        StartApplication start;
        public bool IsLoginOk = false;

        /// <summary>
        /// Use this as a guard before reading AppConfig.app; it is false when either the config or
        /// its app section is missing.
        /// </summary>
        public bool CheckAppConfigNotNull() => this.AppConfig != null && this.AppConfig.app != null;

    }
}
