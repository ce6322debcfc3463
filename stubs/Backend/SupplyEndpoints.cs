// Stand-in for the supplier's backend: a supply's detail (the meter self-reading window and its
// verification cache, the payable bills and the bill archive of the customer's accounts, a bill's
// detail, the bill PDF made from the bill's data, the supply's alias).
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Backend
{
    public partial class Supply
    {
        /// <summary>
        /// The meter readings taken so far (date yyyy-MM-dd, value).
        /// </summary>
        public List<Reading> Readings { get; set; } = new List<Reading>();
        /// <summary>
        /// When the customer may send a self-reading (yyyy-MM-dd, both days included); none: never.
        /// </summary>
        public ReadingWindow FinestraLettura { get; set; }
        /// <summary>
        /// The last self-reading check answered for this meter, kept until the app drops it (v1/eliminacacheverifica).
        /// </summary>
        [JsonIgnore] public JsonObject Verifica { get; set; }
    }

    public partial class Bill
    {
        /// <summary>
        /// A bill sent in a multi-bill bundle carries the bundle number (plico) and its code (cup).
        /// </summary>
        public string Plico { get; set; }
        public string Cup { get; set; }
    }

    public class Reading
    {
        public string Data { get; set; }
        public int Valore { get; set; }
    }

    public class ReadingWindow
    {
        public string Inizio { get; set; }
        public string Fine { get; set; }
        public int NumeroDigit { get; set; }
    }

    public static class SupplyEndpoints
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static void Map(WebApplication app, State state)
        {
            // BackgroundRequest.EliminaCacheVerifica (EliminaCacheRequest {appVer, pod, commodity}): after a
            // self-reading the app drops the meter's cached check, so the next v2/lettura is worked out anew.
            app.MapPost(Gateway.App("supply", "v1/eliminacacheverifica"), async (HttpRequest request) =>
                WithSupply(request, state, await Gateway.Data(request), (customer, supply) =>
                {
                    supply.Verifica = null;
                    return Gateway.Ok(null);
                }));

            // BolletteInteractor.GetLettura (LetturaRequest {appVer, pod, commodity}): the self-reading window
            // of the meter, its last reading and whether a reading may be sent today.
            app.MapPost(Gateway.App("supply", "v2/lettura"), async (HttpRequest request) =>
                WithSupply(request, state, await Gateway.Data(request), (customer, supply) =>
                {
                    supply.Verifica ??= Verifica(supply);
                    return Gateway.Ok(new JsonObject { ["infoLetturaWindow"] = new JsonArray(supply.Verifica.DeepClone()) });
                }));

            // InteractorServiziStatoConti GetTopBollette / Fattura(PAGABILE) (RequestFatture {inputList[{businessPartner,
            // contoContrattuale[]}], canale, cf}): per account asked for, its bills paid and still to pay.
            app.MapPost(Gateway.Web("pag", "v1/sap/pagabili"), async (HttpRequest request) =>
                WithAccounts(request, state, await Gateway.Body(request), (supply, body) => new JsonObject
                {
                    ["contoContrattuale"] = supply.ContoContrattuale,
                    ["fatturePagate"] = Fatture(supply, supply.Bills.Where(b => b.Residuo <= 0)),
                    ["fatturePagabili"] = Fatture(supply, supply.Bills.Where(b => b.Residuo > 0))
                }, "statoContiSap"));

            // ArchivioBollette / GetTopBollette (RequestArchivioBolletta {numeroMassimoX2, inputList, ...}): per
            // account asked for, its bills newest first, at most numeroMassimoX2.
            app.MapPost(Gateway.Web("pag", "v1/sap/archivioBollette"), async (HttpRequest request) =>
                WithAccounts(request, state, await Gateway.Body(request), (supply, body) => new JsonObject
                {
                    ["contoContrattuale"] = supply.ContoContrattuale,
                    ["fatture"] = Fatture(supply, supply.Bills, (int?)body["numeroMassimoX2"] is int max and > 0 ? max : int.MaxValue)
                }, "results", new JsonObject { ["externalSystem"] = new JsonArray() }));

            // DettaglioFattura / GetTopBollette (GET numeroDocumento, canale, idUtente, cache): one of the customer's bills.
            app.MapGet(Gateway.Web("pag", "v1/sap/dettaglioFattura"), (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                string number = request.Query["numeroDocumento"];
                if (string.IsNullOrEmpty(number))
                {
                    return Gateway.Missing("numeroDocumento");
                }
                var (supply, bill) = FindBill(customer, number);
                if (bill == null)
                {
                    return Gateway.Fail("1", "KO", "Bolletta non trovata.");
                }
                return Gateway.Ok(new JsonObject
                {
                    ["dataAggiornamento"] = DateTime.Now.ToString("dd/MM/yyyy HH:mm", Invariant),
                    ["dettaglioFattura"] = new JsonObject
                    {
                        ["descrizioneFattura"] = bill.Tipologia ?? "M",
                        ["codiceStatoFattura"] = bill.Residuo > 0 ? "DA PAGARE" : "PAGATA",
                        ["periodoDiRiferimento"] = bill.PeriodoDa == null || bill.PeriodoA == null ? "" : Month(bill.PeriodoDa) + Month(bill.PeriodoA),
                        ["tipoInvioFattura"] = bool.TryParse(supply.CardText("isBollettaWebActivated"), out var web) && web ? "EMAIL" : "CARTACEO",
                        ["canaleIncasso"] = supply.CardText("canalePag") ?? "bollettino"
                    }
                });
            });

            // DownloadService.DownloadPDFBolletta (GET numFornitura, numeroFattura = document or bundle number,
            // dataEm dd/MM/yyyy, tipoDocumento BS/BD/BU): the bill's PDF, made from its data.
            app.MapGet("/msa/web/ws/v2/downloadFARO", (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                string number = request.Query["numeroFattura"];
                var supply = customer.Supplies.FirstOrDefault(s => s.CodiceFornitura == request.Query["numFornitura"]);
                var bills = supply?.Bills.Where(b => !string.IsNullOrEmpty(number) && (b.NumeroDocumento == number || b.Plico == number)
                    && DateTime.TryParseExact(request.Query["dataEm"], "dd/MM/yyyy", Invariant, DateTimeStyles.None, out var issued)
                    && issued.ToString("yyyy-MM-dd") == b.DataEmissione).ToList();
                if (bills == null || bills.Count == 0)
                {
                    // The app's Connector reads codice 105 as "the PDF could not be made".
                    return Gateway.Fail("105", "KO", "Documento non disponibile.");
                }
                return Results.File(Pdf(customer, supply, bills, number, request.Query["tipoDocumento"]), "application/pdf", bills[0].NumeroDocumento + ".pdf");
            });

            // InteractorSetAlias.SetAlias (PUT SetAliasRequest {codeFornitura, descFornitura, commodity}, plain): the
            // supply's new alias, served from then on in its card. WebResponse: codice "WS1-00", esito "0".
            app.MapPut("/msa/web/ws/v1/forniture/alias", async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var body = await Gateway.Body(request);
                string alias = Gateway.Text(body, "descFornitura");
                var supply = customer.Supplies.FirstOrDefault(s => s.CodiceFornitura == Gateway.Text(body, "codeFornitura"));
                if (supply == null || alias == null)
                {
                    return Gateway.Fail("WS1-01", "1", supply == null ? "Fornitura non trovata." : "Dato obbligatorio mancante: descFornitura.");
                }
                supply.Card["alias"] = alias.Trim();
                // The web services' own success envelope (Gateway.Ok is the gateway's "0"/"OK").
                return Gateway.Fail("WS1-00", "0", "OK");
            });
        }

        /// <summary>
        /// The self-reading check of today: the window, the last reading and whether one may be sent.
        /// </summary>
        static JsonObject Verifica(Supply supply)
        {
            var window = supply.FinestraLettura;
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            bool open = window != null && string.CompareOrdinal(window.Inizio, today) <= 0 && string.CompareOrdinal(today, window.Fine) <= 0;
            var last = supply.Readings.OrderBy(r => r.Data).LastOrDefault();
            return new JsonObject
            {
                ["pod"] = supply.Pod, ["commodity"] = supply.Commodity, ["indFornitura"] = supply.CardText("indFornitura"),
                ["inizioFinestraTemporale"] = Dotted(window?.Inizio), ["fineFinestraTemporale"] = Dotted(window?.Fine),
                ["numeroDigit"] = window?.NumeroDigit ?? 0, ["numeroSegnanti"] = 1,
                ["letturaMisuratore"] = last?.Valore ?? 0, ["dataLettura"] = Dotted(last?.Data), ["tipologiaLettura"] = last == null ? null : "Effettiva",
                ["canSend"] = open, ["code"] = open ? "000" : "001", ["result"] = open ? "OK" : "KO",
                ["description"] = open ? "Puoi comunicare la lettura."
                    : window == null ? "Autolettura non disponibile||Per questa fornitura la lettura viene rilevata dal distributore."
                    : "Autolettura non disponibile||Potrai comunicare la lettura dal " + Dotted(window.Inizio) + " al " + Dotted(window.Fine) + "."
            };
        }

        /// <summary>
        /// A bill as the app's Fattura reads it; the payment state follows what is left to pay.
        /// </summary>
        static JsonArray Fatture(Supply supply, IEnumerable<Bill> bills, int max = int.MaxValue) => new JsonArray(bills.OrderByDescending(b => b.DataEmissione).Take(max).Select(b => (JsonNode)new JsonObject
        {
            ["tipodocumento"] = b.TipoDocumento, ["numerodocumento"] = b.NumeroDocumento,
            ["dataemissione"] = b.DataEmissione, ["datascadenza"] = b.DataScadenza,
            ["importofattura"] = b.Importo.ToString("0.00", Invariant), ["importoresiduo"] = b.Residuo.ToString("0.00", Invariant),
            ["statopagabilita"] = b.Piano != null ? "RATEIZZATA" : b.Residuo > 0 ? "DA PAGARE" : "PAGATA", ["esistenzadimostratopagamento"] = "N", ["numeropianorata"] = b.Piano,
            ["domiciliata"] = supply.CardText("canalePag") == "conto corrente" ? "BA" : "", ["cup"] = b.Cup, ["plico"] = b.Plico
        }).ToArray());

        static (Supply, Bill) FindBill(Customer customer, string number)
        {
            foreach (var supply in customer.Supplies)
            {
                var bill = supply.Bills.FirstOrDefault(b => b.NumeroDocumento == number);
                if (bill != null)
                {
                    return (supply, bill);
                }
            }
            return (null, null);
        }

        /// <summary>
        /// The customer's supply named by the request's pod, or the app's refusal.
        /// </summary>
        static IResult WithSupply(HttpRequest request, State state, JsonObject data, Func<Customer, Supply, IResult> answer)
        {
            var customer = Gateway.Session(request, state);
            if (customer == null)
            {
                return Gateway.Expired();
            }
            string pod = Gateway.Text(data, "pod");
            if (pod == null)
            {
                return Gateway.Missing("pod");
            }
            var supply = customer.Supplies.FirstOrDefault(s => s.Pod == pod);
            return supply == null ? Gateway.Fail("1", "KO", "Fornitura non trovata.") : answer(customer, supply);
        }

        /// <summary>
        /// One item per account of the request's inputList that belongs to the customer.
        /// </summary>
        static IResult WithAccounts(HttpRequest request, State state, JsonObject body, Func<Supply, JsonObject, JsonObject> item, string list, JsonObject data = null)
        {
            var customer = Gateway.Session(request, state);
            if (customer == null)
            {
                return Gateway.Expired();
            }
            var accounts = body["inputList"]?.AsArray().SelectMany(i => i?["contoContrattuale"]?.AsArray() ?? new JsonArray())
                .Select(c => (string)c).ToHashSet() ?? new HashSet<string>();
            if (accounts.Count == 0)
            {
                return Gateway.Missing("inputList");
            }
            data ??= new JsonObject();
            data[list] = new JsonArray(customer.Supplies.Where(s => s.ContoContrattuale != null && accounts.Contains(s.ContoContrattuale)).Select(s => (JsonNode)item(s, body)).ToArray());
            return Gateway.Ok(data);
        }

        /// <summary>
        /// yyyy-MM-dd as dd.MM.yyyy.
        /// </summary>
        static string Dotted(string date) => DateTime.TryParseExact(date, "yyyy-MM-dd", Invariant, DateTimeStyles.None, out var d) ? d.ToString("dd.MM.yyyy", Invariant) : null;

        static string Month(string date) => date.Replace("-", "").Substring(0, 6);

        /// <summary>
        /// A one-page PDF (Helvetica, WinAnsi text) listing the bills' data.
        /// </summary>
        static byte[] Pdf(Customer customer, Supply supply, List<Bill> bills, string number, string kind)
        {
            var lines = new List<string>
            {
                (kind == "BD" ? "Bolletta di dettaglio" : "Bolletta sintetica") + (bills[0].Plico == number ? " - Bolletta Unica n. " + number : ""),
                customer.FirstName + " " + customer.LastName + " - " + customer.Cf,
                "Fornitura " + supply.CodiceFornitura + " (" + supply.Commodity + ") " + supply.CardText("indFornitura"),
                ""
            };
            foreach (var b in bills)
            {
                lines.Add("Documento " + b.NumeroDocumento + " del " + Dotted(b.DataEmissione) + ", scadenza " + Dotted(b.DataScadenza));
                if (b.PeriodoDa != null)
                {
                    lines.Add("Periodo " + Dotted(b.PeriodoDa) + " - " + Dotted(b.PeriodoA) + ", consumo " + b.Consumo.ToString(Invariant));
                }
                lines.Add("Importo " + b.Importo.ToString("0.00", Invariant) + " EUR, da pagare " + b.Residuo.ToString("0.00", Invariant) + " EUR");
            }
            var text = new StringBuilder("BT /F1 11 Tf 50 790 Td 15 TL\n");
            foreach (var line in lines)
            {
                text.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            }
            text.Append("ET");
            var latin = Encoding.Latin1;
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + latin.GetByteCount(text.ToString()) + " >>\nstream\n" + text + "\nendstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(latin.GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = latin.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append(o.ToString("D10")).Append(" 00000 n \n"));
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return latin.GetBytes(pdf.ToString());
        }
    }
}
