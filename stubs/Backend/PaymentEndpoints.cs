// Stand-in for the supplier's backend: bills, instalments and payments. The instalment plans of the customers'
// bills, the drop of the bill-state cache after a payment, the payment and direct-debit orders handed to the
// payment gateway and the gateway's notice of a payment's outcome (which settles the order's bills), the confirmation
// of a direct debit, the payment-method feasibility, the pay-by-QR check and history, the subscription receipt.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Backend
{
    public partial class Bill
    {
        /// <summary>
        /// A bill put in an instalment plan: the plan's number, its kind and its instalments.
        /// </summary>
        public string Piano { get; set; }
        public string TipoPiano { get; set; }
        public List<Rata> Rate { get; set; }
        /// <summary>
        /// The document's kind as the app decodes it (codificaTipologieDocumento); none: a normal cycle bill (M).
        /// </summary>
        public string Tipologia { get; set; }
        /// <summary>
        /// When what is left to pay falls due: the first instalment still to pay, else the bill's due date.
        /// </summary>
        [JsonIgnore] public string Scade => Rate?.Where(r => r.Residuo > 0).Select(r => r.Scadenza).Min() ?? DataScadenza;
    }

    public class Rata
    {
        public int Numero { get; set; }
        /// <summary>
        /// The payment form of the instalment: what the app pays it with.
        /// </summary>
        public string IdModulo { get; set; }
        public string Scadenza { get; set; }
        public decimal Importo { get; set; }
        public decimal Residuo { get; set; }
    }

    public partial class Customer
    {
        /// <summary>
        /// The bills this customer paid by QR code (dataPagamento, numeroDocPagato, numeroCliente, importo).
        /// </summary>
        public List<JsonObject> PagamentiQr { get; set; } = new List<JsonObject>();
    }

    /// <summary>
    /// The payment service's settings: the gateway's page, the shop id, the return pages the app watches
    /// (urlDone, urlBack), the supplier's GLN printed in the bills' QR codes and the direct-debit outcome texts.
    /// </summary>
    public class PaymentSettings
    {
        public string Url { get; set; }
        public string Negozio { get; set; }
        public string UrlDone { get; set; }
        public string UrlBack { get; set; }
        public string Gln { get; set; }
        public List<JsonObject> EsitiDomiciliazione { get; set; } = new List<JsonObject>();
    }

    /// <summary>
    /// An order handed to the gateway: a payment (its bills and instalments) or a direct debit (its supply).
    /// </summary>
    public class Order
    {
        public string Numero, IdPagamento, Tipo, TipoDom, Email, Esito;
        public Customer Customer;
        public Supply Supply;
        public List<(Supply Supply, Bill Bill, Rata Rata)> Items = new List<(Supply, Bill, Rata)>();
        public decimal Importo => Items.Sum(i => i.Rata?.Residuo ?? i.Bill.Residuo);
    }

    public partial class State
    {
        public PaymentSettings Pagamenti { get; set; } = new PaymentSettings();
        [JsonIgnore] public readonly Dictionary<string, Order> Orders = new Dictionary<string, Order>();

        /// <summary>
        /// A payment left open (payDomWrong): the gateway will settle nothing more for it.
        /// </summary>
        public void Abandon(string id)
        {
            foreach (var order in Orders.Values.Where(o => o.Esito == null && (o.IdPagamento == id || o.Numero == id)))
            {
                order.Esito = "abbandonato";
            }
        }
    }

    public static class PaymentEndpoints
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static void Map(WebApplication app, State state)
        {
            var settings = state.Pagamenti;

            // InteractorServiziStatoConti.PianoDiRientro (GET idPianoRata, canale, idUtente, cache): the plan, its bills
            // and its instalments.
            app.MapGet(Gateway.Web("pag", "v1/sap/pianoDiRientro"), (HttpRequest request) => Gateway.ForCustomer(request, state, customer =>
            {
                string id = request.Query["idPianoRata"];
                var supply = customer.Supplies.FirstOrDefault(s => s.Bills.Any(b => b.Piano != null && b.Piano == id));
                if (supply == null)
                {
                    return string.IsNullOrEmpty(id) ? Gateway.Missing("idPianoRata") : Gateway.Fail("1", "KO", "Piano di rientro non trovato.");
                }
                var bills = supply.Bills.Where(b => b.Piano == id).ToList();
                var rate = bills.SelectMany(b => b.Rate ?? new List<Rata>()).OrderBy(r => r.Numero).ToList();
                return Gateway.Ok(new JsonObject
                {
                    ["dataAggiornamento"] = DateTime.Now.ToString("dd/MM/yyyy HH:mm", Invariant),
                    ["pianoDiRientro"] = new JsonObject
                    {
                        ["NumPianoRateizzazione"] = id, ["Stato"] = rate.Any(r => r.Residuo > 0) ? "attivo" : "chiuso",
                        ["TipoPiano"] = bills[0].TipoPiano, ["DataInizioPiano"] = rate.FirstOrDefault()?.Scadenza,
                        ["NumeroBusinessPartner"] = supply.CardText("businessPartner"), ["NContoContrattuale"] = supply.ContoContrattuale,
                        ["NumRate"] = rate.Count.ToString(Invariant), ["ImportoTotalePiano"] = Amount(rate.Sum(r => r.Importo)),
                        ["ElencoFatturePianoRientro"] = new JsonObject { ["results"] = new JsonArray(bills.Select(b => (JsonNode)new JsonObject
                        {
                            ["Numerodocumento"] = b.NumeroDocumento, ["Dataemissione"] = b.DataEmissione, ["Datascadenza"] = b.DataScadenza,
                            ["Importodellafattura"] = Amount(b.Importo), ["Importoresiduo"] = Amount(b.Residuo)
                        }).ToArray()) },
                        ["ElencoRate"] = new JsonObject { ["results"] = new JsonArray(rate.Select(r => (JsonNode)new JsonObject
                        {
                            ["Numeropianorataidentificativo"] = id, ["Numerorataidentificativounivno"] = r.Numero, ["Idmodulodipagamentorata"] = r.IdModulo,
                            ["Datascadenzarata"] = DateTime.ParseExact(r.Scadenza, "yyyy-MM-dd", Invariant).ToString("dd-MM-yyyy", Invariant),
                            ["Importosingolarata"] = Amount(r.Importo), ["Importoresiduo"] = Amount(r.Residuo),
                            ["Note"] = r.Residuo > 0 ? "rata pagabile" : "rata già pagata", ["Evidenzadimostratopagamento"] = "N", ["Bloccoalsollecitoattivo"] = "N",
                            ["Numeropianorataidext"] = id
                        }).ToArray()) }
                    }
                });
            }));

            // InteractorServiziStatoConti.EliminaStatoConti (DELETE key=web:<userUPN|document|plan>:stato_conti_sap_...): the
            // cached bill states of the customer, of one bill or of one plan are dropped. This backend answers every
            // read from its state, so there is nothing to drop; a key of another customer is refused.
            app.MapDelete(Gateway.Web("tracking", "v2/util/deleteKey"), (HttpRequest request) => Gateway.ForCustomer(request, state, customer =>
            {
                var parts = ((string)request.Query["key"] ?? "").Split(':');
                if (parts.Length != 3 || parts[0] != "web" || !parts[2].StartsWith("stato_conti_sap_"))
                {
                    return Gateway.Missing("key");
                }
                var bills = customer.Supplies.SelectMany(s => s.Bills).ToList();
                bool own = parts[2] switch
                {
                    "stato_conti_sap_pagabili" or "stato_conti_sap_pagate" => parts[1] == customer.UserUPN,
                    "stato_conti_sap_dettaglio_fattura" => bills.Any(b => b.NumeroDocumento == parts[1]) || bills.Any(b => b.Rate?.Any(r => r.IdModulo == parts[1]) == true),
                    "stato_conti_sap_piano_di_rientro" => bills.Any(b => b.Piano != null && b.Piano == parts[1]),
                    _ => false
                };
                return own ? Gateway.Ok(null) : Gateway.Fail("1", "KO", "Chiave non trovata.");
            }));

            // SiaInteractor.GetUrlPaga (PagamentiRequest, plain: email, tipoPagamento ACCAPP from a bill, ACCAPQ from a
            // QR code, inputList[{numeroUtente, idFattura}]): an order for the gateway's payment page. A bill of the
            // customer (or, by QR code, anyone's bill) still to pay; codice 100 not payable, 110 already paid.
            app.MapPost(Gateway.Web("payment", "v2/paga"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var body = await Gateway.Body(request);
                string email = Gateway.Text(body, "email"), tipo = Gateway.Text(body, "tipoPagamento");
                var inputs = body["inputList"]?.AsArray().OfType<JsonObject>().ToList() ?? new List<JsonObject>();
                if (email == null || inputs.Count == 0 || (tipo != "ACCAPP" && tipo != "ACCAPQ"))
                {
                    return Gateway.Missing(email == null ? "email" : inputs.Count == 0 ? "inputList" : "tipoPagamento");
                }
                var order = new Order { Tipo = tipo, Email = email, Customer = customer, Numero = "PAG" + (state.Orders.Count + 1).ToString("D8"), IdPagamento = State.NewTicket() };
                foreach (var input in inputs)
                {
                    var owners = tipo == "ACCAPQ" ? state.Customers : new List<Customer> { customer };
                    var found = owners.SelectMany(c => c.Supplies).Where(s => tipo == "ACCAPQ" || s.CodiceFornitura == Gateway.Text(input, "numeroUtente"))
                        .Select(s => Find(s, Gateway.Text(input, "idFattura"))).FirstOrDefault(f => f.Bill != null);
                    if (found.Bill == null || (found.Rata == null && found.Bill.Piano != null))
                    {
                        return Gateway.Fail("100", "KO", "Il documento non è pagabile online.");
                    }
                    if ((found.Rata?.Residuo ?? found.Bill.Residuo) <= 0)
                    {
                        return Gateway.Fail("110", "KO", "Il documento risulta già pagato.");
                    }
                    order.Items.Add(found);
                }
                state.Orders[order.Numero] = order;
                app.Logger.LogInformation("payment order {Order} of {Customer}: {Amount} EUR", order.Numero, customer.UserUPN, Amount(order.Importo));
                return Gateway.Ok(new JsonObject
                {
                    ["url"] = settings.Url, ["idPagamento"] = order.IdPagamento, ["NUMORD"] = order.Numero, ["IDNEGOZIO"] = settings.Negozio,
                    ["IMPORTO"] = ((long)(order.Importo * 100)).ToString(Invariant), ["VALUTA"] = "978", ["LINGUA"] = "ITA",
                    ["URLDONE"] = settings.UrlDone, ["URLBACK"] = settings.UrlBack, ["URLMS"] = $"{request.Scheme}://{request.Host}{Gateway.Web("payment", "v1/esito")}",
                    ["TCONTAB"] = "I", ["TAUTOR"] = "I", ["EMAIL"] = email, ["TAXID"] = customer.Cf, ["NOME"] = customer.FirstName, ["COGNOME"] = customer.LastName,
                    ["DESCRORD"] = "Pagamento " + string.Join(", ", order.Items.Select(i => i.Rata?.IdModulo ?? i.Bill.NumeroDocumento)),
                    ["MAC"] = Mac(order.Numero, Amount(order.Importo))
                });
            });

            // The gateway's notice to the merchant (URLMS) of a payment's outcome: esito 00 or 09 settles the order's
            // bills and instalments, which are read back as paid from then on; a QR payment joins the payer's history.
            app.MapPost(Gateway.Web("payment", "v1/esito"), async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                if (!state.Orders.TryGetValue(form["NUMORD"].ToString(), out var order) || order.Esito != null || order.Items.Count == 0)
                {
                    return Results.BadRequest();
                }
                order.Esito = form["esito"].ToString();
                if (order.Esito != "00" && order.Esito != "09")
                {
                    return Results.Ok();
                }
                foreach (var (supply, bill, rata) in order.Items)
                {
                    if (order.Tipo == "ACCAPQ")
                    {
                        order.Customer.PagamentiQr.Add(new JsonObject
                        {
                            ["dataPagamento"] = DateTime.Today.ToString("yyyy-MM-dd"), ["numeroDocPagato"] = rata?.IdModulo ?? bill.NumeroDocumento,
                            ["numeroCliente"] = supply.CodiceFornitura, ["importo"] = Amount(rata?.Residuo ?? bill.Residuo)
                        });
                    }
                    if (rata != null)
                    {
                        bill.Residuo -= rata.Residuo;
                        rata.Residuo = 0;
                    }
                    else
                    {
                        bill.Residuo = 0;
                        bill.Stato = "pagata";
                    }
                }
                app.Logger.LogInformation("payment order {Order} paid", order.Numero);
                return Results.Ok();
            });

            // SiaInteractor.GetUrlDomiciliazione (DomiciliazioneRequest, plain: numeroUtente, tipoRichiesta DOMAPP-I/-M,
            // tipoDom carta/paypal): an order for the gateway's direct-debit page of the supply.
            app.MapPost(Gateway.Web("payment", "v2/dom"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var body = await Gateway.Body(request);
                var supply = customer.Supplies.FirstOrDefault(s => s.CodiceFornitura == Gateway.Text(body, "numeroUtente"));
                string tipoDom = Gateway.Text(body, "tipoDom"), richiesta = Gateway.Text(body, "tipoRichiesta");
                if (supply == null || (tipoDom != "carta" && tipoDom != "paypal") || (richiesta != "DOMAPP-I" && richiesta != "DOMAPP-M"))
                {
                    return supply == null ? Gateway.Fail("120", "KO", "Fornitura non trovata.") : Gateway.Missing(tipoDom == null ? "tipoDom" : "tipoRichiesta");
                }
                var order = new Order { Tipo = richiesta, TipoDom = tipoDom, Customer = customer, Supply = supply, Email = customer.Email,
                    Numero = (tipoDom == "carta" ? "DOMCC" : "DOMPP") + (state.Orders.Count + 1).ToString("D8") };
                order.IdPagamento = order.Numero;
                state.Orders[order.Numero] = order;
                return Gateway.Ok(new JsonObject
                {
                    ["URL"] = settings.Url, ["NUMORD"] = order.Numero, ["IDNEGOZIO"] = settings.Negozio, ["REQREFNUM"] = State.NewTicket(),
                    ["URLDONE"] = settings.UrlDone, ["URLBACK"] = settings.UrlBack, ["EMAIL"] = customer.Email, ["TIPORICHIESTA"] = richiesta.Substring(7),
                    ["CODUTENZA"] = supply.CodiceFornitura, ["DESCRSOTT"] = "Addebito bollette " + supply.Commodity, ["CODIND"] = supply.CardText("indFornitura"),
                    ["CODUTENTE"] = customer.Cf, ["MAC"] = Mac(order.Numero, supply.CodiceFornitura)
                });
            });

            // SiaInteractor.ConfermaDomiciliazione (ConfermaDomiciliazioneRequest: numOrd, numeroUtente, idTrans, esito): the
            // gateway's outcome of a direct-debit order; 00 or 09 make the card or PayPal the supply's payment method.
            app.MapPost(Gateway.Web("payment", "v1/domBack"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var body = await Gateway.Body(request);
                if (!state.Orders.TryGetValue(Gateway.Text(body, "numOrd") ?? "", out var order) || order.Customer != customer || order.Supply == null
                    || order.Supply.CodiceFornitura != Gateway.Text(body, "numeroUtente") || order.Esito != null)
                {
                    return Gateway.Fail("130", "KO", "Ordine di domiciliazione non trovato.");
                }
                order.Esito = Gateway.Text(body, "esito");
                if (order.Esito != "00" && order.Esito != "09")
                {
                    return Gateway.Fail("130", "KO", "La domiciliazione non è stata attivata.");
                }
                order.Supply.Card["canalePag"] = order.TipoDom == "carta" ? "carta credito" : "paypal";
                return Gateway.Ok(new JsonObject { ["numOrd"] = order.Numero });
            });

            // ModPagInteractor.GetFattibilitaMMP (RequestFattibilitaMMP {codiceFornitura, specificaAttivita ATTIVA|MODIFICA}):
            // a card or PayPal direct debit may be set up on an active power or gas supply; MODIFICA only where one is set.
            app.MapPost(Gateway.App("supply", "v1/fattibilitammp"), async (HttpRequest request) =>
                Gateway.Session(request, state) == null ? Gateway.Expired() : await Fattibilita(request, state));

            // QRCodeInteractor.Pagabilita (RequestInfoQRcode {gln, riferimentoDocumento (18, the document number with
            // leading zeros), importo (cents, 6 digits)}): the bill the QR code names, if it can be paid. CodiceEsito 000
            // payable, 001 no such document, 002 another amount, 003 already paid.
            app.MapPost(Gateway.App("utility", "v1/pagabilita"), async (HttpRequest request) =>
            {
                if (Gateway.Session(request, state) == null)
                {
                    return Gateway.Expired();
                }
                var data = await Gateway.Data(request);
                string reference = Gateway.Text(data, "riferimentoDocumento") ?? "";
                var found = Gateway.Text(data, "gln") != settings.Gln ? default : state.Customers.SelectMany(c => c.Supplies)
                    .Select(s => Find(s, reference.TrimStart('0'))).FirstOrDefault(f => f.Bill != null && (f.Rata != null || f.Bill.Piano == null));
                if (found.Bill == null)
                {
                    return Refuse("001", "Documento non trovato.");
                }
                decimal residuo = found.Rata?.Residuo ?? found.Bill.Residuo, importo = found.Rata?.Importo ?? found.Bill.Importo;
                if (Gateway.Text(data, "importo") != ((long)(importo * 100)).ToString("D6"))
                {
                    return Refuse("002", "Importo errato.");
                }
                if (residuo <= 0)
                {
                    return Refuse("003", "Documento già pagato.");
                }
                return Gateway.Ok(new JsonObject
                {
                    ["CodiceEsito"] = "000", ["DescrizioneEsito"] = "Documento pagabile", ["Commodity"] = found.Supply.Commodity,
                    ["NumeroDocumento"] = found.Rata?.IdModulo ?? found.Bill.NumeroDocumento, ["TipologiaDocumento"] = found.Rata == null ? "F" : "R",
                    ["Businesspartner"] = found.Supply.CardText("businessPartner"), ["Contratto"] = found.Supply.NumeroContratto,
                    ["Controcontrattuale"] = found.Supply.ContoContrattuale, ["NumeroFornitura"] = found.Supply.CodiceFornitura,
                    ["ImportoDaPagare"] = Amount(importo), ["ImportoResiduo"] = Amount(residuo), ["Datascadenza"] = found.Rata?.Scadenza ?? found.Bill.DataScadenza
                });
            });

            // QRCodeInteractor.GetStoricoPagamentiQRCode (GET canale): the bills the customer paid by QR code; codice -1 none.
            app.MapGet(Gateway.Web("pag", "v1/bollette/fatture/qrcode"), (HttpRequest request) => Gateway.ForCustomer(request, state, customer =>
            {
                var list = new JsonArray(customer.PagamentiQr.Select(p => p.DeepClone()).ToArray());
                return list.Count == 0 ? Gateway.Fail("-1", "KO", "Nessun pagamento con QR code.", new JsonObject { ["pagamenti"] = list })
                    : Gateway.Ok(new JsonObject { ["pagamenti"] = list });
            }));

            // InteractorSubscription.GetRicevuta (GET faroML/{supplyCode}/{documentId}/{yyyy-MM-dd}/{documentType}): a
            // receipt of the customer's supply issued that day, as a base64 HTML page made from its data.
            app.MapGet("/msa/2g-ind/api/query/v1/subscription/faroML/{supply}/{document}/{date}/{type}", (HttpRequest request, string supply, string document, string date) =>
                Gateway.ForCustomer(request, state, customer =>
                {
                    var owner = customer.Supplies.FirstOrDefault(s => s.CodiceFornitura == supply);
                    var bill = owner?.Bills.FirstOrDefault(b => b.NumeroDocumento == document && b.DataEmissione == date);
                    if (bill == null)
                    {
                        return Gateway.Fail("1", "KO", "Ricevuta non disponibile.");
                    }
                    string html = "<html><body><h1>Ricevuta n. " + bill.NumeroDocumento + "</h1><p>" + customer.FirstName + " " + customer.LastName + " - " + customer.Cf
                        + "</p><p>Fornitura " + owner.CodiceFornitura + " (" + owner.Commodity + ")</p><p>Emessa il " + bill.DataEmissione + ", scadenza " + bill.DataScadenza
                        + "</p><p>Importo " + Amount(bill.Importo) + " EUR, da pagare " + Amount(bill.Residuo) + " EUR</p></body></html>";
                    return Gateway.Ok(new JsonObject { ["code"] = "0", ["description"] = "OK", ["htmlDoc"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(html)) });
                }));
        }

        static async Task<IResult> Fattibilita(HttpRequest request, State state)
        {
            var customer = Gateway.Session(request, state);
            var data = await Gateway.Data(request);
            var supply = customer.Supplies.FirstOrDefault(s => s.CodiceFornitura == Gateway.Text(data, "codiceFornitura"));
            if (supply == null)
            {
                return Gateway.Fail("1", "KO", "Fornitura non trovata.");
            }
            string attivita = (string)data["specificaAttivita"]?.AsArray().FirstOrDefault();
            string canale = supply.CardText("canalePag")?.ToLowerInvariant();
            bool ok = (supply.Commodity == "luce" || supply.Commodity == "gas") && supply.CardText("stato") == "attiva"
                && (attivita == "MODIFICA" ? canale == "carta credito" || canale == "paypal" : attivita == "ATTIVA");
            return Gateway.Ok(new JsonObject
            {
                ["FattibilitaMMP"] = ok ? "OK" : "KO",
                ["codiceErrore"] = new JsonArray(state.Pagamenti.EsitiDomiciliazione.Select(e => e.DeepClone()).ToArray())
            });
        }

        /// <summary>
        /// The bill of the supply with that number, or the bill whose instalment has that payment form.
        /// </summary>
        static (Supply Supply, Bill Bill, Rata Rata) Find(Supply supply, string id)
        {
            foreach (var bill in supply.Bills)
            {
                if (bill.NumeroDocumento == id)
                {
                    return (supply, bill, null);
                }
                var rata = bill.Rate?.FirstOrDefault(r => r.IdModulo == id);
                if (rata != null)
                {
                    return (supply, bill, rata);
                }
            }
            return (supply, null, null);
        }

        static IResult Refuse(string codice, string descrizione) =>
            Gateway.Fail(codice, "KO", descrizione, new JsonObject { ["CodiceEsito"] = codice, ["DescrizioneEsito"] = descrizione });

        static string Amount(decimal value) => value.ToString("0.00", Invariant);

        /// <summary>
        /// The order's seal for the gateway (SHA-256 of its fields).
        /// </summary>
        static string Mac(params string[] fields) => Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(string.Join("&", fields)))).ToLowerInvariant();
    }
}
