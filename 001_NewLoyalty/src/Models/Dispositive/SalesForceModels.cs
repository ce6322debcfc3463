/*
 * Models exchanged with the Salesforce web view. SalesForceContainer and SalesForceContainerMGM
 * carry user, supply and process data, plus header settings for the view. Each constructor starts
 * a new process by writing a fresh GUID into the session IdProcesso. The Config* methods fill the
 * fields one flow needs, and some also build a tracking model for it. The smaller classes map
 * tracking, Cognos timing and log payloads.
 */
using System;
using Newtonsoft.Json;
using NewLoyalty.Managers;
using NewLoyalty.Helper;
using NewLoyalty.Models.Rest;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Enumerators.Dispositive;
namespace NewLoyalty.Models.Dispositive
{
    /// <summary>
    /// Wraps the Message object stored under the "MESSAGE" JSON key.
    /// </summary>
    public class MessageJson
    {
        [JsonProperty("MESSAGE")]
        public Message message { get; set; }
    }
    /// <summary>
    /// Tracking payload fields for the hosted page; names match the JSON property names as written.
    /// </summary>
    public class Tracking
    {
        public string LIVELLO2 { get; set; }
        public string LIVELLO3 { get; set; }
        public string NOME_DISPOSITIVA { get; set; }
        public string AZIONE_TRACK { get; set; }
        public string FORNITURA { get; set; }
    }
    /// <summary>
    /// Carries the service outcome description and the step's start and end times as strings.
    /// </summary>
    public class TrackingCognos
    {
        public string DESCRIZIONE_ESITO_SERVIZIO { get; set; }
        public string DATA_INIZIO_STEP { get; set; }
        public string DATA_FINE_STEP { get; set; }
    }
    /// <summary>
    /// Log entry sent from the Salesforce page, holding its content and type.
    /// </summary>
    public class LogSFDC
    {
        public string CONTENT { get; set; }
        public string TYPE { get; set; }
    }
    /// <summary>
    /// Main container for the hosted page. TokenSFDC matches the property that the page template's
    /// initContainer reads from the parsed container.
    /// </summary>
    public class SalesForceContainer
    {
        public SFWebViewSettings SFWebViewSettings { get; set; }
        public GetDispositivesConfResponse getDispConfResponse { get; set; }
        public int idDispositiva { get; set; }
        public string idProcesso { get; set; }
        public string idUtente { get; set; }
        public string TokenSFDC { get; set; }
        public string emailUtente { get; set; }
        public string fornitura { get; set; }
        public string emailAnag { get; set; }
        public string cellAnag { get; set; }
        public string idReferente { get; set; }
        public string gammaProd { get; set; }
        public string tipoOp { get; set; }
        public string alias { get; set; }
		public bool contoTerzi { get; set; }
		public string Canale { get; set; }
		public string Sottocanale { get; set; }
		public string CfUtente { get; set; }
		public string TokenApplicativo { get; set; }
		public string VisitorId { get; set; }
		public TrackingModel trackingModel { get; set; }
		/// <summary>
		/// Each construction replaces the session's IdProcesso, so only the latest container shares
		/// its idProcesso with the session.
		/// </summary>
		public SalesForceContainer(int idDispositiva, SFWebViewSettings SFWebViewSettings)
        {
            this.idDispositiva = idDispositiva;
            this.SFWebViewSettings = SFWebViewSettings;
            SessionManager.Instance.IdProcesso = Guid.NewGuid();
            idProcesso = SessionManager.Instance.IdProcesso.ToString();
			// Dispositive id 2 uses the session e-mail, or the shared setting "Login_user_email"
			// when that is null. Every other id uses the session Username.
			emailUtente = idDispositiva != 2 ?  SessionManager.Instance.Username
                : (SessionManager.Instance.UserEmail ?? ServiceBoot.Instance.GetShareSettings.GetString("Login_user_email", true));
			// Analytics user identifier, captured once when the container is built.
			VisitorId = ServiceBoot.Instance.GetAnalyticsManager.GetUserIdentifier();
        }
			
