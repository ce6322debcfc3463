// Stand-in for the supplier's backend: the home after log-in (the customer's supply cards, personal data,
// banners and loyalty membership, payment state per account, the amounts of the last bills, fibre activation
// tracking, contacts, push notifications with their read state, the cache clear of pull-to-refresh, the
// abandoned-payment trace and the in-app survey answers).
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Backend
{
    public partial class Customer
    {
        /// <summary>
        /// Not a loyalty member yet but allowed to enrol (member "0" in the visore).
        /// </summary>
        public bool Enrollable { get; set; }
        public JsonObject Anagrafica { get; set; }
        public JsonObject Contatti { get; set; }
        public List<JsonObject> Banners { get; set; } = new List<JsonObject>();
        public List<Push> Pushes { get; set; } = new List<Push>();
        /// <summary>
        /// Survey answers (id of the survey → answer) and NBA responses (cdTreatment → response type).
        /// </summary>
        public Dictionary<string, string> SurveyAnswers { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> NbaResponses { get; set; } = new Dictionary<string, string>();
    }

    public partial class Supply
    {
        public string ContoContrattuale { get; set; }
        public List<Bill> Bills { get; set; } = new List<Bill>();
        /// <summary>
        /// Every other field of the supply in data.json is the card as the app reads it (alias, stato, ...).
        /// </summary>
        [JsonExtensionData] public Dictionary<string, object> Card { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// A field of the card as text; null when the card has none.
        /// </summary>
        public string CardText(string field) => Card.TryGetValue(field, out var value) ? value?.ToString() : null;
    }

    public partial class Bill
    {
        public string NumeroDocumento { get; set; }
        public string TipoDocumento { get; set; }
        public string DataEmissione { get; set; }
        public string DataScadenza { get; set; }
        /// <summary>
        /// The billing period and the consumption billed in it.
        /// </summary>
        public string PeriodoDa { get; set; }
        public string PeriodoA { get; set; }
        public decimal Consumo { get; set; }
        public decimal Importo { get; set; }
        public decimal Residuo { get; set; }
        public string Stato { get; set; }
    }

    /// <summary>
    /// A notification as the app's GetPushListModelResponse.Notification reads it, plus its state.
    /// </summary>
    public partial class Push
    {
        public int PushId { get; set; }
        public string TipoNotifica { get; set; }
        public string TipoCodifica { get; set; }
        public string CdTreatment { get; set; }
        public string TitoloNotifica { get; set; }
        public string DescrizioneNotifica { get; set; }
        public string CodiceFornitura { get; set; }
        public string ContoContrattuale { get; set; }
        public string NumeroDocumento { get; set; }
        public string DataInserimento { get; set; }
        public string LinkDinamico1 { get; set; }
        public bool IsRead { get; set; }
        public bool IsDeleted { get; set; }
    }

    public partial class State
    {
        static readonly byte[] CryptKey = RandomNumberGenerator.GetBytes(32);

        /// <summary>
        /// The backend's own encryption of a value handed to the supplier's web pages (base64 of IV + AES-CBC).
        /// </summary>
        public static string Encrypt(string value) => Convert.ToBase64String(Cipher(value));

        /// <summary>
        /// Encrypt as base64url: safe to append to an address.
        /// </summary>
        public static string EncryptForUrl(string value) => Base64Url(Cipher(value));

        /// <summary>
        /// IV + AES-CBC under the backend's key, with a fresh IV.
        /// </summary>
        static byte[] Cipher(string value)
        {
            using var aes = Aes.Create();
            aes.Key = CryptKey;
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value ?? ""), aes.IV);
            return aes.IV.Concat(cipher).ToArray();
        }
    }

    public static class HomeEndpoints
    {
        public static void Map(WebApplication app, State state)
        {
            // FornitureInteractor.GetCards (CardRequest {appVer}): the customer's supplies as cards.
            app.MapPost(Gateway.App("supply", "v3/getcards"), (HttpRequest request) =>
                Gateway.ForCustomer(request, state, customer => Gateway.Ok(new JsonObject
                {
                    ["cards"] = new JsonArray(customer.Supplies.Select(s => SubscriptionEndpoints.CardJson(state, s)).ToArray()),
                    ["today"] = DateTime.Today.ToString("yyyyMMdd")
                })));

            // BackgroundRequest.GetStaticAnagrafica (DatiAnagraficiRequest {appVer}).
            app.MapPost(Gateway.App("authentication", "v1/getanagrafica"), (HttpRequest request) =>
                Gateway.ForCustomer(request, state, customer =>
                {
                    var data = customer.Anagrafica?.DeepClone().AsObject() ?? new JsonObject();
                    data["name"] = customer.FirstName;
                    data["surname"] = customer.LastName;
                    data["cf"] = customer.Cf;
                    return Gateway.Ok(data);
                }));

            // BackgroundGetVisore (GetVisoreRequest {appVer}): the home banners and the loyalty membership
            // ("1" member, "0" may enrol, "N" not found), with the ids the banner pages receive encrypted.
            app.MapPost(Gateway.App("utility", "v1/getvisore"), (HttpRequest request) =>
                Gateway.ForCustomer(request, state, customer => Gateway.Ok(new JsonObject
                {
                    ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    ["entityList"] = new JsonObject
                    {
                        ["member"] = customer.Loyalty ? "1" : customer.Enrollable ? "0" : "N",
                        ["banners"] = new JsonArray(customer.Banners.Select(b => b.DeepClone()).ToArray()),
                        ["accountIdCrypt"] = State.Encrypt(customer.EvvanixId),
                        ["userUPNCrypt"] = State.Encrypt(customer.UserUPN)
                    }
                })));

            // InteractorCouponBenvenuto.GetContact (GetContactModelRequest {appVer}): contacts and consents.
            app.MapPost(Gateway.App("profile", "v1/getcontattiinfo"), (HttpRequest request) =>
                Gateway.ForCustomer(request, state, customer =>
                {
                    var contatti = customer.Contatti?.DeepClone().AsObject() ?? new JsonObject();
                    contatti["email"] = customer.Email;
                    contatti["telefonoCellulare"] = customer.Phone;
                    return Gateway.Ok(new JsonObject { ["contatti"] = contatti });
                }));

            // InteractorServiziStatoConti.StatoForniture (RequestStatoFornitura {inputList[{businessPartner,
            // contoContrattuale[]}], cf}): the payment state of each account asked for, from its bills.
            app.MapPost(Gateway.Web("pag", "v1/sap/statoFornitura"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var accounts = (await Gateway.Body(request))["inputList"]?.AsArray().SelectMany(i => i["contoContrattuale"]?.AsArray() ?? new JsonArray())
                    .Select(c => c?.GetValue<string>()).ToHashSet() ?? new HashSet<string>();
                var stati = new JsonArray();
                foreach (var supply in customer.Supplies.Where(s => accounts.Contains(s.ContoContrattuale)))
                {
                    var payable = supply.Bills.Where(b => b.Residuo > 0).ToList();
                    string stato = payable.Count == 0 ? "regolare"
                        : payable.Any(b => string.CompareOrdinal(b.Scade, DateTime.Today.ToString("yyyy-MM-dd")) < 0) ? "non regolare" : "da pagare";
                    stati.Add(new JsonObject { ["statoPagamentoFornitura"] = stato, ["contoContrattuale"] = supply.ContoContrattuale,
                        ["numeroFatture"] = payable.Count(b => b.Rate == null), ["numeroRate"] = payable.Sum(b => b.Rate?.Count(r => r.Residuo > 0) ?? 0) });
                }
                return Gateway.Ok(new JsonObject { ["statoFornitura"] = stati });
            });

            // InteractorServiziStatoConti.GraficoImporti (GraphRequest {idAccount = codiceFornitura}): the
            // last bills of the supply with their period, consumption and amount, newest first.
            app.MapPost(Gateway.App("utility", "v1/invoices"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                string code = Gateway.Text(await Gateway.Data(request), "idAccount");
                var supply = customer.Supplies.FirstOrDefault(s => s.CodiceFornitura == code);
                if (supply == null)
                {
                    return Gateway.Fail("1", "KO", "Fornitura non trovata.");
                }
                var fatture = new JsonArray(supply.Bills.OrderByDescending(b => b.DataEmissione).Select(b => (JsonNode)new JsonObject
                {
                    ["cdFattura"] = b.NumeroDocumento, ["tipoFattura"] = b.TipoDocumento, ["dataFattura"] = b.DataEmissione,
                    ["datastart"] = b.PeriodoDa?.Replace("-", ""), ["datastop"] = b.PeriodoA?.Replace("-", ""),
                    ["consumiCiclo"] = b.Consumo.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    ["totalePostTax"] = b.Importo.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)
                }).ToArray());
                return Gateway.Ok(new JsonObject { ["codiceAccount"] = supply.CodiceFornitura, ["commodity"] = supply.Commodity, ["fatture"] = fatture });
            });

            // InteractorFibra.FibraTracking: the activation steps of the customer's fibre supplies.
            app.MapPost(Gateway.App("utility", "v1/trackfibraapp"), (HttpRequest request) =>
                Gateway.ForCustomer(request, state, customer => Gateway.Ok(new JsonObject
                {
                    ["provisioning"] = new JsonArray(customer.Supplies.SelectMany(s => (s.Card.TryGetValue("provisioning", out var steps) ? JsonNode.Parse(steps.ToString()).AsArray() : new JsonArray())
                        .Select(step => { var node = step.DeepClone(); node["numeroUtente"] = s.CodiceFornitura; return node; })).ToArray())
                })));

            // PushInteractor.GetPushList (GetPushListModelRequest {pushList[{pushId, isRead, isDeleted}],
            // tipoCodifica}): marks the notifications sent as read or deleted, then lists the customer's
            // notifications of that kind (UNREAD: not read yet; ALL or empty: every one).
            app.MapPost(Gateway.App("feintegration", "v2/getpushlist"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var data = await Gateway.Data(request);
                foreach (var item in data["pushList"]?.AsArray() ?? new JsonArray())
                {
                    var push = customer.Pushes.FirstOrDefault(p => p.PushId == (int?)item?["pushId"]);
                    if (push != null)
                    {
                        push.IsRead |= (int?)item["isRead"] == 1;
                        push.IsDeleted |= (int?)item["isDeleted"] == 1;
                    }
                }
                string kind = Gateway.Text(data, "tipoCodifica") ?? "ALL";
                var list = customer.Pushes.Where(p => !p.IsDeleted && (kind == "ALL" || (kind == "UNREAD" ? !p.IsRead : p.TipoCodifica == kind)));
                return Gateway.Ok(new { pushNotificationList = list });
            });

            // PushInteractor.TrackingNBA ({cdTreatment, responseType, responseDateTime}).
            app.MapPost(Gateway.App("utility", "v1/trackingnba"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var data = await Gateway.Data(request);
                string treatment = Gateway.Text(data, "cdTreatment");
                if (treatment == null)
                {
                    return Gateway.Missing("cdTreatment");
                }
                customer.NbaResponses[treatment] = Gateway.Text(data, "responseType") ?? "";
                return Gateway.Ok(null);
            });

            // EliminaCacheForRateizzaEPullToRefresch: the web cache of the customer's accounts is dropped;
            // this backend keeps none, so every next read is fresh.
            app.MapGet(Gateway.Web("pag", "v1/sap/clear"), (HttpRequest request) =>
                Gateway.ForCustomer(request, state, customer => Gateway.Ok(null)));

            // SiaInteractor.TracciaAnnullamentoSia (AnnullaOperazioneSiaRequest, plain): a payment (idPagamento) or a
            // direct debit (numeroOrdine) left open is traced as abandoned: the gateway settles nothing more for it.
            app.MapPost(Gateway.Web("payment", "v1/payDomWrong"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var body = await Gateway.Body(request);
                string id = Gateway.Text(body, "idPagamento") ?? Gateway.Text(body, "numeroOrdine");
                if (id == null)
                {
                    return Gateway.Missing("idPagamento");
                }
                state.Abandon(id);
                app.Logger.LogInformation("payment {Id} of {Customer} abandoned", id, customer.UserUPN);
                return Gateway.OkNested(new JsonObject { ["idPagamento"] = id });
            });

            // QuestionInteractor.SendVote: events[{tableName "digital_survey", json {ID_SURVEY, ANSWER, ...}}].
            app.MapPost("/msa/app/event/v1/send", async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                foreach (var e in (await Gateway.Data(request))["events"]?.AsArray() ?? new JsonArray())
                {
                    var answer = JsonNode.Parse((string)e?["json"] ?? "{}");
                    string survey = (string)answer?["ID_SURVEY"];
                    if (survey == null || (string)e["tableName"] != "digital_survey")
                    {
                        return Gateway.Missing("ID_SURVEY");
                    }
                    customer.SurveyAnswers[survey] = (string)answer["ANSWER"];
                    app.Logger.LogInformation("survey {Survey} answered {Answer} by {Customer}", survey, (string)answer["ANSWER"], customer.UserUPN);
                }
                return Gateway.Ok(new JsonObject { ["member"] = customer.UserUPN });
            });
        }
    }
}
