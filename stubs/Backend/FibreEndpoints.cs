// Stand-in for the supplier's backend: fibre and the call-back requests (the address lookups of the coverage
// check from the small address list in data/data.json "fibreTowns", the coverage of an address, the call-back
// leads of the fibre and assistance screens, the mobile prefixes of the assistance form, the token of the fibre
// web page).
using System.Text.Json.Nodes;

namespace Backend
{
    public class FibreTown
    {
        public string EgonComune { get; set; }
        public string Comune { get; set; }
        public string Provincia { get; set; }
        public string Regione { get; set; }
        public string Cap { get; set; }
        public List<FibreStreet> Strade { get; set; } = new List<FibreStreet>();
    }

    public class FibreStreet
    {
        public string EgonStrada { get; set; }
        public string Strada { get; set; }
        public List<FibreNumber> Civici { get; set; } = new List<FibreNumber>();
    }

    /// <summary>
    /// A house number and its fibre coverage ("attiva" where the fibre is there).
    /// </summary>
    public class FibreNumber
    {
        public string EgonCivico { get; set; }
        public string Civico { get; set; }
        public string Copertura { get; set; }
    }

    /// <summary>
    /// A call-back request as posted to v1/leadconsensati (flagFibra "Y" with the address for fibre).
    /// </summary>
    public record Lead(string NumeroTelefono, string Nome, string Cognome, string Url, string DescrizioneOfferta, string FlagFibra, string Comune, string Indirizzo, string Civico);

    public partial class Customer
    {
        public List<Lead> Leads { get; set; } = new List<Lead>();
    }

    public partial class State
    {
        public List<string> MobilePrefixes { get; set; } = new List<string>();
        public List<FibreTown> FibreTowns { get; set; } = new List<FibreTown>();
    }