		/// <summary>
		/// Sets channel, subchannel, tax code and an optional application token; the token defaults
		/// to an empty string.
		/// </summary>
		public void ConfigMgm(string canale,string  sottocanale,string  cfUtente,string tokenApplicativo = "")
		{
			this.Canale = canale;
			this.Sottocanale = sottocanale;
			this.TokenApplicativo = tokenApplicativo;
			this.CfUtente = cfUtente;
		}

		/// <summary>
		/// contoTerzi selects AUTOLETTURA_CONTO_TERZI instead of NONE as the
		/// tracking CTA.
		/// </summary>
		public void ConfigAutoread(string fornitura,bool contoTerzi = false)
		{
			this.fornitura = fornitura;
			this.contoTerzi = contoTerzi;
			// Autoread tracking is always in section MYEE, page AUTOLETTURA, with an empty final
			// argument.
			this.trackingModel = new TrackingModel (TrackingModel.SectionEnum.MYEE,TrackingModel.PageName.AUTOLETTURA,(contoTerzi ? TrackingModel.CTA.AUTOLETTURA_CONTO_TERZI : TrackingModel.CTA.NONE),"");
		}
        /// <summary>
        /// Stores the contact data and configuration response; the caller supplies the tracking
        /// model.
        /// </summary>
        public void ConfigContact(string emailAnagrafica, string cellAnagrafica, GetDispositivesConfResponse getDispConfResponse, TrackingModel trackingModel) 
        {
			this.emailAnag = emailAnagrafica;
			this.cellAnag = cellAnagrafica;
			this.getDispConfResponse = getDispConfResponse;
			this.trackingModel = trackingModel;
        }

		/// <summary>
		/// Payment-method flow: supply, operation type and a caller-built tracking model.
		/// </summary>
		public void ConfigModalPagamento(string fornitura,string tipoOperazione, TrackingModel trackingModel) 
        {
			this.fornitura = fornitura;
			this.tipoOp = tipoOperazione;
			this.trackingModel = trackingModel;
        }

        /// <summary>
        /// Web-bill flow: sets supply, operation, contacts, configuration response and tracking in
        /// one call.
        /// </summary>
        public void ConfigBollettaWeb(string fornitura,string emailAnagrafica, string cellulareAnagrafica,  string tipoOperazione, GetDispositivesConfResponse getDispConfResponse, TrackingModel trackingModel) 
        {
            this.fornitura = fornitura;
			this.tipoOp = tipoOperazione;
			this.emailAnag = emailAnagrafica;
			this.cellAnag = cellulareAnagrafica;
			this.getDispConfResponse = getDispConfResponse;
			this.trackingModel = trackingModel;
        }

		/// <summary>
		/// Bill correction flow, tracked under FORNITURE/RETTIFICA with no CTA.
		/// </summary>
		public void ConfigRettificaBolletta(string fornitura)
		{
			this.fornitura = fornitura;
			this.trackingModel = new TrackingModel (TrackingModel.SectionEnum.FORNITURE,TrackingModel.PageName.RETTIFICA,TrackingModel.CTA.NONE,"");
		}

		/// <summary>
		/// Instalment flow, tracked under FORNITURE/RATEIZZA with no CTA.
		/// </summary>
		public void ConfigRateizzaBolletta(string fornitura)
		{
			this.fornitura = fornitura;
			this.trackingModel = new TrackingModel (TrackingModel.SectionEnum.FORNITURE,TrackingModel.PageName.RATEIZZA,TrackingModel.CTA.NONE,"");

		}
		/// <summary>
		/// Receipt e-mail change flow, tracked under FORNITURE/RICEVUTAWEB with no CTA.
		/// </summary>
		public void ConfigModificaEmailRecapitoRicevuta(string fornitura)
		{
			this.fornitura = fornitura;
			this.trackingModel = new TrackingModel (TrackingModel.SectionEnum.FORNITURE,TrackingModel.PageName.RICEVUTAWEB,TrackingModel.CTA.NONE,"");

		}

