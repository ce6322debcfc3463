/*
 * Defines the typed shape of the remote app configuration that Newtonsoft.Json fills in. One root
 * AppConfig has an app member, and that member carries feature flags, texts, color strings, link
 * maps and error-code maps, grouped into nested classes. Most nested types are plain property
 * bags. Link.GetUrl, Novita.IsVisibleNovita and the Functionality helpers look up keys in the maps
 * of the instance that SessionManager.Instance.AppConfig exposes, so they depend on that instance
 * already being set. MultiBill rewrites a placeholder token at the moment each text is assigned,
 * so its PlaceholderMultiBill value has to be in place before the other texts.
 */
using Newtonsoft.Json;
using NewLoyalty.Forniture.Utility;
using NewLoyalty.FornitureDetail;
using NewLoyalty.Managers;
using NewLoyalty.Models.Chat;
using NewLoyalty.ScegliTu.Model;
using NewLoyalty.Sia;

using System;
using System.Collections.Generic;
using NewLoyalty.Utils;
using System.Linq;
using NewLoyalty.Models.Configuration;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Bollette.Model;

namespace NewLoyalty.Models
{
    /// <summary>
    /// AppConfig object.
    /// </summary>
    public class AppConfig
    {
        /// <summary>
        /// App.
        /// </summary>
        /// <value>The app.</value>
        public EvvanixEnergiaApp app { get; set; }

        /// <summary>
        /// EvvanixEnergiaApp object.
        /// </summary>
        public class EvvanixEnergiaApp
        {

            /// <summary>
            /// Gets or sets the novit.
            /// </summary>
            /// <value>The novit.</value>
            public Dictionary<string, AppConfig.Flag> novita { get; set; }

            /// <summary>
            /// Gets or sets the timeout API.
            /// </summary>
            /// <value>The timeout API.</value>
            public long timeoutAPI { get; set; }