    public static class FibreEndpoints
    {
        public static void Map(WebApplication app, State state)
        {
            // InteractorFibra.GetComuni (RequestComuneFibra {stringacomune}): the towns whose name holds the text.
            app.MapPost(Gateway.App("utility", "v1/getubiestcomune"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                string text = Gateway.Text(await Gateway.Data(request), "stringacomune");
                if (customer == null || text == null)
                {
                    return customer == null ? Gateway.Expired() : Gateway.Missing("stringacomune");
                }
                return Gateway.Ok(new { comuni = state.FibreTowns.Where(t => Holds(t.Comune, text)).Select(t => Place(t)) });
            });

            // InteractorFibra.GetIndirizzo (RequestComuneIndirizzo {egonComune, stringacomune, stringastrada}): the
            // streets of the town whose name holds the text.
            app.MapPost(Gateway.App("utility", "v1/getubiestindirizzo"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                var data = await Gateway.Data(request);
                string text = Gateway.Text(data, "stringastrada");
                var town = state.FibreTowns.FirstOrDefault(t => t.EgonComune == Gateway.Text(data, "egonComune"));
                if (customer == null || town == null || text == null)
                {
                    return customer == null ? Gateway.Expired() : Gateway.Missing(town == null ? "egonComune" : "stringastrada");
                }
                return Gateway.Ok(new { indirizzi = town.Strade.Where(s => Holds(s.Strada, text)).Select(s => Place(town, s)) });
            });

            // InteractorFibra.GetNumeroCivico (RequestNumeroCivicoFibra {egonstrada, stringacivico}): the house
            // numbers of the street that start with the text.
            app.MapPost(Gateway.App("utility", "v1/getubiestcivico"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                var data = await Gateway.Data(request);
                string text = Gateway.Text(data, "stringacivico");
                var street = Street(state, Gateway.Text(data, "egonstrada"));
                if (customer == null || street == null || text == null)
                {
                    return customer == null ? Gateway.Expired() : Gateway.Missing(street == null ? "egonstrada" : "stringacivico");
                }
                return Gateway.Ok(new { civici = street.Civici.Where(c => c.Civico.StartsWith(text, StringComparison.OrdinalIgnoreCase)).Select(c => new { descCivico = c.Civico, egonCivico = c.EgonCivico }) });
            });

            // InteractorFibra.CoperturaFornitura (RequestCoperturaFibraApp {idstrada, idhousenumber, numeroCivico,
            // podPdr}): the coverage of that house number.
            app.MapPost(Gateway.App("utility", "v1/coperturafibraapp"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                var data = await Gateway.Data(request);
                var street = Street(state, Gateway.Text(data, "idstrada"));
                var number = street?.Civici.FirstOrDefault(c => c.EgonCivico == Gateway.Text(data, "idhousenumber"));
                if (customer == null || number == null)
                {
                    return customer == null ? Gateway.Expired() : Gateway.Fail("1", "FIB01", "Indirizzo non trovato.");
                }
                return Gateway.Ok(new { copertura = number.Copertura, streetId = street.EgonStrada, addressId = number.EgonCivico, houseNumbers = number.Civico });
            });

            // PresenterAssistenza.InteractorAssistenza.SetAssistenza and InteractorFibra.LeadConsensati: the
            // call-back request of the customer; a fibre lead (flagFibra "Y") carries its address. A request
            // the customer already left is not stored twice and is answered as taken in charge.
            app.MapPost(Gateway.App("utility", "v1/leadconsensati"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var data = await Gateway.Data(request);
                var lead = new Lead(Gateway.Text(data, "numeroTelefono"), Gateway.Text(data, "nome"), Gateway.Text(data, "cognome"), Gateway.Text(data, "url"),
                    Gateway.Text(data, "descrizioneOfferta"), Gateway.Text(data, "flagFibra"), Gateway.Text(data, "comune"), Gateway.Text(data, "indirizzo"), Gateway.Text(data, "civico"));
                var required = new List<(string Name, string Value)> { ("nome", lead.Nome), ("cognome", lead.Cognome), ("numeroTelefono", lead.NumeroTelefono) };
                if (lead.FlagFibra == "Y")
                {
                    required.AddRange(new[] { ("comune", lead.Comune), ("indirizzo", lead.Indirizzo), ("civico", lead.Civico) });
                }
                var missing = required.FirstOrDefault(r => r.Value == null).Name;
                if (missing != null)
                {
                    return Gateway.Missing(missing);
                }
                if (!lead.NumeroTelefono.TrimStart('+').All(char.IsDigit))
                {
                    return Gateway.Fail("1", "LEA01", "Il numero di telefono non è valido.");
                }
                if (!customer.Leads.Contains(lead))
                {
                    customer.Leads.Add(lead);
                    app.Logger.LogInformation("lead of {Customer} stored: {Lead}", customer.UserUPN, lead);
                }
                return Gateway.Ok(new JsonObject { ["leads"] = customer.Leads.Count });
            });

            // InteractorAssistenza.GetMobilePrefixes: the prefixes the assistance form offers.
            app.MapGet(Gateway.Special("order-fibra", "v2/getmobileprefix"), (HttpRequest request) =>
                Gateway.Session(request, state) == null ? Gateway.Expired() : Gateway.OkNested(new { prefix = state.MobilePrefixes }));

            // InteractorBaseFibra.GeneraToken (?idAccount= the accountId of the FIBRE configuration): the token
            // the fibre web page is opened with.
            app.MapGet(Gateway.Special("auth-fibra", "v1/generaToken"), (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                return request.Query["idAccount"] == customer.EvvanixId ? Gateway.Ok(new { token = State.NewTicket() })
                    : Gateway.Fail("1", "FIB02", "Account non riconosciuto.");
            });
        }

        static bool Holds(string name, string text) => name.Contains(text.Trim(), StringComparison.OrdinalIgnoreCase);

        static FibreStreet Street(State state, string egonStrada) => state.FibreTowns.SelectMany(t => t.Strade).FirstOrDefault(s => s.EgonStrada == egonStrada);

        static object Place(FibreTown town, FibreStreet street = null) => new
        {
            descRegione = town.Regione, descProvincia = town.Provincia, descComune = town.Comune, descCAP = town.Cap,
            egonComune = town.EgonComune, descStrada = street?.Strada, egonStrada = street?.EgonStrada
        };
    }
}
