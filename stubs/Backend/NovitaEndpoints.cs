// Stand-in for the supplier's backend: the Novità tab: the promotions by category (member-get-member),
// and the third-party supplies a customer sends meter readings for (the list, and the check of a
// customer number that adds its supply to the list).
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Backend
{
    public partial class Customer
    {
        /// <summary>
        /// Customer numbers (codiceFornitura) of the third parties' supplies this customer reads.
        /// </summary>
        public List<string> ContoTerzi { get; set; } = new List<string>();
    }

    public partial class Push
    {
        /// <summary>
        /// Every other field of a notification in data.json (titoloOfferta, modContatto1, ...) is
        /// served as it is.
        /// </summary>
        [JsonExtensionData] public Dictionary<string, object> Extra { get; set; } = new Dictionary<string, object>();
    }

    public partial class State
    {
        /// <summary>
        /// The promotions as the app's Promo reads them, with their category and userProfile.
        /// </summary>
        public List<JsonObject> Promo { get; set; } = new List<JsonObject>();
    }

    public static class NovitaEndpoints
    {
        public static void Map(WebApplication app, State state)
        {
            // NovitaPresenter.GetPromo (PromoRequest {userProfile, category}): the promotions of that
            // category (any case) for that profile.
            app.MapPost(Gateway.App("utility", "v2/getpromo"), async (HttpRequest request) =>
            {
                if (Gateway.Session(request, state) == null)
                {
                    return Gateway.Expired();
                }
                var data = await Gateway.Data(request);
                string category = Gateway.Text(data, "category");
                string profile = Gateway.Text(data, "userProfile");
                if (category == null)
                {
                    return Gateway.Missing("category");
                }
                var promo = state.Promo.Where(p => string.Equals((string)p["category"], category, StringComparison.OrdinalIgnoreCase)
                    && (p["userProfile"] == null || (string)p["userProfile"] == profile));
                return Gateway.Ok(new JsonObject { ["promo"] = new JsonArray(promo.Select(p => p.DeepClone()).ToArray()) });
            });

            // InteractorAutoletturaContoTerzi.RetrieveList (RetrieveListRequest {appVer}): the
            // third-party supplies of the customer.
            app.MapPost(Gateway.App("supply", "v1/retrievelista"), (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var list = customer.ContoTerzi.Select(code => Find(state, code)).Where(s => s != null).Select(s => (JsonNode)new JsonObject
                {
                    ["numeroUtente"] = s.CodiceFornitura, ["commodity"] = s.Commodity, ["Indirizzo"] = s.CardText("indFornitura"),
                    ["podPdr"] = s.Pod, ["accountId"] = s.ContoContrattuale
                });
                return Gateway.Ok(new JsonObject { ["List"] = new JsonArray(list.ToArray()) });
            });

            // InteractoriAutoletturaInserisciUtente.Verifica (VerificaRequest {codiceFornitura}): a
            // customer number of a supply joins the customer's third-party list; any other is refused.
            app.MapPost(Gateway.App("supply", "v1/verifica"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                string code = Gateway.Text(await Gateway.Data(request), "codiceFornitura")?.Trim();
                if (code == null)
                {
                    return Gateway.Missing("codiceFornitura");
                }
                if (Find(state, code) == null)
                {
                    return Gateway.Fail("1", "SUP01", "Il numero utente " + code + " non corrisponde a nessuna fornitura.");
                }
                if (!customer.ContoTerzi.Contains(code))
                {
                    customer.ContoTerzi.Add(code);
                }
                return Gateway.Ok(new JsonObject { ["codiceFornitura"] = code });
            });
        }

        static Supply Find(State state, string code) => state.Customers.SelectMany(c => c.Supplies).FirstOrDefault(s => s.CodiceFornitura == code);
    }
}