		/// <summary>
		/// Lists every property except contoTerzi and trackingModel.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[SalesForceContainer: SFWebViewSettings={0}, getDispConfResponse={1}, idDispositiva={2}, idProcesso={3}, idUtente={4}, TokenSFDC={5}, emailUtente={6}, fornitura={7}, emailAnag={8}, cellAnag={9}, idReferente={10}, gammaProd={11}, tipoOp={12}, alias={13}, Canale={14}, Sottocanale={15}, CfUtente={16}, TokenApplicativo={17}, VisitorId={18}]", SFWebViewSettings, getDispConfResponse, idDispositiva, idProcesso, idUtente, TokenSFDC, emailUtente, fornitura, emailAnag, cellAnag, idReferente, gammaProd, tipoOp, alias, Canale, Sottocanale, CfUtente, TokenApplicativo, VisitorId);
		}
    }
    /// <summary>
    /// Variant container whose constructor takes all supply and contact fields at once instead of
    /// through Config* calls.
    /// </summary>
    public class SalesForceContainerMGM
    {
        public int idDispositiva { get; set; }
        public SFWebViewSettings SFWebViewSettings { get; set; }
        public string idProcesso { get; set; }
        public string idUtente { get; set; }
        public string TokenSFDC { get; set; }
        public string emailUtente { get; set; }
        public string fornitura { get; set; }
        public string emailAnag { get; set; }
        public string cellAnag { get; set; }
        public string idReferente { get; set; }
        public string gammaProd { get; set; }
        public string tipoOp { get; set; }
        public string alias { get; set; }
        public string adobeVisitorID { get; set; }
		public string Canale { get; set; }
		public string Sottocanale { get; set; }
		public string CfUtente { get; set; }
		public string TokenApplicativo { get; set; }
        public GetDispositivesConfResponse getDispConfResponse { get; set; }
        /// <summary>
        /// Also overwrites the session IdProcesso. emailUtente always comes from the session
        /// Username, and getDispConfResponse is optional.
        /// </summary>
        public SalesForceContainerMGM(int idDispositiva, SFWebViewSettings SFWebViewSettings, string fornitura, string emailAnag, string cellAnag, string idReferente, string gammaProd, string tipoOp, string alias, GetDispositivesConfResponse getDispConfResponse = null)
        {
            this.idDispositiva = idDispositiva;
            this.SFWebViewSettings = SFWebViewSettings;
            this.fornitura = fornitura;
            SessionManager.Instance.IdProcesso = Guid.NewGuid();
            idProcesso = SessionManager.Instance.IdProcesso.ToString();
            emailUtente = SessionManager.Instance.Username;
            this.emailAnag = emailAnag;
            this.cellAnag = cellAnag;
            this.idReferente = idReferente;
            this.gammaProd = gammaProd;
            this.tipoOp = tipoOp;
            this.alias = alias;
            // Starts with an empty token rather than null.
            this.TokenSFDC = string.Empty;
			this.getDispConfResponse = getDispConfResponse;
        }
        public override string ToString()
        {
            return string.Format("[SalesForceContainer: idDispositiva={0}, SFWebViewSettings={1}, idProcesso={2}, idUtente={3}, TokenSFDC={4}, emailUtente={5}, fornitura={6}, emailAnag={7}, cellAnag={8}, idReferente={9}, gammaProd={10}, tipoOp={11}, alias={12}, getDispConfResponse={13}]", idDispositiva, SFWebViewSettings, idProcesso, idUtente, TokenSFDC, emailUtente, fornitura, emailAnag, cellAnag, idReferente, gammaProd, tipoOp, alias, getDispConfResponse);
        }
    }
    /// <summary>
    /// Header colour and title for the web view screen that hosts the page.
    /// </summary>
    public class SFWebViewSettings
    {
        public SectionColor headerColor { get; set; }

        public string headerTitle { get; set; }

        public SFWebViewSettings(SectionColor headerColor, string headerTitle)
        {
            this.headerColor = headerColor;
            this.headerTitle = headerTitle;
        }
    }
	
}