            /// <summary>
            /// Gets or sets the version number.
            /// </summary>
            /// <value>The version number.</value>
            public Int32 versionNumber { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is missing.
            /// </summary>
            /// <value><c>true</c> if this instance is missing; otherwise, <c>false</c>.</value>
            public bool isMissing { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="T:NewLoyalty.Models.AppConfig.EvvanixEnergiaApp"/> prevent logging.
            /// </summary>
            /// <value><c>true</c> if prevent logging; otherwise, <c>false</c>.</value>
            public bool preventLogging { get; set; }

            /// <summary>
            /// Gets or sets the codici errori.
            /// </summary>
            /// <value>The codici errori.</value>
            public CodiciErrori codiciErrori { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="T:NewLoyalty.Models.AppConfig.EvvanixEnergiaApp"/> consentiProveBusiness.
            /// </summary>
            /// <value><c>true</c> if consentiProveBusiness; otherwise, <c>false</c>.</value>
            public bool consentiProveBusiness { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="T:NewLoyalty.Models.AppConfig.EvvanixEnergiaApp"/> is time track enabled.
            /// </summary>
            /// <value><c>true</c> if is time track enabled; otherwise, <c>false</c>.</value>
            public bool isTimeTrackEnabled { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="T:NewLoyalty.Models.AppConfig.EvvanixEnergiaApp"/> is down.
            /// </summary>
            /// <value><c>true</c> if is down; otherwise, <c>false</c>.</value>
            public bool hangUP { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="T:NewLoyalty.Models.AppConfig.EvvanixEnergiaApp"/> is no avaibale.
            /// </summary>
            /// <value><c>true</c> if is no avaibale; otherwise, <c>false</c>.</value>
            public bool noAvailablity { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="T:NewLoyalty.Models.AppConfig.EvvanixEnergiaApp"/> is out of range.
            /// </summary>
            /// <value><c>true</c> if is out of range; otherwise, <c>false</c>.</value>
            public bool outOfRange { get; set; }

            /// <summary>
            /// Gets or sets the Tour.
            /// </summary>
            /// <value>The Tour.</value>
            public AppConfig.Tour tour { get; set; }

            /// <summary>
            /// Gets or sets the prospectCommercialPromo.
            /// </summary>
            /// <value>The prospectCommercialPromo.</value>
            public AppConfig.ProspectCommercialPromo prospectCommercialPromo { get; set; }

            /// <summary>
            /// Gets or sets the timeline.
            /// </summary>
            /// <value>The timeline.</value>
            public AppConfig.Timeline timeline { get; set; }

            /// <summary>
            /// Two lookup lists of professions and family types, each entry a chiave/valore pair as
            /// modeled by Account; null when the JSON leaves the block out.
            /// </summary>
            public AppConfig.Account account { get; set; }

            /// <summary>
            /// Gets or sets the faqs.
            /// </summary>
            /// <value>The faqs.</value>
            public List<AppConfig.FAQ> faqs { get; set; }

            /// <summary>
            /// Get or set Loyalty
            /// </summary>
            /// <value>The loyalty.</value>
            public AppConfig.Loyalty loyalty { get; set; }

            /// <summary>
            /// Get or set rating
            /// </summary>
            /// <value>The Rating.</value>
            public AppConfig.Rating rating { get; set; }

            /// <summary>
            /// Set of on/off switches, one per feature and platform, matched to the JSON member
            /// inappreview by name; see InAppReview for the members.
            /// </summary>
            public AppConfig.InAppReview inappreview { get; set; }

            /// <summary> 
            /// Map  serviceLabel:Disservice Object
            /// </summary>
            [JsonProperty("disservice")]
            public Dictionary<string, AppConfig.Functionality> disservice { get; set; }

            /// <summary> 
            /// Map  label:FunzionalitaDinamiche Object
            /// </summary>
            public Dictionary<string, AppConfig.FunzionalitaDinamiche> funzionalitaDinamiche { get; set; }

            /// <summary>
            /// Map serviceLabel and Url string.
            /// </summary>
            /// <value>The Link Url's .</value>
            [JsonProperty("link")]
            public Dictionary<string, string> links { get; set; }

            /// <summary>
            /// Products keyed by a label and mapped from the JSON member offerte. Each Prodotto
            /// carries its own listino map, so reaching one price list entry takes two keys.
            /// </summary>
            [JsonProperty("offerte")]
            public Dictionary<string, AppConfig.Prodotto> offerte { get; set; }

            /// <summary> 
            /// Map  label:NewLoyalty.Models.AppConfig.Questions
            /// </summary>
            public Dictionary<string, AppConfig.Question> questions { get; set; }

            /// <summary>
            /// Gets or sets the notaLegale.
            /// </summary>
            /// <value>The notaLegale.</value>
            public string notaLegaleWowVisibile { get; set; }

            /// <summary>
            /// Gets or sets the Errori Sia.
            /// </summary>
            /// <value>The codificaEsitiSIAPagamento.</value>
            [JsonProperty("codificaEsitiSIAPagamento")]
            public Dictionary<string, EsitoSiaModel> CodificaEsitiSIAPagamento { get; set; }

            /// <summary>
            /// Gets or sets the Errori ScegliTu.
            /// </summary>
            /// <value>The codificaCambioPianoScegliTuKoDescription.</value>
            [JsonProperty("codificaCambioPianoScegliTuKoDescription")]
            public Dictionary<string, ScegliTuResult> codificaCambioPianoScegliTuKoDescription { get; set; }

            /// <summary>
            /// Gets or sets the codici errori in formato lista
            /// </summary>
            /// <value>The ListaCodiciStatoErroreSia.</value>
            public List<string> codiciErroriSIA { get; set; }

            /// <summary>
            /// Gets or sets the Errori Sia domiciliazione.
            /// </summary>
            /// <value>The codificaEsitiSIADomiciliazione.</value>
            [JsonProperty("codificaEsitiSIADomiciliazione")]

            public Dictionary<string, EsitoSiaModel> CodificaEsitiSIADomiciliazione { get; set; }

            /// <summary>
            /// Gets or sets the stati pagamento bollette.
            /// </summary>
            /// <value>The codificaStatiPagamentoBollette.</value>
            [JsonProperty("codificaStatiPagamentoBollette")]

            public Dictionary<string, DettaglioStatoPagamento> CodificaStatiPagamentoBollette { get; set; }

            /// <summary>
            /// Gets or sets the stati pagamento PDR.
            /// </summary>
            /// <value>The codificaStatiPagamentoPDR.</value>
            [JsonProperty("codificaStatiPagamentoPDR")]
            public Dictionary<string, DettaglioStatoPagamento> CodificaStatiPagamentoPDR { get; set; }

            /// <summary>
            /// Gets or sets the tipologie documento.
            /// </summary>
            /// <value>The codificaTipologieDocumento.</value>
            [JsonProperty("codificaTipologieDocumento")]
            public Dictionary<string, string> codificaTipologieDocumento { get; set; }


            /// <summary>
            /// Fibra
            /// </summary>
            /// <value>The FIBRA.</value>
            public AppConfig.Fibra fibra { get; set; }

            /// <summary>
            /// Eumetra
            /// </summary>
            /// <value>The EUMETRA.</value>
            public AppConfig.Eumetra eumetra { get; set; }

            /// <summary>
            /// Gets or sets the RecoveryAccessData data
            /// </summary>
            /// <value>The RecoveryAccessData data</value>
            public AppConfig.RecoveryAccessData recoveryAccessData { get; set; }


            /// <summary>
            /// Texts for the profile-completion flow; like every reference-typed member here
            /// without an initializer, it stays null when its JSON block is absent.
            /// </summary>
            public AppConfig.CompleteProfile completeProfile { get; set; }

            /// <summary>
            /// Login screen texts plus the BypassDisservice switch; an absent login block leaves
            /// this null, so readers have to check it before reaching any member.
            /// </summary>
            public AppConfig.Login login { get; set; }

            /// <summary>
            /// Biometric prompt texts, with a title only for Android and a separate description per
            /// platform.
            /// </summary>
            public AppConfig.Biometric biometric { get; set; }

            public AppConfig.ProfiloUnico profiloUnico { get; set; }

            /// <summary>
            /// Texts for the prospect screens, including the two result pages named pageSi and
            /// pageNo.
            /// </summary>
            public AppConfig.Prospect prospect { get; set; }

            /// <summary>
            /// Support area texts grouped by situation, together with the voipEnabled switch.
            /// </summary>
            public AppConfig.Supporto supporto { get; set; }

            /// <summary>
            /// Plain texts stored exactly as given; unlike the MultiBill texts, no member at this
            /// level goes through any placeholder replacement.
            /// </summary>
            public string rvcCardDescription { get; set; }

            public string importoBolletteSection { get; set; }


            /// <summary>
            /// Button labels for alerts; a null value means the JSON did not supply that label.
            /// </summary>
            public string CtaOKAlert { get; set; }

            public string CtaChiudiAlert { get; set; }

            public string CtaSupportAlert { get; set; }

            /// <summary>
            /// The ScegliTu texts are flat members of app rather than a nested object, so each one
            /// is matched to a top-level JSON member of the same name.
            /// </summary>
            public string ScegliTu_ActivablePlan { get; set; }

            public string ScegliTu_activable_title { get; set; }

            public string ScegliTu_footer { get; set; }

            public string ScegliTu_active_title { get; set; }

            public string ScegliTu_subtitle { get; set; }

            public string ScegliTu_popup_title { get; set; }

            public string ScegliTu_popup_message { get; set; }

            public string ScegliTu_partial_single_plan { get; set; }

            public string ScegliTu_partial_x_plan { get; set; }

            public string ScegliTu_CambioPiano_Title { get; set; }

            /// <summary>
            /// The lower-case scegli_tu_ members keep their JSON spelling; they are separate
            /// members from the ScegliTu_ ones above, even where the names look related.
            /// </summary>
            public string scegli_tu_conferma_cambio_piano_title { get; set; }

            public string scegli_tu_conferma_cambio_piano_sub_title { get; set; }

            public string scegli_tu_conferma_cambio_piano_active_title { get; set; }

            public string scegli_tu_conferma_cambio_piano_footer { get; set; }

            /// <summary>
            /// typ and kop texts come in matching triples of CTA label, title and description.
            /// </summary>
            public string scegli_tu_typ_cta_label { get; set; }

            public string scegli_tu_typ_title { get; set; }

            public string scegli_tu_typ_description { get; set; }

            public string scegli_tu_kop_cta_label { get; set; }

            public string scegli_tu_kop_title { get; set; }

            public string scegli_tu_kop_description { get; set; }

            /// <summary>
            /// The _12 and _13 suffixes pair each title with a description; the numbers come from
            /// the JSON names and nothing here reads them as values.
            /// </summary>
            public string scegli_tu_forniture_detail_kop_title_12 { get; set; }

            public string scegli_tu_forniture_detail_kop_description_12 { get; set; }

            public string scegli_tu_forniture_detail_kop_title_13 { get; set; }

            public string scegli_tu_forniture_detail_kop_description_13 { get; set; }

            /// <summary>
            /// Pre-login chat settings, typed by ChatPreLogin from the chat models namespace.
            /// </summary>
            public ChatPreLogin chatPreLogin { get; set; }

            /// <summary>
            /// Subscription texts and sub-sections; this block also carries the default string keys
            /// described in Subscription.
            /// </summary>
            public Subscription subscription { get; set; }

            /// <summary>
            /// Consumption section texts, visibility switches and the overlay that goes with them.
            /// </summary>
            public AppConfig.Consumi2G consumi2G { get; set; }

            /// <summary>
            /// A bool, so it reads false whenever the JSON omits it.
            /// </summary>
            public bool visibilityAppleLoginButton { get; set; }

            /// <summary>
            /// Support form switches and the field values it uses; see FormSupporto.
            /// </summary>
            public FormSupporto formSupporto { get; set; }

            /// <summary>
            /// Plain text with no processing; null when absent.
            /// </summary>
            public string assistenzaDescription { get; set; }


            /// <summary>
            /// Gets or sets the voip info.
            /// </summary>
            public VoipInfo voipInfo { get; set; }


            /// <summary>
            /// Each entry pairs a hostname with the public key strings listed for it; the list
            /// itself is null when the JSON omits it.
            /// </summary>
            public List<InfoHost> pinningData { get; set; }

            /// <summary>
            /// configurazione del messaggio informativo orefree  per la schermata di configurazione
            /// </summary>
            public Dictionary<string, AppConfig.MsgOreFree> configurazioneMsgOreFree { get; set; }

            /// <summary>
            /// Gets or sets the disservizi dell'archivio bollette.
            /// </summary>
            /// <value>The DisserviceArchivioBollette.</value>
            [JsonProperty("disserviceArchivioBollette")]

            public Dictionary<string, GenericKeyValueCodeModel> DisserviceArchivioBollette { get; set; }

            /// <summary>
            /// Gets or sets the parametri della schermata dedicata allo strong auth
            /// </summary>
            /// <value>The <see cref="AppConfig.StrongAuth"/>.</value>
            public StrongAuth strongAuth { get; set; }

            /// <summary>
            /// Facility method.
            /// </summary>
            /// <returns>The tuple reserving object with the message.</returns>
            /// <param name="key">The reserving object key.</param>
            public Tuple<string, string> GetMsgOreFree(string key)
            {
                // Any exception from the lookup is logged and turned into a null result, so
                // callers see the same null as for a missing key. One example is the
                // ArgumentNullException that a Dictionary raises for a null key.
                try
                {
                    // Stays null unless a matching entry with a non-null value is found.
                    Tuple<string, string> result = null;
                    MsgOreFree resultItem = null;
                    // The null-conditional skips the lookup when no map was configured; resultItem
                    // then stays null and the method returns null without error.
                    this.configurazioneMsgOreFree?.TryGetValue(key, out resultItem);
                    // A key that is present but mapped to a null value ends here as not found,
                    // just like an absent key.
                    if (resultItem != null)
                    {
                        // Packs title as Item1 and desc as Item2, and either can be null if the
                        // entry lacks it. For example, the key MsgOreFree.KEY_FREE_SLOT_0 mapped
                        // to title A and desc B gives the tuple (A, B).
                        result = Tuple.Create(resultItem.title, resultItem.desc);
                    }
                    return result;
                }
                catch (Exception exception)
                {
                    // Logging is the only side effect of a failure; the caller just receives null.
                    Logger.Log(exception);
                    return null;
                }

            }

            /// <summary>
            /// Multi-bill texts; see MultiBill for how its placeholder is filled in at assignment
            /// time.
            /// </summary>
            public MultiBill MultiBill { get; set; }
        }

        /// <summary>
        /// Stores multi-bill texts in which the token {PLACEHOLDER_MULTIBILL} is replaced by
        /// PlaceholderMultiBill when each text is assigned, not when it is read. The five replacing
        /// setters need PlaceholderMultiBill set first: a text assigned earlier has the token
        /// replaced with null, which deletes it. A later change to PlaceholderMultiBill does not
        /// update texts already stored.
        /// </summary>
        public class MultiBill
        {
            /// <summary>
            /// Replacement for the token, read only by ReplacePlaceholder; its value counts only
            /// for texts assigned after it.
            /// </summary>
            public string PlaceholderMultiBill { get; set; }

            /// <summary>
            /// Starts as an empty string, so the getter returns empty rather than null until a
            /// value arrives; assigning null does store null, because ReplacePlaceholder leaves
            /// null untouched.
            /// </summary>
            private string _ActiveMultiBillTitle = "";

            public string ActiveMultiBillTitle
            {
                get { return _ActiveMultiBillTitle; }
                set
                {
                    // The incoming value is rewritten before it is stored. For example, with
                    // PlaceholderMultiBill set to 3, assigning "Hai {PLACEHOLDER_MULTIBILL}
                    // bollette" stores "Hai 3 bollette".
                    ReplacePlaceholder(ref value);
                    _ActiveMultiBillTitle = value;
                }
            }

            /// <summary>
            /// Same empty default and assignment-time replacement as ActiveMultiBillTitle.
            /// </summary>
            private string _IncludeMultiBillText = "";

            public string IncludeMultiBillText
            {
                get { return _IncludeMultiBillText; }
                set
                {
                    ReplacePlaceholder(ref value);
                    _IncludeMultiBillText = value;
                }
            }

            /// <summary>
            /// Same empty default and assignment-time replacement as ActiveMultiBillTitle.
            /// </summary>
            private string _SummaryMultiBillText = "";

            public string SummaryMultiBillText
            {
                get { return _SummaryMultiBillText; }
                set
                {
                    ReplacePlaceholder(ref value);
                    _SummaryMultiBillText = value;
                }
            }

            /// <summary>
            /// Same empty default and assignment-time replacement as ActiveMultiBillTitle.
            /// </summary>
            private string _DownloadMultiBillText = "";

            public string DownloadMultiBillText
            {
                get { return _DownloadMultiBillText; }
                set
                {
                    ReplacePlaceholder(ref value);
                    _DownloadMultiBillText = value;
                }
            }

            /// <summary>
            /// Unlike the texts around them, these four members are stored as given, so any token
            /// inside them stays unreplaced and they default to null rather than empty.
            /// </summary>
            public string DownloadPdfSintesi { get; set; }

            public string DownlaodPdfDettaglio { get; set; }

            public string PdfSintesi { get; set; }

            public string PdfDettaglio { get; set; }

            /// <summary>
            /// Same empty default and assignment-time replacement as the other replacing texts.
            /// </summary>
            private string _RiepilogoSintesi = "";

            public string RiepilogoSintesi
            {
                get { return _RiepilogoSintesi; }
                set
                {
                    ReplacePlaceholder(ref value);
                    _RiepilogoSintesi = value;
                }
            }

            /// <summary>
            /// Public, and takes the string by ref so the setters can rewrite their incoming value
            /// in place before storing it; other code can apply it the same way to any string.
            /// </summary>
            public void ReplacePlaceholder(ref string value)
            {
                // Null or empty input is left as it is, which avoids calling Replace on null.
                if (!string.IsNullOrEmpty(value))
                {
                    // Every occurrence is replaced, not just the first. If PlaceholderMultiBill is
                    // null the token is removed, so "Hai {PLACEHOLDER_MULTIBILL} bollette" becomes
                    // "Hai  bollette" with a double space.
                    value = value.Replace("{PLACEHOLDER_MULTIBILL}", PlaceholderMultiBill);
                }
            }
        }

        /// <summary>
        /// One host entry for pinningData: a hostname and the array of public key strings listed
        /// for it, exactly as the JSON gives them.
        /// </summary>
        public class InfoHost
        {
            public string hostname { get; set; }
            /// <summary>
            /// Null when the JSON omits the array; an empty array stays empty.
            /// </summary>
            public String[] publicKeys { get; set; }
        }

        /// <summary>
        /// Plain user record nested in BandyerRoot; can_video keeps its snake_case name, so it
        /// matches a JSON member spelled the same way.
        /// </summary>
        public class User
        {
            public string id { get; set; }
            public string role { get; set; }
            public string language { get; set; }
            public string firstName { get; set; }
            public string lastName { get; set; }
            public string nickname { get; set; }
            public string email { get; set; }
            public bool can_video { get; set; }
        }

        /// <summary>
        /// Wraps a User with an id, an availability flag and a userAlias; no member is filled in or
        /// checked by code here.
        /// </summary>
        public class BandyerRoot
        {
            public AppConfig.User user { get; set; }
            public string id { get; set; }
            public bool isAvailable { get; set; }
            public string userAlias { get; set; }
        }

        /// <summary>
        /// Voip info configuration.
        /// </summary>
        public class VoipInfo
        {
            /// <summary>
            /// Day of week from voip service start
            /// </summary>
            public int startDay { get; set; }

            /// <summary>
            /// Day of week from voip service end
            /// </summary>
            public int endDay { get; set; }

            /// <summary>
            /// Voip service start time
            /// </summary>
            public int startHour { get; set; }

            /// <summary>
            /// Voip service end time
            /// </summary>
            public int endHour { get; set; }

            /// <summary>
            /// Voip service availability
            /// </summary>
            public bool serviceUp { get; set; }

            /// <summary>
            /// Voip service unavailable message
            /// </summary>
            public string noOperatori { get; set; }

            /// <summary>
            /// General service unavailable message
            /// </summary>
            public string noService { get; set; }

            /// <summary>
            /// Voip service available message
            /// </summary>
            public string okOrario { get; set; }
            /// <summary>
            /// Voip service list available operatori
            /// </summary>
            public List<string> listaOperatori { get; set; }
        }

        /// <summary>
        /// Models for info config orefree the key is returned by  orefree service.
        /// </summary>
        public class MsgOreFree
        {

            /// <summary>
            /// Key for tomorrow.
            /// </summary>
            public const string KEY_TOMORROW = "tomorrow";

            /// <summary>
            /// Key for slot free 0.
            /// </summary>
            public const string KEY_FREE_SLOT_0 = "freeSlot_0";

            /// <summary>
            /// Key for slot free -2.
            /// </summary>
            public const string KEY_FREE_SLOT_NEGATIVE_2 = "freeSlot_-2";

            /// <summary>
            /// key for the reserving object which has the value "-".
            /// </summary>
            public const string KEY_NEGATIVE = "-";

            /// <summary>
            /// key for the reserving object which has the value "0".
            /// </summary>
            public const string KEY_ZERO = "0";

            /// <summary>
            /// key for the reserving object which has the value "generic".
            /// </summary>
            public const string KEY_GENERIC = "generic";

            /// <summary>
            /// Gets or sets the title.
            /// </summary>
            /// <value>The messagge title</value>
            public string title { get; set; }

            /// <summary>
            /// Gets or sets the desc.
            /// </summary>
            /// <value>The message dexcription.</value>
            public string desc { get; set; }

        }


        ////////////
        /// " app |  fibra"
        ////////////
        public class Fibra
        {
            /// <summary>
            /// JsonProperty maps these capitalized C# members to lower-case JSON names; the
            /// remaining members of Fibra match by their own names.
            /// </summary>
            [JsonProperty("preview")]
            public AppConfig.PreviewFibra Preview { get; set; }

            [JsonProperty("banner")]
            public AppConfig.BannerFibra Banner { get; set; }

            /// <summary>
            /// The JSON member fibraFornitureConf lands on FibraForniture, typed by the lower-case
            /// class fibraFornitureConf.
            /// </summary>
            [JsonProperty("fibraFornitureConf")]
            public AppConfig.fibraFornitureConf FibraForniture { get; set; }

            /// <summary>
            /// Sub-blocks for the redirect, coverage check, lead, thank-you and react pages; each
            /// one is null when its JSON block is absent.
            /// </summary>
            public AppConfig.RedirectFibra redirectFibra { get; set; }

            public AppConfig.VerificaCoperturaFibra verificaCoperturaFibra { get; set; }

            public AppConfig.LeadConfFibra leadConfFibra { get; set; }

            public AppConfig.TYPageFibra typageFibra { get; set; }

            public AppConfig.ReactFibra reactFibra { get; set; }

            /// <summary>
            /// A footer text kept directly on Fibra rather than in one of the sub-blocks.
            /// </summary>
            public string descrizioneFooterAttivazione { get; set; }


        }

        ////////////
        /// " app |  eumetra"
        ////////////
        public class Eumetra
        {

            /// <summary>
            /// Card title, description and an image address held as a string; nothing here checks
            /// that the address is well formed.
            /// </summary>
            public string cardTitle { get; set; }
            public string cardDescription { get; set; }
            public string urlCardImage { get; set; }
        }

        /// <summary>
        /// Texts for the profile-completion flow, including OTP descriptions for e-mail and phone,
        /// thank-you page texts and error messages; the regi_ and prima_regi_ members keep their
        /// JSON spelling.
        /// </summary>
        public class CompleteProfile
        {

            public string startFlowCompleteProfileDescription { get; set; }
            public string setUsernameEmailTitlePage { get; set; }
            public string otpThroughEmailDescription { get; set; }
            public string descriptionTYPCompleteProfile { get; set; }
            public string titleTYPCompleteProfile { get; set; }
            public string subTitleInsertCfCompleteProfile { get; set; }
            public string personalIdAlreadyExistCompleteProfile { get; set; }
            public string invalidNameAndSurnameCompleteProfile { get; set; }
            public string descriptionInsertPhoneNumberCompleteProfile { get; set; }
            public string otpThroughPhoneNumberDescription { get; set; }
            public string regi_title_alert { get; set; }
            public string regi_desc_usn { get; set; }
            public string regi_desc_cf { get; set; }
            public string prima_regi_desc_usn { get; set; }
            public string prima_regi_desc_cf { get; set; }
            public string prima_regi_desc_numberPhone { get; set; }

        }

        /// <summary>
        /// Login texts grouped by screen area, plus BypassDisservice. The grouping comments only
        /// mark areas and have no effect on deserialization.
        /// </summary>
        public class Login
        {
            //bypass ws DISSERVICE login
            public bool BypassDisservice { get; set; }

            // KOPage Business
            public string KOPageBusinessTitle { get; set; }
            public string KOPageBusinessDescription { get; set; }
            public string KOPageBusinessAccessWebButton { get; set; }
            public string KOPageBusinessCloseButton { get; set; }
            public string KOPageBusinessWebUrl { get; set; }

            // TOP AREA
            public string loginTitleUp { get; set; }
            public string loginTitleBottom { get; set; }

            // PRE-POST-LOGIN AREA
            public string loginButtonWeb { get; set; }
            /// <summary>
            /// Address stored as plain text and not validated here; opening it is left to the
            /// caller.
            /// </summary>
            public string loginActionButtonUrl { get; set; }
            public string accediButtonLabel { get; set; }
            public string registratiButtonLabel { get; set; }
            public string notRegisteredLabel { get; set; }
            public string downLogoLabel { get; set; }
            public string footerSupportoLabel { get; set; }
            public string registrationInnerPage { get; set; }
            public string registrationInnerPageSubtitle { get; set; }
            public string subtitleCredenzialiErrate { get; set; }

        }

        /// <summary>
        /// Platform-specific biometric prompt texts: Android has a title and a description, iOS
        /// only a description.
        /// </summary>
        public class Biometric
        {

            public string titleAndroid { get; set; }
            public string descriptionAndroid { get; set; }
            public string descriptioniOS { get; set; }

        }

        // Profilo unico
        public class ProfiloUnico
        {

            /// <summary>
            /// Three texts for the deletion screen and its thank-you page; each stays null when
            /// absent.
            /// </summary>
            public string titleElimina { get; set; }
            public string subtitleElimina { get; set; }
            public string subtitleThankYouPage { get; set; }
        }

        // PROSPECT
        public class Prospect
        {
            /// <summary>
            /// The pageSi and pageNo members each hold a title and subtitle for one of the two
            /// result pages; every member is plain text.
            /// </summary>
            public string title { get; set; }
            public string subtitle { get; set; }
            public string subtitle2 { get; set; }
            public string firstButton { get; set; }
            public string secondButton { get; set; }
            public string scopriTitle { get; set; }
            public string scopriSubtitle { get; set; }
            public string pageSititle { get; set; }
            public string pageSiSubtitle { get; set; }
            public string pageNotitle { get; set; }
            public string pageNoSubtitle { get; set; }

        }


        /// <summary>
        /// Support-area texts grouped by situation, such as chat, VoIP, disservice, overtime and
        /// logout alerts, plus the voipEnabled switch. Every text is a plain string with no
        /// default.
        /// </summary>
        public class Supporto
        {
            public string pageTitle { get; set; }
            public string pageSubtitle { get; set; }
            public string pageDescription { get; set; }
            public string domandeFrequentiTitle { get; set; }

            /// <summary>
            /// The 2G support texts sit beside the general ones and do not depend on them.
            /// </summary>
            public string supporto2GHeaderList { get; set; }
            public string domandeFrequentiSubTitle { get; set; }
            public string chatTitle { get; set; }
            public string chatSubTitle { get; set; }
            public string chiamaciTitle { get; set; }
            public string chiamciSubTitle { get; set; }
            public string scriviciSubTitle { get; set; }
            public string altriCanaliTitle { get; set; }
            public string altriCanaliSubTitle { get; set; }
            public string spazioEvvanixTitle { get; set; }
            public string spazioEvvanixSubTitle { get; set; }
            public string entraInContattoHeader { get; set; }
            public string vieniATrovarciHeader { get; set; }
            public string snodoLiveChatTitlePage { get; set; }
            public string snodoLiveChatCtaAvviaChatLabel { get; set; }
            public string snodoLiveChatCtaSupportoLabel { get; set; }
            /// <summary>
            /// The URL is stored as text here; Link also defines key_altri_canali for the links
            /// map, and nothing in this class ties the two together.
            /// </summary>
            public string altriCanaliURL { get; set; }
            public string chatAgentsNotAvailableKopTitle { get; set; }
            public string chatAgentsNotAvailableKopDescription { get; set; }
            public string chatAgentsNotAvailableKopFirstCtaLabel { get; set; }
            public string chatAgentsNotAvailableKopSecondCtaLabel { get; set; }


            //dissService
            public string firstLabelButtonDisserviceChat { get; set; }
            public string secondLabelButtonDisserviceChat { get; set; }

            //Chat/Voip Overtime
            public string chatNotAvailableKopOvertimeTitle { get; set; }
            public string chatNotAvailableKopOvertimeDescription { get; set; }

            //chatVoipdisservice
            public string chatNotAvailableKopDisserviceTitle { get; set; }
            public string chatNotAvailableKopDisserviceDescription { get; set; }

            //If chat active and Logout
            public string logoutAlertTitleChatActive { get; set; }
            public string logoutAlertDescriptionChatActive { get; set; }
            public string logoutAlertFirstButtonChatActive { get; set; }
            public string logoutAlertSecondButtonChatActive { get; set; }

            //IF VOIP Active and Logout
            public string alertActiveVoipTitle { get; set; }
            public string alertActiveVoipDescription { get; set; }
            public string alertActiveVoipFirstButton { get; set; }
            public string alertActiveVoipSecondButton { get; set; }

            //chatOvertimeKop
            public string chatOvertimeKopTitle { get; set; }
            public string chatOvertimeDescription { get; set; }
            public string chatOvertimeFirstCtaLabel { get; set; }
            public string chatOvertimeSecondCtaLabel { get; set; }

            //react
            public string chatAgentsNotAvailableKopReactTitle { get; set; }
            public string chatAgentsNotAvailableKopReactDescription { get; set; }
            public string chatAgentsNotAvailableKopReactFirstCtaLabel { get; set; }
            public string chatAgentsNotAvailableKopReactSecondCtaLabel { get; set; }
            /// <summary>
            /// The two DisablePreLoginChat labels and the default info message texts sit under the
            /// react heading only by their position in the class.
            /// </summary>
            public string firstLabelButtonDisablePreLoginChat { get; set; }
            public string secondLabelButtonDisablePreLoginChat { get; set; }
            public string infoMessageChatTitleDefault { get; set; }
            public string infoMessageChatBodyDefault { get; set; }

            //system
            public string alertActiveChatTitle { get; set; }
            public string alertActiveChatDescription { get; set; }
            public string alertActiveChatFirstButton { get; set; }

            //started process logout alert
            public string logoutAlertTitleVoipActive { get; set; }
            public string logoutAlertDescriptionVoipActive { get; set; }
            public string logoutAlertFirstButtonVoipActive { get; set; }
            public string logoutAlertSecondButtonVoipActive { get; set; }

            /// <summary>
            /// Flag delle chat voip abilitata.
            /// </summary>
            public bool voipEnabled { get; set; }

            /// <summary>
            /// The last pair of 2G support view texts; like every member here, it is null when the
            /// JSON leaves it out.
            /// </summary>
            public string supporto2gViewTitle { get; set; }

            public string supporto2gViewDescription { get; set; }

        }

        /// <summary>
        /// Texts for the react page and for its exit alert with two buttons.
        /// </summary>
        public class ReactFibra
        {
            public string titlePage { get; set; }
            public string titlePageAlertExit { get; set; }
            public string subTitlePageAlertExit { get; set; }
            public string firstButton { get; set; }
            public string secondButton { get; set; }

        }

        /// <summary>
        /// Texts for username and password recovery, plus two result-code maps that link each
        /// returned code to a title, description and flags in RecoveryAccessDataResultCode.
        /// </summary>
        public class RecoveryAccessData
        {
            public string recoveryUsernameSubTitle { get; set; }
            public string recoveryUsernameSubtitleNotMigrated { get; set; }
            public string recoveryUSernameDescriptionNotMigratedUser { get; set; }
            public string modifyEmailSubtileThroughNumber { get; set; }
            public string modifyEmailSubtileThroughEmail { get; set; }
            public string insertNewEmailTitle { get; set; }
            public string recoveryAccessDataTYPTitle { get; set; }
            public string recoveryUsernameTYPDescription { get; set; }
            public string recoveryUsernameTYPDescriptionPostLogin { get; set; }
            public string recoveryPasswordTYPDescription { get; set; }
            public string recoveryPasswordTYPDescriptionPostLogin { get; set; }
            public string recoveryAccessDataTYPButton { get; set; }
            public string recoveryAccessDataTYPButtonPostLogin { get; set; }
            public string recoveryAccessDataKOButton { get; set; }
            public string recoveryUsernameEmailExist { get; set; }
            public string recoveryUsernamePhoneNumberExist { get; set; }
            public string recoveryUsernameTelephoneDescription { get; set; }
            /// <summary>
            /// Phone prefixes as strings in JSON order; null when absent.
            /// </summary>
            public List<string> recoveryUsernamePrefix { get; set; }
            public string recoveryUsernameCFNotRecoveredError { get; set; }
            public string recoveryPasswordUserNotMigratedTitleTYP { get; set; }
            public string recoveryPasswordUserNotMigratedDescriptionTYP { get; set; }
            public string recoveryPasswordUserNotMigratedButtonTYP { get; set; }
            /// <summary>
            /// Keyed by the result code as text; a code with no entry simply has no configured
            /// message here.
            /// </summary>
            public Dictionary<string, AppConfig.RecoveryAccessDataResultCode>
                                    recoveryUsernameResultCode { get; set; }
            public Dictionary<string, AppConfig.RecoveryAccessDataResultCode>
                                    recoveryPasswordResultCode { get; set; }
            public string descriptionUsernamePage { get; set; }
            public string descriptionOtpVerifyPage { get; set; }
            public string errorUsernameNotExists { get; set; }
            public string errorUsernamePhoneNumberNotExists { get; set; }
            public string errorPhoneNotExists { get; set; }
        }

        /// <summary>
        /// One result-code entry: title, description, a mandatory flag and a message named for
        /// analytics. mandatory reads false when the JSON omits it.
        /// </summary>
        public class RecoveryAccessDataResultCode
        {
            public string titolo { get; set; }
            public string descrizione { get; set; }
            public bool mandatory { get; set; }
            public string analyticsMessage { get; set; }
        }

        /// <summary>
        /// Thank-you page texts, with ...InnescoOK and ...InnescoKO pairs of title and description
        /// and separate button and buttonKO labels.
        /// </summary>
        public class TYPageFibra
        {
            public string button { get; set; }
            public string buttonKO { get; set; }
            public string title { get; set; }
            public string descNonPresente { get; set; }
            public string descAttivazione { get; set; }
            public string titleInnescoOK { get; set; }
            public string descInnescoOK { get; set; }
            public string titleInnescoKO { get; set; }
            public string descInnescoKO { get; set; }
        }

        /// <summary>
        /// Lead form texts: privacy and consent wording, and a title and description for each of
        /// three pages, numbered 1 to 3 in the member names.
        /// </summary>
        public class LeadConfFibra
        {
            public string privacy { get; set; }
            public string accetto { get; set; }
            public string nonAccetto { get; set; }
            public string consenso { get; set; }
            public string title { get; set; }
            public string button { get; set; }
            public string titlePag1 { get; set; }
            public string titlePag2 { get; set; }
            public string titlePag3 { get; set; }
            public string descPage1 { get; set; }
            public string descPage2 { get; set; }
            public string descPage3 { get; set; }
            public string titlePrivacy { get; set; }
            public string buttonPrivacy { get; set; }
        }

        /// <summary>
        /// Coverage-check form texts plus minChars, an int that is 0 when the JSON omits it; any
        /// use of it as a limit happens outside this class.
        /// </summary>
        public class VerificaCoperturaFibra
        {
            public int minChars { get; set; }
            public string button { get; set; }
            public string title { get; set; }
            public string titlePag { get; set; }
            public string subTitlePag { get; set; }
            public string footer { get; set; }
            public string titleComune { get; set; }
            public string hintComune { get; set; }
            public string titleIndirizzo { get; set; }
            public string hintIndirizzo { get; set; }
            public string titleNumero { get; set; }
            public string hintNumero { get; set; }

        }

        /// <summary>
        /// Redirect page texts with three numbered points and two buttons.
        /// </summary>
        public class RedirectFibra
        {
            public string title { get; set; }
            public string titlePag { get; set; }
            public string buttonAccedi { get; set; }
            public string buttonHome { get; set; }
            public string header { get; set; }
            public string footer { get; set; }
            public string point1 { get; set; }
            public string point2 { get; set; }
            public string point3 { get; set; }

        }

        /// <summary>
        /// Supply-list texts with separate titles for no supplies, a single activated supply and
        /// all activated, plus the card layout in CardFornituraFibra.
        /// </summary>
        public class fibraFornitureConf
        {
            public string descrizioneFibra { get; set; }
            public string dettaglioFibra { get; set; }
            public string button { get; set; }
            public string title { get; set; }
            public string title_attiva_forniture { get; set; }
            public string title_unica_attivata { get; set; }
            public string title_tutte_attivate { get; set; }
            public string title_nessuna_fornitura { get; set; }

            public CardFornituraFibra cardFornitura { get; set; }

        }

        /// <summary>
        /// Card labels plus three colors held as strings for the available, unavailable and active
        /// states; no parsing or format check happens here.
        /// </summary>
        public class CardFornituraFibra
        {
            public string titleIndirizzo { get; set; }
            public string titleNumeroCliente { get; set; }
            public string titleCopertura { get; set; }
            public string titleAttivazione { get; set; }
            public string titleDisponibile { get; set; }
            public string titleNonDisponibile { get; set; }
            public string titleFibraAttiva { get; set; }
            public string colorDisponibile { get; set; }
            public string colorNonDisponibile { get; set; }
            public string colorAttiva { get; set; }
        }

        /// <summary>
        /// Banner texts and image references, all kept as unparsed strings.
        /// </summary>
        public class BannerFibra
        {
            public string title { get; set; }
            public string desc { get; set; }
            public string imgBackground { get; set; }
            public string img { get; set; }
        }

        /// <summary>
        /// Preview texts, button labels and images; fornitureButtonVisibility reads false when
        /// omitted.
        /// </summary>
        public class PreviewFibra
        {
            public string title { get; set; }
            public string desc { get; set; }
            public string fornitureButton { get; set; }
            public bool fornitureButtonVisibility { get; set; }
            public string indirizzoButton { get; set; }
            public string img { get; set; }

            public string imgBackground { get; set; }
            /// <summary>
            /// This offerte is a list of OffertaFibra, while EvvanixEnergiaApp.offerte with the
            /// same JSON name is a map of Prodotto. The two sit at different levels of the JSON, so
            /// they do not clash.
            /// </summary>
            [JsonProperty("offerte")]
            public List<OffertaFibra> offerte { get; set; }

        }

        public class OffertaFibra
        {
            public string title { get; set; }
            public string desc { get; set; }
            public string img { get; set; }
            public string imgBackground { get; set; }

        }


        /// <summary>
        /// Three switches enable the support form parameters in general, for simple params and for
        /// scrivici; the string members hold a value for each form field.
        /// </summary>
        public class FormSupporto
        {
            public bool supportFormParametersEnabled { get; set; }
            public bool supportFormParametersSimpleParamsEnabled { get; set; }

            public bool supportFormParametersScriviciEnabled { get; set; }
            public string formSO { get; set; }

            public string formDeviceType { get; set; }

            public string formUsername { get; set; }

            public string formCF { get; set; }

            public string channel { get; set; }

            public string formPrelogin { get; set; }

            public string formPostLogin { get; set; }

        }

        /// <summary>
        /// Subscription texts and nested sections, plus eight Key_ properties whose private backing
        /// fields start with fixed key strings. A JSON member of the same name replaces the
        /// default; otherwise the default stays.
        /// </summary>
        public class Subscription
        {
            /// <summary>
            /// The getter and setter only forward to a private field so that the field can carry an
            /// initial value, which behaves like an auto-property with an initializer.
            /// </summary>
            public string Key_descrizioneDettaglioRicevuta { get { return this._Key_descrizioneDettaglioRicevuta; } set { this._Key_descrizioneDettaglioRicevuta = value; } }
            public string Key_titoloButtonPaga { get { return this._Key_titoloButtonPaga; } set { this._Key_titoloButtonPaga = value; } }
            public string Key_titoloHeaderDettaglio { get { return this._Key_titoloHeaderDettaglio; } set { this._Key_titoloHeaderDettaglio = value; } }
            public string Key_titoloSfdcEmailRecapitoRicevute { get { return this._Key_titoloSfdcEmailRecapitoRicevute; } set { this._Key_titoloSfdcEmailRecapitoRicevute = value; } }
            public string Key_descrizioneRicevutaOverlayErrore { get { return this.key_descrizioneRicevutaOverlayErrore; } set { this.key_descrizioneRicevutaOverlayErrore = value; } }
            public string Key_titoloRicevutaOverlayErrore { get { return this.key_titoloRicevutaOverlayErrore; } set { this.key_titoloRicevutaOverlayErrore = value; } }
            public string Key_labelUpdateCircularChart { get { return this.key_labelUpdateCircularChart; } set { this.key_labelUpdateCircularChart = value; } }
            public string Key_labelPianoAttivoInfo { get { return this.key_labelPianoAttivoInfo; } set { this.key_labelPianoAttivoInfo = value; } }

            /// <summary>
            /// Readonly and initialized inline, so unlike the Key_ properties above it cannot be
            /// reassigned after construction.
            /// </summary>
            public readonly string key_labelPianoAttivoInfoDetails = "labelPianoAttivoInfoDetails";
            public string offertaAttiva { get; set; }
            public string eBoxSection { get; set; }
            public string storicoPianiDescription { get; set; }
            public string listaPianiDescription { get; set; }
            public string storicoEBoxDescription { get; set; }

            public string inUpdateData { get; set; }
            public string notAvailableData { get; set; }
            public string notAvailableDataSplit { get; set; }
            public string dinamycEbox { get; set; }
            public string montlhyUpdate { get; set; }
            public string sectionCircularConsumption { get; set; }
            public string eboxDescriptionCell { get; set; }
            public string totalEbox { get; set; }
            public string totalEboxSubtitle { get; set; }
            public string storicoEboxMovementDescription { get; set; }
            public string warningSogliaEbox { get; set; }
            public AppConfig.InfoGrafico infoGrafico { get; set; }
            public AppConfig.InfoEbox infoEbox { get; set; }
            public AppConfig.AggiornamentoEbox aggiornamentoEbox { get; set; }
            public AppConfig.InfoBollette infoBollette { get; set; }
            public AppConfig.InfoConsumiSubscription infoConsumiSubscription { get; set; }
            public AppConfig.ConfermaCambioPiano confermaCambioPiano { get; set; }
            public AppConfig.ListaCambioPiano listaCambioPiano { get; set; }
            public AppConfig.EmptyHistoryPlan emptyHistoryPlan { get; set; }
            public AppConfig.ListaArchivioEbox listaArchivioEbox { get; set; }

            public AppConfig.DettaglioGrafico dettaglioGrafico { get; set; }
            public AppConfig.DettaglioPiano dettaglioPiano { get; set; }
            public AppConfig.TYPConfermaPiano typConfermaPiano { get; set; }

            /// <summary>
            /// Entries keyed by string, each shaped as a ConsumiSubscription; lookups into it
            /// happen outside this class.
            /// </summary>
            public Dictionary<string, ConsumiSubscription> consumiSubscriptionSoglia { get; set; }

            /// <summary>
            /// A free-form string map with no fixed keys defined here.
            /// </summary>
            public Dictionary<string, string> strings { get; set; }

            public string placeholderPushNotification { get; set; }

            /// <summary>
            /// Defaults for the Key_ properties above; each holds its property name without the
            /// prefix, for example titoloButtonPaga.
            /// </summary>
            private string _Key_descrizioneDettaglioRicevuta = "descrizioneDettaglioRicevuta";
            private string _Key_titoloButtonPaga = "titoloButtonPaga";
            private string _Key_titoloHeaderDettaglio = "titoloHeaderDettaglio";
            private string _Key_titoloSfdcEmailRecapitoRicevute = "titoloSfdcEmailRecapitoRicevute";
            private string key_descrizioneRicevutaOverlayErrore = "descrizioneRicevutaOverlayErrore";
            private string key_titoloRicevutaOverlayErrore = "titoloRicevutaOverlayErrore";
            private string key_labelUpdateCircularChart = "labelUpdateCircularChart";
            private string key_labelPianoAttivoInfo = "labelPianoAttivoInfo";
        }

        /// <summary>
        /// Consumption section texts, visibility switches, gradient colors as strings and the
        /// overlay in Consumi2GOverlay; the bools read false when omitted.
        /// </summary>
        public class Consumi2G
        {
            public string consumi2GSection { get; set; }
            public string descrizioneConsumi { get; set; }
            public string novitaConsumi { get; set; }
            public bool novitaConsumiVisibility { get; set; }
            public string titoloDettaglioConsumiMese { get; set; }
            public string descrizioneDettaglioConsumiMese { get; set; }
            public string titoloPopupInformativa { get; set; }
            public string descrizionePopupInformativa { get; set; }
            public string consumoMeseRiepilogo { get; set; }
            public string kwhLabel { get; set; }
            public string dataAggiornamentoConsumi { get; set; }
            public string descrizioneGraficoMese { get; set; }
            public string ctaDettaglioOrario { get; set; }
            public string ctaDettaglioOrarioUnderLine { get; set; }
            public string ctaDettaglioMese { get; set; }
            public string ctaDettaglioMeseUnderLine { get; set; }
            public string titleCalendarView { get; set; }
            public string descriptionCalendarView { get; set; }
            public string descrizioneGraficoDatiElaborazioneMese { get; set; }
            public string realLegendView { get; set; }
            public string estimatedLegendView { get; set; }
            public string descrizioneGraficoConsultazioneNonDisponibileMese { get; set; }
            public string notAvailableConsumptionSectionTitle { get; set; }
            public string inUpdateData { get; set; }
            public string notAvailableData { get; set; }
            public string nonAvailableConsumption { get; set; }
            public string hourGraphDescription { get; set; }
            public string hourLabel { get; set; }
            public string consumoGiornoRiepilogo { get; set; }
            public AppConfig.Consumi2GOverlay consumi2GOverlay { get; set; }
            /// <summary>
            /// cardVisibility reads false when the JSON omits it; the gradient values that follow
            /// are color strings kept unparsed.
            /// </summary>
            public bool cardVisibility { get; set; }
            public string cardDescription { get; set; }
            public string cardCTA { get; set; }
            public string gradientStart { get; set; }
            public string gradientEnd { get; set; }
            public string cardTitle { get; set; }
            public string consumi2GAlertTitle { get; set; }
            public string consumi2GAlertDescription { get; set; }
            public string consumi2GAlertCTA { get; set; }

        }
        /// <summary>
        /// Overlay with a closed flag, a section title, three titled items, a footer and an eventID
        /// string.
        /// </summary>
        public class Consumi2GOverlay
        {
            public bool isClosed { get; set; }
            public string titleSection { get; set; }
            public string titleFirstItem { get; set; }
            public string desciptionFirstItem { get; set; }
            public string titleSecondItem { get; set; }
            public string descriptionSecondItem { get; set; }
            public string titleThirdItem { get; set; }
            public string descriptionThirdItem { get; set; }
            public string footerMessage { get; set; }
            public string eventID { get; set; }


        }

        /// <summary>
        /// This and the following small classes each hold only a title and a description; they
        /// differ only in where Subscription places them.
        /// </summary>
        public class InfoGrafico
        {
            public string title { get; set; }
            public string description { get; set; }
        }

        public class InfoEbox
        {
            public string title { get; set; }
            public string description { get; set; }
        }

        public class AggiornamentoEbox
        {
            public string title { get; set; }
            public string description { get; set; }
        }

        public class InfoConsumiSubscription
        {
            public string title { get; set; }
            public string description { get; set; }
        }
        public class InfoBollette
        {
            public string title { get; set; }
            public string description { get; set; }
        }

        public class ConfermaCambioPiano
        {
            public string title { get; set; }
            public string description { get; set; }
        }


        public class ListaCambioPiano
        {
            public string title { get; set; }
            public string description { get; set; }
        }
        public class EmptyHistoryPlan
        {
            public string title { get; set; }
            public string description { get; set; }
        }

        public class ListaArchivioEbox
        {
            public string title { get; set; }
            public string description { get; set; }
        }

        public class DettaglioGrafico
        {
            public string title { get; set; }
            public string description { get; set; }
        }

        public class DettaglioPiano
        {
            public string title { get; set; }
            public string description { get; set; }
        }

        public class TYPConfermaPiano
        {
            public string title { get; set; }
            public string description { get; set; }
        }


        /// <summary>
        /// Functionalità dinamiche disservizio per la reservation calendar;
        /// </summary>
        public class FunzionalitaDinamiche : AppConfig.OreFreeSettings
        {
            /// <summary>
            /// Abilit il disservizio item.
            /// </summary>
            /// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
            public bool enable { get; set; }

            /// <summary>
            /// Serving title recovery for genric alert.
            /// </summary>
            /// <value>The title.</value>
            public string title { get; set; }

            /// <summary>
            /// Serving message recovery for genric alert.
            /// </summary>
            /// <value>The message.</value>
            public string msg { get; set; }

            /// <summary>
            /// service label button text
            /// </summary>
            /// <value>The message.</value>
            public string button { get; set; }

            /// <summary>
            /// List of user that can continue to use the reservation.
            /// </summary>
            /// <value>The list walid walid users.</value>
            public List<String> whitelist { get; set; }
        }

        /// <summary>
        /// Info message reserving settign for a reserving functionality.
        /// </summary>
        public class OreFreeSettings
        {
            /// <summary>
            /// Label config map
            /// </summary>
            /// <value>The label.</value>
            public Dictionary<string, AppConfig.Label> label { get; set; }

            /// <summary>
            /// Indica se è abilitato l'eventuale verifica su oreFree
            /// </summary>
            /// <value>The label.</value>
            public bool reserve { get; set; }
        }

        /// <summary>
        /// Model per la gestone delle label.
        /// </summary>
        public class Label
        {
            /// <summary>
            /// Gets or sets the identificativo.
            /// </summary>
            /// <value>The key.</value>
            public String key { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="T:NewLoyalty.Models.AppConfig.Label"/> is hidden.
            /// </summary>
            /// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
            public bool hidden { get; set; }

            /// <summary>
            /// Gets or sets the description.
            /// </summary>
            /// <value>The desc.</value>
            public String desc { get; set; }

            /// <summary>
            /// Gets or sets the color of the hex.
            /// </summary>
            /// <value>The color.</value>
            public String color { get; set; }
        }

        /// <summary>
        /// Novita object.
        /// </summary>
        /// <value>The novita.</value>
        public class Novita
        {
            /// <summary>
            /// A dictionary of novita models
            /// </summary>
            /// <value>The novita.</value>
            public Dictionary<String, Flag> novita { get; set; }

            /// <summary>
            /// Static, so one value is shared across the whole process; assigning it changes the
            /// key for every caller.
            /// </summary>
            public static string KeyQrcode { get { return _KeyQrcode; } set { _KeyQrcode = value; } }

            /// <summary>
            /// Default key text, changed only through KeyQrcode.
            /// </summary>
            private static String _KeyQrcode = "qrcode";

            /// <summary>
            /// Returns true only when the configured novita map has an entry for key whose title
            /// equals desc exactly; the entry's enable flag plays no part. For example, an entry
            /// qrcode with title v2 gives true for (qrcode, v2) and false for (qrcode, V2) or when
            /// the title is missing.
            /// </summary>
            public static Boolean IsVisibleNovita(String key, string desc)
            {
                // Reads the session configuration without null-conditionals, so a null AppConfig
                // or app throws NullReferenceException here; only a null map is handled.
                if (SessionManager.Instance.AppConfig.app.novita != null)
                {
                    AppConfig.Flag result = null;
                    // A null key makes Dictionary.TryGetValue throw ArgumentNullException, and
                    // nothing here catches it.
                    SessionManager.Instance.AppConfig.app.novita.TryGetValue(key, out result);
                    // Ordinal, case-sensitive comparison; a null desc gives false because
                    // Equals(null) is false for a non-null string.
                    return result?.title != null && result.title.Equals(desc);
                }
                return false;
            }
        }

        /// <summary>
        /// Model delle novit.
        /// </summary>
        public class Flag
        {
            /// <summary>
            /// Gets or sets a value indicating whether this novit  abilitata.
            /// </summary>
            /// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
            public bool enable { get; set; }

            /// <summary>
            /// Gets or sets the title.
            /// </summary>
            /// <value>The title</value>
            public string title { get; set; }



        }

        /// <summary>
        /// Wraps a map of Question by string key; EvvanixEnergiaApp.questions holds the same kind
        /// of map directly.
        /// </summary>
        public class Questions
        {
            public Dictionary<String, Question> question { get; set; }
        }

        /// <summary>
        /// A question entry with display flags: hidden, loop, and numberSee, an int that is 0 when
        /// omitted; nothing here enforces any limit from it.
        /// </summary>
        public class Question
        {
            public string question { get; set; }
            public string title { get; set; }
            public bool hidden { get; set; }
            public bool loop { get; set; }
            public int numberSee { get; set; }
            public string button { get; set; }
            public string id_question { get; set; }
        }

        /// <summary>
        /// Names the keys of the links map and reads them through GetUrl.
        /// </summary>
        public class Link
        {
            /// <summary>
            /// Each constant is the exact JSON key that GetUrl looks up.
            /// </summary>
            public const string key_altri_canali = "altriCanali";

            public const string key_chiamata_voip = "chiamataVoip";

            public const string key_domande_frequenti = "domandiFrequenti";

            public const string key_Fibra_area_Clienti = "areaClientiMyenel";

            public const string key_Fibra_spazio_Evvanix = "spazioEvvanix";

            public const string key_Fibra_privacy_Fibra = "privacyFibra";

            public const string key_infoPrivacyRegistrazione = "infoPrivacyRegistrazione";

            public const string key_condizioniGeneraliRegistrazione = "condizioniGeneraliRegistrazione";

            public const string key_terminiEcondizioniAccount = "terminiEcondizioniAccount";

            public const string key_infoPrivacyAccount = "infoPrivacyAccount";

            public const string key_terminiEcondizioniLeadACaldo = "terminiEcondizioniLeadACaldo";

            public const string key_salesForceEnvSvil = "salesForceEnvSvil";

            public const string key_salesForceEnvColl = "salesForceEnvColl";

            public const string key_salesForceEnvProd = "salesForceEnvProd";

            public const string key_webViewBaseUrlEnvSvil = "webViewBaseUrlEnvSvil";

            public const string key_webViewBaseUrlEnvColl = "webViewBaseUrlEnvColl";

            public const string key_webViewBaseUrlEnvProd = "webViewBaseUrlEnvProd";

            public const string key_scopriLoyalty = "scopriLoyalty";

            public const string key_regolamentoLoyalty = "regolamentoLoyalty";

            public const string key_regolamentoLoyaltyPdf = "regolamentoLoyaltyPdf";

            public const string key_utenteNonIscrivibileLoyalty = "utenteNonIscrivibileLoyalty";

            public const string key_passwordDimenticata = "passwordDimenticata";

            public const string key_DTM_JS_PATH_PROD = "DTM_JS_PATH_PROD";

            public const string key_DTM_JS_PATH_COLL = "DTM_JS_PATH_COLL";

            public const string key_nonRiescoAdAccedere = "nonRiescoAdAccedere";

            public const string key_scrivici = "scrivici";

            public const string key_scriviciMessenger = "scriviciMessenger";

            public const string key_trovaci = "trovaci";

            public const string key_webServiceUrlEnvSvil = "webServiceUrlEnvSvil";

            public const string key_webServiceUrlEnvDev = "webServiceUrlEnvDev";

            public const string key_webServiceUrlEnvColl = "webServiceUrlEnvColl";

            /// <summary>
            /// The value is not always the constant name minus its prefix; this one holds
            /// ServiceUrlEnvProd, so the JSON key has to match the value, not the name.
            /// </summary>
            public const string key_webServiceUrlEnvProd = "ServiceUrlEnvProd";

            public const string key_webServiceUrlWebEnvSvil = "ServiceUrlWebEnvSvil";

            public const string key_webServiceUrlWebEnvDev = "ServiceUrlWebEnvDev";

            public const string key_webServiceUrlWebEnvProd = "ServiceUrlWebEnvProd";

            public const string key_mostraPrenotazioneUrl = "mostraPrenotazioneUrl";

            public const string key_regolamentoMGM = "regolamentoMGM";

            /// <summary>
            /// The regex keys return pattern text from the same links map as a plain string;
            /// compiling it is up to the caller.
            /// </summary>
            public const string key_regexCF = "regexCF";

            public const string key_regexPhoneNumber = "regexPhoneNumber";

            public const string key_regexPhoneNumberNew = "regexPhoneNumberNew";

            public const string key_regexPhoneNumberRecoverPassword = "regexPhoneNumberRecoverPassword";

            public const string key_regexUsernameEmail = "regexUsernameEmail";

            public const string key_new_regexUsernameEmail = "new_regexUsernameEmail";

            public const string key_salesforce_coll = "salesforceColl";

            public const string key_salesforce_prod = "salesforceProd";

            public const string key_salesforce_coll_android = "salesforceCollAndroid";

            public const string key_salesforce_prod_android = "salesforceProdAndroid";

            public const string key_regexClientNumberStrongAuth = "regexClientNumberStrongAuth";

            public const string key_regexContractNumberStrongAuth = "regexContractNumberStrongAuth";

            public const string key_labelFasciaBase = "labelFasciaBase";

            public const string key_labelCardOreFree = "labelCardOreFree";

            public const string key_labelDetailFornituraOreFree = "labelDetailForniturareFree";

            public const string key_labelDetailGestioneOreFree = "labelDetailGestioneOreFree";

            public const string key_chat = "chatUrl";

            public const string key_eumetra = "eumetraUrl";

            public const string key_scopriOfferta = "scopriOfferta";

            /// <summary>
            /// Returns the value stored under key in the session's links map, or null when the
            /// configuration, app, map or key is missing or the map is empty. With visitorAppend
            /// true, a found non-empty value is passed through the analytics manager's
            /// VisitorAppend and that result is returned; pass false to get the stored string
            /// unchanged.
            /// </summary>
            public static string GetUrl(string key, bool visitorAppend = true)
            {
                string result = null;
                // The null-conditionals mean a missing configuration gives null instead of
                // throwing, unlike Novita.IsVisibleNovita.
                var links = SessionManager.Instance.AppConfig?.app?.links;
                // An empty map is treated the same as no map.
                if (links != null && links.Count > 0)
                {
                    // A missing key leaves result null; a null key makes TryGetValue throw
                    // ArgumentNullException, which is not caught here.
                    links.TryGetValue(key, out result);
                    // The single & evaluates both operands, with the same outcome as &&. An empty
                    // stored value is returned as empty without going through VisitorAppend.
                    if (!string.IsNullOrEmpty(result) & visitorAppend)
                    {
                        result = ServiceBoot.Instance.GetAnalyticsManager.VisitorAppend(result);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// FAQ object.
        /// </summary>
        /// <value>The faq.</value>
        public class FAQ
        {
            /// <summary>
            /// The JSON member novita lands on isVisibleNovita, so the C# name differs from the
            /// JSON name.
            /// </summary>
            [JsonProperty("novita")]
            public bool isVisibleNovita { get; set; }
            public string title { get; set; }
            /// <summary>
            /// Get-only with fixed text, so deserialization never sets it; every FAQ returns the
            /// same value.
            /// </summary>
            public string titleNovita { get { return "NOVITA'"; } }
            public List<FaqDetail> faqDetail { get; set; }
            /// <summary>
            /// Hidden and isPreLogin both read false when omitted.
            /// </summary>
            public bool Hidden { get; set; }

            /// <summary>
            /// FAQ disponibili pre Login.
            /// </summary>
            public bool isPreLogin { get; set; }
        }

        /// <summary>
        /// A single question-and-answer row; resetService reads false when omitted.
        /// </summary>
        public class FaqDetail
        {
            /// <summary>
            /// Gets or sets the title.
            /// </summary>
            /// <value>The title.</value>
            public string title { get; set; }
            /// <summary>
            /// Gets or sets the description.
            /// </summary>
            /// <value>The description.</value>
            public string description { get; set; }
            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="T:NewLoyalty.Models.AppConfig.FaqDetail"/> reset service.
            /// </summary>
            /// <value><c>true</c> if reset service; otherwise, <c>false</c>.</value>
            public bool resetService { get; set; }
        }

        /////////////////
        // MODELLO DELLA PAGINA TYP E ACCOUNT TYP
        /////////////////
        public class Account
        {
            /// <summary>
            /// Two lists of chiave/valore pairs; Professione and TipologiaDiFamiglia have the same
            /// shape but are distinct types.
            /// </summary>
            public List<Professione> Professione { get; set; }
            public List<TipologiaDiFamiglia> TipologiaDiFamiglia { get; set; }
        }

        public class Professione
        {
            public string chiave { get; set; }
            public string valore { get; set; }
        }

        public class TipologiaDiFamiglia
        {
            public string chiave { get; set; }
            public string valore { get; set; }
        }
        ////////////////
        /// "app |  timeline"
        ////////////////
        public class Timeline
        {
            [JsonProperty("Famiglia1")]
            public List<SectionStatoDiAttivazione> Famiglia1 { get; set; }
            [JsonProperty("Famiglia2")]
            public List<SectionStatoDiAttivazione> Famiglia2 { get; set; }
            /// <summary>
            /// The attribute applies to Famiglia3 despite the blank line between them; all three
            /// lists use fixed JSON names.
            /// </summary>
            [JsonProperty("Famiglia3")]

            public List<SectionStatoDiAttivazione> Famiglia3 { get; set; }
        }

        /// <summary>
        /// Codici errori model.
        /// </summary>
        public class CodiciErrori
        {
            /// <summary>
            /// Redirect to store cod error list
            /// </summary>
            public List<String> redirectToStore { get; set; }
        }

        ////////////
        /// "app |  tour"
        ////////////
        public class Tour
        {
            /// <summary>
            /// A tour switch and three numbered steps, each a title and description.
            /// </summary>
            public bool tourEnabled { get; set; }
            public string titoloStep1 { get; set; }
            public string descrStep1 { get; set; }
            public string titoloStep2 { get; set; }
            public string descrStep2 { get; set; }
            public string titoloStep3 { get; set; }
            public string descrStep3 { get; set; }
        }

        /// <summary>
        /// A subtitle and a list of Promo entries kept in JSON order.
        /// </summary>
        public class ProspectCommercialPromo
        {

            public string sottotitolo { get; set; }

            public List<Promo> listaPromo { get; set; }
        }

        /// <summary>
        /// Promo card content with CTA, CTA_label and CTA_value as separate strings and colors held
        /// as strings; no value is parsed here.
        /// </summary>
        public class Promo
        {

            public string categoria { get; set; }

            public string titolo { get; set; }

            public string sottotitolo { get; set; }

            public string descrizioneOfferta { get; set; }

            public string urlImmagine { get; set; }

            public string CTA { get; set; }

            public string CTA_label { get; set; }

            public string CTA_value { get; set; }

            public string titleColor { get; set; }

            public string subTitleColor { get; set; }

            public string descriptionColor { get; set; }

            public string bgColor { get; set; }
        }

        ////////////
        /// "app |  loyalty"
        ////////////
        public class Loyalty
        {
            /// <summary>
            /// Loyalty texts for the call CTA, the not-allowed case and two registration steps.
            /// </summary>
            public string callCTALabel { get; set; }
            public string callCTA { get; set; }
            public string subscriptionNotAllowedTitle { get; set; }
            public string subscriptionNotAllowedText { get; set; }
            public string loyaltyRegistrationTitleStep1 { get; set; }
            public string loyaltyRegistrationDescriptionStep1 { get; set; }
            public string loyaltyRegistrationTitleStep2 { get; set; }
            public string loyaltyRegistrationDescriptionStep2 { get; set; }
            public string loyaltyRegistrationCtaLabelStep2 { get; set; }
        }

        /// <summary>
        /// Rating model.
        /// </summary>
        public class Rating
        {
            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="AppConfig.Rating"/> is enabled.
            /// </summary>
            /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
            public bool enabled { get; set; }

            /// <summary>
            /// Gets or sets a num max promp.
            /// </summary>
            /// <value>The number max prompt.</value>
            public int numMaxLanci { get; set; }

            /// <summary>
            /// Gets or sets the number max day.
            /// </summary>
            /// <value>The number max day after promp close.</value>
            public int numMaxGiorni { get; set; }

        }

        /// <summary>
        /// Independent per-feature switches split by platform in their names; each reads false when
        /// omitted, and the iOS and Android sets do not mirror each other one for one.
        /// </summary>
        public class InAppReview
        {
            public bool oreFreeiOS { get; set; }
            public bool oreFreeAndroid { get; set; }
            public bool autoletturaiOS { get; set; }
            public bool autoletturaAndroid { get; set; }
            public bool jakalaiOS { get; set; }
            public bool solrivexAndroid { get; set; }
            public bool pagamentoiOS { get; set; }
            public bool pagamentoAndroid { get; set; }
            public bool pagamentoQrCodeiOS { get; set; }
            public bool pagamentoQrCodeAndroid { get; set; }
            public bool consumi2GIOS { get; set; }
            public bool consumi2GAndroid { get; set; }
        }

        /// <summary>
        /// A product with a name, title, description and a listino map of Listino entries keyed by
        /// string.
        /// </summary>
        public class Prodotto
        {
            public string Nome { get; set; }
            public string Titolo { get; set; }
            public string Desc { get; set; }
            public Dictionary<String, Listino> listino { get; set; }
        }

        public class Listino
        {
            public string Nome { get; set; }
            public string Titolo { get; set; }
            public string Desc { get; set; }
        }


        /// <summary>
        /// Disservice model.
        /// </summary>
        public class Functionality
        {
            /// <summary>
            /// Gets or sets a value indicating whether this instance is closed.
            /// </summary>
            /// <value><c>true</c> if this instance is closed; otherwise, <c>false</c>.</value>
            public bool isClosed { get; set; }

            /// <summary>
            /// Canale di assistance visibile 
            /// </summary>
            /// <value><c>true</c> if the support channel is visible; otherwise, <c>false</c>.</value>
            public bool isVisibleSupport { get; set; }

            /// <summary>
            /// Gets or sets the title message.
            /// </summary>
            /// <value>The title message.</value>
            public string titleMessage { get; set; }

            /// <summary>
            /// Gets or sets the body message.
            /// </summary>
            /// <value>The body message.</value>
            public string bodyMessage { get; set; }

            /// <summary>
            /// Gets or sets the footer message.
            /// </summary>
            /// <value>The footer message.</value>
            public string footerMessage { get; set; }

            /// <summary>
            /// eventID and urlImgMessage are plain strings carried with the entry for callers to
            /// read.
            /// </summary>
            public string eventID { get; set; }

            public string urlImgMessage { get; set; }

            /// <summary>
            /// Gets the value for key.
            /// </summary>
            /// <param name="key">Key.</param>
            /// <param name="title">Title.</param>
            /// <param name="body">Body.</param>
            /// <param name="isDisservice">If set to <c>true</c> is disservice.</param>
            /// <param name="functionality">Functionality.</param>
            public static void GetValueForKey(string key, out string title, out string body, out Boolean isDisservice, out AppConfig.Functionality functionality)
            {
                // All outputs are reset first, so every path leaves them defined, including the
                // exception path: null texts, false and no entry.
                title = null;
                body = null;
                isDisservice = false;
                functionality = null;
                try
                {
                    // Throws NullReferenceException if AppConfig or app is null; the catch below
                    // records that case separately.
                    var result = SessionManager.Instance.AppConfig.app.disservice;
                    // Picks the first key, in the map's enumeration order, whose lower-cased text
                    // contains the lower-cased search key. Matching is by substring, so searching
                    // autolettura also finds a key named AutoLetturaApp, and a short key can
                    // resolve to a longer one when several contain it.
                    var filteredKye = result?.Keys?.Where(keyTmp => keyTmp.ToLower().Contains(key.ToLower())).FirstOrDefault();
                    // Falls back to the key as passed when no key contains it, so the lookup below
                    // still runs on the original text.
                    key = string.IsNullOrEmpty(filteredKye) ? key : filteredKye;
                    // With a null key the lookup throws whenever the map exists, and the catch
                    // turns that into the reset outputs.
                    if (result != null && result.ContainsKey(key))
                    {
                        // functionality receives the stored object itself, not a copy, so any
                        // change a caller makes to it reaches the shared configuration.
                        result.TryGetValue(key, out functionality);
                        if (functionality != null)
                        {
                            title = functionality.titleMessage;
                            body = functionality.bodyMessage;
                            // isDisservice mirrors isClosed; the entry's other members are left
                            // for callers to read through functionality.
                            isDisservice = functionality.isClosed;
                        }

                    }
                }
                catch (Exception exception)
                {
                    // Logs the exception, then records the key and either the configuration
                    // version or the fact that AppConfig was null in the crash log.
                    Logger.Log(exception);
                    try
                    {
                        ServiceBoot.Instance.GetCrashLytics.Log("GetValueForKey " + key);
                        if (SessionManager.Instance.AppConfig != null)
                        {
                            // Can itself throw if app is null; the inner catch then logs the
                            // original exception again rather than the new one.
                            ServiceBoot.Instance.GetCrashLytics.Log("GetValueForKey " + SessionManager.Instance.AppConfig.app.versionNumber.ToString());
                        }
                        else
                        {
                            ServiceBoot.Instance.GetCrashLytics.Log("GetValueForKey AppConfig null");
                        }
                    }
                    catch (Exception)
                    {
                        Logger.Log(exception);
                    }
                }
                // The fallback texts apply only when the entry is closed, and an open entry keeps
                // a null title or body. For example, isClosed true with an empty titleMessage
                // gives the title Attenzione plus the default body text.
                if (isDisservice)
                {
                    title = string.IsNullOrEmpty(title) ? "Attenzione" : title;
                    body = string.IsNullOrEmpty(body) ? "Siamo spiacenti ma il servizio non è attualmente disponibile" : body;
                }
            }

            /// <summary>
            /// Recovery of the object Disservice messages
            /// </summary>
            /// <returns>The object Disservice.</returns>
            /// <param name="value">Key.</param>
            public static AppConfig.Functionality DisserviceRecoveryObj(string value)
            {

                string title;
                string body;
                Boolean isDisservice;
                Functionality functionality;
                // The value is lower-cased before the lookup; a null value throws
                // NullReferenceException here, outside any try.
                GetValueForKey(value.ToLower(), out title, out body, out isDisservice, out functionality);
                var tuple = Tuple.Create(title, body);

                // For a whitelisted session, isClosed is set to false on the object held in the
                // configuration map. Every later lookup of that entry, including through
                // GetValueForKey, then sees it open.
                if (functionality != null && SessionManager.Instance.IsWhiteListed)
                {
                    functionality.isClosed = false;
                }
                // Null when no entry matched.
                return functionality;
            }

            /// <summary>
            /// Recovery of the object PushNoficiationOverlay messages
            /// </summary>
            /// <returns>The object PushNoficiationOverlay.</returns>
            /// <param name="value">Key.</param>
            public static AppConfig.Functionality PushNoficiationOverlayRecoveryObj(string value)
            {

                string title;
                string body;
                Boolean isDisservice;
                Functionality functionality;
                // Same lookup, whitelist rule and shared-object update as DisserviceRecoveryObj;
                // only the method name differs.
                GetValueForKey(value.ToLower(), out title, out body, out isDisservice, out functionality);
                var tuple = Tuple.Create(title, body);

                if (functionality != null && SessionManager.Instance.IsWhiteListed)
                {
                    functionality.isClosed = false;
                }
                return functionality;
            }


            /// <summary>
            /// Returns whether the feature named by value is closed for this session, and when
            /// isShow is true also shows an alert for the closed state. Whitelisted sessions always
            /// get false and see no alert.
            /// </summary>
            public static Boolean DisserviceControlAndWarning(string value, bool isShow = true, EventHandler eventHandlerSupport = null)
            {

                string title;
                string body;
                Boolean isDisservice;
                Functionality functionality;
                Boolean isVisibleSupport = false;
                // The lower-cased key is kept in _ so the second lookup below uses the same text.
                var _ = value.ToLower();
                GetValueForKey(_, out title, out body, out isDisservice, out functionality);
                // Built after GetValueForKey, so for closed entries it already carries the
                // Attenzione and default body fallbacks.
                var tuple = Tuple.Create(title, body);
                // Whitelisting overrides only the local result here; unlike DisserviceRecoveryObj,
                // this method leaves the stored entry alone.
                if (SessionManager.Instance.IsWhiteListed)
                {
                    isDisservice = false;
                }
                if (isDisservice && isShow)
                {
                    // Repeats the lookup to read isVisibleSupport. Since isDisservice is true, the
                    // first lookup found an entry, and the same key finds it again.
                    isVisibleSupport = DisserviceRecoveryObj(_).isVisibleSupport;
                    // The alert uses the Chiudi label and shows the support option when the entry
                    // allows it; eventHandlerSupport is passed on as given, possibly null.
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.CustomError(tuple.Item1, tuple.Item2, "Chiudi", isVisibleSupport), null, null, eventHandlerSupport);

                }
                // With isShow false the caller gets only the flag and must handle the closed case
                // itself.
                return isDisservice;
            }
        }


        /// <summary>
        /// Parametri di configurazione della pagina dedicata allo strong auth
        /// </summary>
        public class StrongAuth
        {
            /// <summary>
            /// Titolo principale della pagina
            /// </summary>
            public string strongAuthTitle { get; set; }

            /// <summary>
            /// Descrizione della pagina
            /// </summary>
            public string strongAuthDescription { get; set; }

            /// <summary>
            /// Label relativa al numero contratto
            /// </summary>
            public string strongAuthContractNumberLabel { get; set; }

            /// <summary>
            /// Messaggio di errore per il numero contratto
            /// </summary>
            public string strongAuthContractNumberError { get; set; }

            /// <summary>
            /// Label relativa al numero cliente
            /// </summary>
            public string strongAuthClientNumberLabel { get; set; }

            /// <summary>
            /// Messsaggio di errore caratteri per il numero cliente
            /// </summary>
            public string strongAuthClientNumberOnlyNumberError { get; set; }

            /// <summary>
            /// Messaggio di errore campo numero cliente obbligatorio
            /// </summary>
            public string strongAuthClientNumberLengthError { get; set; }

            /// <summary>
            /// CTA della sezione dedicata al numero cliente
            /// </summary>
            public string strongAuthClientNumberCTA { get; set; }

            /// <summary>
            /// Titolo della pop up info per il numero contratto
            /// </summary>
            public string strongAuthContractNumberPopupTitle { get; set; }

            /// <summary>
            /// Descrizione della pop up info per il numero contratto
            /// </summary>
            public string strongAuthContractNumberPopupDescription { get; set; }

            /// <summary>
            /// Call to action della pop up info per il numero contratto
            /// </summary>
            public string strongAuthContractNumberPopupCTA { get; set; }

            /// <summary>
            /// Titolo della pop up info per il numero cliente
            /// </summary>
            public string strongAuthClientNumberPopupTitle { get; set; }

            /// <summary>
            /// Descrizione della pop up info per il numero cliente
            /// </summary>
            public string strongAuthClientNumberPopupDescription { get; set; }

            /// <summary>
            /// Call to action della pop up info per il numero cliente
            /// </summary>
            public string strongAuthClientNumberPopupCTA { get; set; }

            /// <summary>
            /// Label della CTA chiudi delle due pop up
            /// </summary>
            public string strongAuthCloseButton { get; set; }

        }


    }
}
