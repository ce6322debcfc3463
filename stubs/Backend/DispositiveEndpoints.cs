// Stand-in for the supplier's backend: the dispositive web component's calls (the configuration of an
// operation on a supply, the account-statement cache clear after one). The component's page itself
// (Salesforce) is not rebuilt.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Backend
{
    /// <summary>
    /// An operation of the dispositive component (SalesForceHelper's service keys) and the outcome
    /// texts by code (CodiceErrore: "title||message") its page's results are shown with.
    /// </summary>
    public class Dispositive
    {
        public string ChiaveServizio { get; set; }
        public bool NeedsSupply { get; set; }
        public List<OutcomeText> Esiti { get; set; } = new List<OutcomeText>();
    }

    public class OutcomeText
    {
        public string Codice { get; set; }
        public string Descrizione { get; set; }
    }

    public partial class State
    {
        public List<Dispositive> Dispositives { get; set; } = new List<Dispositive>();
    }

    public static class DispositiveEndpoints
    {
        public static void Map(WebApplication app, State state)
        {
            // DispositiveInteractor.GetDispositivesConfigurations (SalesForceManager): data {appVersion,
            // chiaveServizio, codiceFornitura, idHtml, versioneServizio, contoTerzi}. No html: the app
            // builds the page from its own template and the SFDC_CONSTANT properties (v1/getproperties). A third
            // party's supply (contoTerzi) may belong to any customer.
            app.MapPost(Gateway.App("dispositive", "v1/getdispositivesconfigurations"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var data = await Gateway.Data(request);
                string key = Gateway.Text(data, "chiaveServizio");
                string code = Gateway.Text(data, "codiceFornitura");
                bool contoTerzi = data["contoTerzi"] is JsonValue flag && flag.TryGetValue(out bool value) && value;
                if (key == null)
                {
                    return Gateway.Missing("chiaveServizio");
                }
                var dispositive = state.Dispositives.FirstOrDefault(d => d.ChiaveServizio == key);
                if (dispositive == null)
                {
                    return Gateway.Fail("1", "DSP01", "L'operazione richiesta non è disponibile.");
                }
                var supplies = contoTerzi ? state.Customers.SelectMany(c => c.Supplies) : customer.Supplies;
                var supply = supplies.FirstOrDefault(s => s.CodiceFornitura == code);
                if (dispositive.NeedsSupply && supply == null)
                {
                    return code == null ? Gateway.Missing("codiceFornitura") : Gateway.Fail("1", "DSP02", "La fornitura " + code + " non risulta tra le tue.");
                }
                // The mobile without its +39, in the form of v1/getcontattiinfo's numeroTelefono, which the app matches it with.
                string cellulare = customer.Phone?.StartsWith("+39") == true ? customer.Phone.Substring(3) : customer.Phone;
                return Gateway.Ok(new JsonObject
                {
                    ["tokenSFDC"] = State.NewTicket(), ["html"] = null, ["assetId"] = supply?.CodiceFornitura,
                    ["accountId"] = customer.EvvanixId, ["indirizzoEmail"] = customer.Email, ["cellulare"] = cellulare,
                    ["idContactTitolare"] = customer.UserUPN, ["CfUtente"] = customer.Cf,
                    ["CodiceErrore"] = JsonSerializer.SerializeToNode(dispositive.Esiti, State.Json)
                });
            });
        }
    }
}
