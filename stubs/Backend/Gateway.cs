// Stand-in for the supplier's backend: the gateway conventions the app's Connector expects
// (paths, the status/data envelope, the request body, the Bearer session).
using System.Text.Json.Nodes;

namespace Backend
{
    public static class Gateway
    {
        /// <summary>
        /// "App" calls: the app runs on the Prod pointer, so HelperConnector adds "/r3".
        /// </summary>
        public static string App(string microservice, string url) => "/msa/app/r3/" + microservice + "/" + url;

        /// <summary>
        /// Calls whose url carries the "gestione web" marker.
        /// </summary>
        public static string Web(string microservice, string url) => "/msa/web/" + microservice + "/" + url;

        /// <summary>
        /// Calls whose url carries the "gestione 2g" marker (smart meter, Ore Free, subscription).
        /// </summary>
        public static string TwoG(string microservice, string url) => "/msa/2g-ind/api/" + microservice + "/" + url;

        /// <summary>
        /// Calls whose url carries the "gestione unique id" marker.
        /// </summary>
        public static string UniqueId(string microservice, string url) => "/msa/enelid/" + microservice + "/" + url;

        /// <summary>
        /// Calls the Connector sends to "/msa" without "app" (v1/generaToken, the ORDER_FIBRA_WITH_DASH service).
        /// </summary>
        public static string Special(string microservice, string url) => "/msa/" + microservice + "/" + url;

        /// <summary>
        /// The answer BaseResponse.IsResponseSuccess accepts; data must not be null.
        /// </summary>
        public static IResult Ok(object data) => Envelope("0", "OK", "SUCCESS", data ?? new JsonObject());

        /// <summary>
        /// Ok for response types that carry their own "data" member (LegacyResponse, Consents, ...).
        /// </summary>
        public static IResult OkNested(object data) => Ok(new JsonObject { ["data"] = Node(data) });

        /// <summary>
        /// Always HTTP 200: the Connector reads the status only from a 2xx body. The esito picks the
        /// app's handling (ErrorModel.ManagementResponse): AUT01 wrong credentials, GEN10 expired
        /// session, CHK02 update from the store, anything else shows descrizione.
        /// </summary>
        public static IResult Fail(string codice, string esito, string descrizione, object data = null) => Envelope(codice, esito, descrizione, data);

        public static IResult Expired() => Fail("1", "GEN10", "La sessione è scaduta: accedi di nuovo.");

        public static IResult Missing(string field) => Fail("1", "GEN01", "Dato obbligatorio mancante: " + field + ".");

        static IResult Envelope(string codice, string esito, string descrizione, object data)
        {
            var status = new JsonObject { ["codice"] = codice, ["esito"] = esito, ["descrizione"] = descrizione };
            return Results.Text(new JsonObject { ["status"] = status, ["data"] = Node(data) }.ToJsonString(State.Json), "application/json", System.Text.Encoding.UTF8);
        }

        static JsonNode Node(object data) => data == null ? null : data as JsonNode ?? System.Text.Json.JsonSerializer.SerializeToNode(data, State.Json);

        /// <summary>
        /// The "data" object of a posted HerokuBaseRequest-style body; empty when absent.
        /// </summary>
        public static async Task<JsonObject> Data(HttpRequest request)
        {
            try
            {
                var body = await JsonNode.ParseAsync(request.Body);
                return body?["data"] as JsonObject ?? new JsonObject();
            }
            catch (System.Text.Json.JsonException)
            {
                return new JsonObject();
            }
        }

        /// <summary>
        /// The whole posted body (web calls send their request plain, not inside "data"); empty when absent.
        /// </summary>
        public static async Task<JsonObject> Body(HttpRequest request)
        {
            try
            {
                return await JsonNode.ParseAsync(request.Body) as JsonObject ?? new JsonObject();
            }
            catch (System.Text.Json.JsonException)
            {
                return new JsonObject();
            }
        }

        /// <summary>
        /// A string member of data; null when absent or blank.
        /// </summary>
        public static string Text(JsonObject data, string name)
        {
            var node = data[name];
            return node is JsonValue value && value.TryGetValue(out string text) && !string.IsNullOrWhiteSpace(text) ? text : null;
        }

        /// <summary>
        /// The token of "Authorization: Bearer &lt;token&gt;", or null.
        /// </summary>
        public static string Bearer(HttpRequest request)
        {
            string header = request.Headers.Authorization.LastOrDefault();
            return header != null && header.StartsWith("Bearer ") ? header.Substring(7).Trim() : null;
        }

        /// <summary>
        /// The customer whose session the Bearer token opens, or null.
        /// </summary>
        public static Customer Session(HttpRequest request, State state)
        {
            string token = Bearer(request);
            return token == null ? null : state.Customer(token);
        }

        /// <summary>
        /// The answer for the customer whose session the Bearer token opens; Expired without one.
        /// </summary>
        public static IResult ForCustomer(HttpRequest request, State state, Func<Customer, IResult> answer)
        {
            var customer = Session(request, state);
            return customer == null ? Expired() : answer(customer);
        }
    }
}
