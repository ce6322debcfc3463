// Stand-in for the supplier's backend: a smart (2G) meter's readings and the Ore Free slots. The hourly
// readings are worked out from the meter's data in data.json (its kWh per hour on weekdays and on weekends,
// times the month's factor), for its last months up to two days ago (readings come 48 hours later); the
// Ore Free slots (the supply's default slot and the slots chosen for single days) change with the commands.
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Backend
{
    public partial class Supply
    {
        /// <summary>
        /// The supply's smart (2G) meter; none: an older meter, with no hourly readings.
        /// </summary>
        public Meter2G Contatore2G { get; set; }
        /// <summary>
        /// The Ore Free slots of an Ore Free supply.
        /// </summary>
        public OreFreeSlots OreFree { get; set; }
        /// <summary>
        /// A request on the supply still being worked (e.g. "Cambio potenza"): no slot change meanwhile.
        /// </summary>
        public string OperazioneInCorso { get; set; }

        string fasciaOdierna, dataInizioCalendario;

        /// <summary>
        /// Card field: the start hour of today's Ore Free slot.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string FasciaOdierna { get => OreFree?.SlotOn(DateTime.Today) ?? fasciaOdierna; set => fasciaOdierna = value; }

        /// <summary>
        /// Card field (yyyyMMdd): the first day of the Ore Free consumption calendar, the meter's first reading.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string DataInizioCalendario
        {
            get => dataInizioCalendario ?? (OreFree != null ? Contatore2G?.First.ToString("yyyyMMdd") : null);
            set => dataInizioCalendario = value;
        }

        [JsonIgnore] public int OreFreeHours => int.TryParse(CardText("numeroOreFree"), out var hours) ? hours : 3;
    }

    public class Meter2G
    {
        /// <summary>
        /// Months of readings kept: this month and the ones before it.
        /// </summary>
        public int Mesi { get; set; }
        public decimal PrezzoKwh { get; set; }
        /// <summary>
        /// kWh of each hour (0-23) from Monday to Friday, and on Saturday and Sunday.
        /// </summary>
        public List<decimal> OrarioFeriale { get; set; }
        public List<decimal> OrarioFestivo { get; set; }
        /// <summary>
        /// January to December: the factor of that month's use.
        /// </summary>
        public List<decimal> FattoreMese { get; set; }

        public DateTime First => new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1 - Mesi);
        public DateTime Last => DateTime.Today.AddDays(-2);

        /// <summary>
        /// The 24 hourly readings of the day; null when the meter has none for it.
        /// </summary>
        public decimal[] Hours(DateTime day)
        {
            if (day < First || day > Last)
            {
                return null;
            }
            var profile = day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday ? OrarioFestivo : OrarioFeriale;
            return profile.Select(kwh => kwh * FattoreMese[day.Month - 1]).ToArray();
        }
    }

    public class OreFreeSlots
    {
        /// <summary>
        /// Start hour of the Ore Free of every day with no slot of its own.
        /// </summary>
        public string DefaultSlot { get; set; }
        /// <summary>
        /// Day (yyyy-MM-dd) → start hour chosen for that day.
        /// </summary>
        public Dictionary<string, string> Slots { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// The default slots in force before the last changes (from, slot), so past days keep theirs.
        /// </summary>
        readonly List<(DateTime From, string Slot)> defaults = new List<(DateTime, string)>();

        public string SlotOn(DateTime day) => Slots.TryGetValue(day.ToString("yyyy-MM-dd"), out var slot) ? slot
            : defaults.LastOrDefault(d => d.From <= day).Slot ?? DefaultSlot;

        public void SetDefault(DateTime from, string slot)
        {
            if (defaults.Count == 0)
            {
                defaults.Add((DateTime.MinValue, DefaultSlot));
            }
            defaults.RemoveAll(d => d.From >= from);
            defaults.Add((from, slot));
            DefaultSlot = slot;
        }
    }

    public static class ConsumptionEndpoints
    {
        static readonly CultureInfo Italian = CultureInfo.GetCultureInfo("it-IT");
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static void Map(WebApplication app, State state)
        {
            // InteractorConsumi2G.GetPrecheck2G (RequestPrecheck2G {pod, userNumber}): the supply's meter gives hourly readings.
            app.MapPost(Gateway.TwoG("query", "v1/precheck2G"), async (HttpRequest request) =>
                WithSupply(request, state, await Gateway.Data(request), supply => Gateway.Ok(new JsonObject { ["result"] = supply.Contatore2G != null })));

            // InteractorConsumi2G.AggregateConsumption (RequestAggregateConsumption {pod, userNumber, validityFrom, validityTo
            // ddMMyyyy, ruleReferenceIds}): per day of the period, its hourly readings and its total.
            app.MapPost(Gateway.TwoG("query", "v1/aggregateConsumption"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                return WithSupply(request, state, data, supply =>
                {
                    var answer = new JsonObject { ["esitoRichiesta"] = "1" };
                    if (!Day(Gateway.Text(data, "validityFrom"), "ddMMyyyy", out var from) || !Day(Gateway.Text(data, "validityTo"), "ddMMyyyy", out var to) || from > to)
                    {
                        answer["codiceRitorno"] = "WS2G001";
                        answer["descrizioneCodiceRitorno"] = "Periodo richiesto non valido.";
                        return Gateway.Ok(answer);
                    }
                    var days = Enumerable.Range(0, (to - from).Days + 1).Select(i => from.AddDays(i))
                        .Select(day => (Day: day, Hours: supply.Contatore2G?.Hours(day))).Where(d => d.Hours != null).ToList();
                    if (days.Count == 0)
                    {
                        answer["codiceRitorno"] = "WS2G067";
                        answer["descrizioneCodiceRitorno"] = "Nessuna lettura del contatore nel periodo richiesto.";
                        return Gateway.Ok(answer);
                    }
                    var rules = (data["ruleReferenceIds"] as JsonArray)?.Select(r => r?.ToString()).ToList() ?? new List<string>();
                    var aggregations = new JsonArray();
                    if (rules.Contains("hourlyConsumption"))
                    {
                        aggregations.Add(Aggregation("hourlyConsumption", days.Select(d => Result(d.Day.ToString("ddMMyyyy"),
                            d.Hours.Select((kwh, hour) => ("H" + (hour + 1), kwh))))));
                    }
                    if (rules.Contains("dailyConsumption"))
                    {
                        aggregations.Add(Aggregation("dailyConsumption", days.Select(d => Result(d.Day.ToString("dd.MM.yyyy", Invariant),
                            new[] { ("D", d.Hours.Sum()) }))));
                    }
                    answer["esitoRichiesta"] = "0";
                    answer["codiceRitorno"] = "WS2G000";
                    answer["aggregationResult"] = new JsonObject
                    {
                        ["pod"] = supply.Pod, ["userNumber"] = supply.CodiceFornitura, ["channel"] = "APP",
                        ["total"] = Number(days.Sum(d => d.Hours.Sum())),
                        ["validityFrom"] = Gateway.Text(data, "validityFrom"), ["validityTo"] = Gateway.Text(data, "validityTo"),
                        ["aggregations"] = aggregations
                    };
                    return Gateway.Ok(answer);
                });
            });

            // InteractorOreFree.DailyConsumptionLastSlot: the last day with readings of an Ore Free supply.
            app.MapGet(Gateway.TwoG("query", "v1/dailyconsumption/{pod}/last"), (HttpRequest request, string pod) =>
                WithSupply(request, state, new JsonObject { ["pod"] = pod }, supply => Gateway.Ok(supply.Contatore2G == null || supply.OreFree == null ? new JsonObject()
                    : new JsonObject { ["dailySlot"] = new JsonObject { ["date"] = supply.Contatore2G.Last.ToString("yyyyMMdd") } })));

            // InteractorOreFree.DailyConsumption (date yyyyMMdd): an Ore Free supply's hourly readings of the day, those in its
            // slot, their cost; no dailySlot for a day without readings (the app shows it as still being worked out).
            app.MapGet(Gateway.TwoG("query", "v1/dailyconsumption/{pod}"), (HttpRequest request, string pod) =>
                WithSupply(request, state, new JsonObject { ["pod"] = pod }, supply =>
                {
                    if (supply.OreFree == null || !Day(request.Query["date"], "yyyyMMdd", out var day) || supply.Contatore2G?.Hours(day) is not decimal[] hours)
                    {
                        return Gateway.Ok(new JsonObject());
                    }
                    int start = int.Parse(supply.OreFree.SlotOn(day), Invariant);
                    Func<int, bool> free = hour => hour >= start && hour < start + supply.OreFreeHours;
                    var price = supply.Contatore2G.PrezzoKwh;
                    var cost = hours.Select((kwh, hour) => free(hour) ? 0 : kwh * price).ToArray();
                    var freeKwh = hours.Where((kwh, hour) => free(hour)).Sum();
                    return Gateway.Ok(new JsonObject
                    {
                        ["dailySlot"] = new JsonObject
                        {
                            ["pod"] = supply.Pod, ["date"] = day.ToString("yyyyMMdd"), ["userCode"] = supply.CodiceFornitura,
                            ["freeSlot"] = supply.OreFree.SlotOn(day), ["scanningType"] = "R", ["scanningDate"] = day.AddDays(2).ToString("yyyyMMdd"),
                            ["dailyKwh"] = hours.Sum().ToString("0.00", Italian), ["dailyKwhFree"] = freeKwh.ToString("0.00", Italian),
                            ["dailyCost"] = cost.Sum().ToString("0.00", Italian), ["dailyCostFree"] = (freeKwh * price).ToString("0.00", Italian),
                            ["kwh"] = new JsonArray(hours.Select(kwh => (JsonNode)kwh.ToString("0.000", Italian)).ToArray()),
                            ["cost"] = new JsonArray(cost.Select(c => (JsonNode)c.ToString("0.000", Italian)).ToArray())
                        }
                    });
                }));

            // InteractorOreFree.FreeSlot (startdate, enddate yyyyMMdd): the slot of each day.
            app.MapGet(Gateway.TwoG("query", "v1/freeslot/{pod}"), (HttpRequest request, string pod) =>
                WithOreFree(request, state, pod, supply =>
                {
                    if (!Day(request.Query["startdate"], "yyyyMMdd", out var from) || !Day(request.Query["enddate"], "yyyyMMdd", out var to) || to < from || (to - from).Days > 31)
                    {
                        return Gateway.Fail("1", "KO", "Periodo richiesto non valido.");
                    }
                    return Gateway.Ok(new JsonObject
                    {
                        ["freeSlotList"] = new JsonArray(Enumerable.Range(0, (to - from).Days + 1).Select(i => from.AddDays(i))
                            .Select(day => (JsonNode)new JsonObject { ["date"] = day.ToString("yyyyMMdd"), ["slot"] = supply.OreFree.SlotOn(day) }).ToArray())
                    });
                }));

            // InteractorOreFree.DefaultSlot: the default slot.
            app.MapGet(Gateway.TwoG("query", "v1/defaultslot/{pod}"), (HttpRequest request, string pod) =>
                WithOreFree(request, state, pod, supply => Gateway.Ok(new JsonObject { ["defaultSlot"] = supply.OreFree.DefaultSlot })));

            // InteractorOreFree.Fattibilita2G (RequestEsitoFattibilita2G {idAsset, channel, processName}): a slot may be
            // changed unless another request on the supply is still being worked.
            app.MapPost(Gateway.TwoG("query", "v1/checkfeasibility"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                string asset = Gateway.Text(await Gateway.Data(request), "idAsset");
                var supply = customer.Supplies.FirstOrDefault(s => asset != null && s.CardText("idAsset") == asset);
                if (supply == null)
                {
                    return Gateway.Fail("1", "KO", "Fornitura non trovata.");
                }
                bool busy = supply.OreFree == null || supply.OperazioneInCorso != null;
                return Gateway.Ok(new JsonObject
                {
                    ["outcome"] = busy ? "KO" : "OK", ["outcomeCode"] = busy ? "F02" : "F00", ["idAsset"] = asset, ["sourceSystem"] = "SAP",
                    ["description"] = busy ? "Richiesta in corso sulla fornitura: " + (supply.OperazioneInCorso ?? "offerta senza Ore Free") + "." : "Cambio fascia fattibile."
                });
            });

            // SessionManager.OkSap → InteractorOreFree.OkaySap (canale, data dd.MM.yyyy, cf): the supply is active and the tax
            // code, when sent, is its holder's.
            app.MapGet(Gateway.TwoG("query", "v1/checkoksap/{pod}"), (HttpRequest request, string pod) =>
                WithSupply(request, state, new JsonObject { ["pod"] = pod }, supply =>
                {
                    var customer = Gateway.Session(request, state);
                    string cf = request.Query["cf"];
                    bool ok = supply.CardText("stato") == "attiva"
                        && (string.IsNullOrEmpty(cf) || string.Equals(cf, customer.Cf, StringComparison.OrdinalIgnoreCase));
                    return Gateway.Ok(new JsonObject { ["idRichiestali"] = "RQ" + supply.CodiceFornitura + DateTime.Now.ToString("yyMMddHHmmss"), ["esito"] = ok ? "OK" : "KO" });
                }));

            // PresenterModificaOreFree → CommandDefaultSlot (Request_SetDefaultSlot {pod, date, defaultSlot, idAsset}): the
            // default slot from that day on (today at the earliest); days with a slot of their own keep it.
            app.MapPost(Gateway.TwoG("command", "v1/defaultslot"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                return WithOreFree(request, state, Gateway.Text(data, "pod"), supply =>
                {
                    string slot = Gateway.Text(data, "defaultSlot");
                    if (!ValidSlot(supply, slot))
                    {
                        return Gateway.Fail("-1", "KO", "Fascia non valida: le Ore Free devono finire entro le 24.");
                    }
                    var from = Day(Gateway.Text(data, "date"), "yyyyMMdd", out var day) && day > DateTime.Today ? day : DateTime.Today;
                    supply.OreFree.SetDefault(from, slot);
                    return Gateway.Ok(null);
                });
            });

            // PresenterModificaOreFree → CommandFreeSlot (SetFreeSlotRequest {pod, idAsset, freeSlot {date, slot}}): one day's
            // slot, for today and the six days after it; today's only with hours still to come. "-2": outside that window.
            app.MapPost(Gateway.TwoG("command", "v1/freeslot"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                return WithOreFree(request, state, Gateway.Text(data, "pod"), supply =>
                {
                    var freeSlot = data["freeSlot"] as JsonObject ?? new JsonObject();
                    string slot = Gateway.Text(freeSlot, "slot");
                    if (!ValidSlot(supply, slot))
                    {
                        return Gateway.Fail("-1", "KO", "Fascia non valida: le Ore Free devono finire entro le 24.");
                    }
                    if (!Day(Gateway.Text(freeSlot, "date"), "yyyyMMdd", out var day) || day < DateTime.Today || day > DateTime.Today.AddDays(6)
                        || (day == DateTime.Today && int.Parse(slot, Invariant) <= DateTime.Now.Hour))
                    {
                        return Gateway.Fail("-2", "KO", "Le Ore Free si scelgono per i prossimi sette giorni, e per oggi solo tra le ore che devono ancora iniziare.");
                    }
                    supply.OreFree.Slots[day.ToString("yyyy-MM-dd")] = slot;
                    return Gateway.Ok(null);
                });
            });

            // PresenterAlertOreFree → CommandResetSlot (RequestResetSlot {pod, fromDate, idAsset}): from that day on every day
            // follows the default slot again.
            app.MapPost(Gateway.TwoG("command", "v1/resetslot"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                return WithOreFree(request, state, Gateway.Text(data, "pod"), supply =>
                {
                    var from = Day(Gateway.Text(data, "fromDate"), "yyyyMMdd", out var day) && day > DateTime.Today ? day : DateTime.Today;
                    foreach (var key in supply.OreFree.Slots.Keys.Where(k => string.CompareOrdinal(k, from.ToString("yyyy-MM-dd")) >= 0).ToList())
                    {
                        supply.OreFree.Slots.Remove(key);
                    }
                    return Gateway.Ok(null);
                });
            });
        }

        static JsonObject Aggregation(string id, IEnumerable<JsonObject> results) => new JsonObject
        {
            ["referenceID"] = id, ["resultType"] = "kWh", ["results"] = new JsonArray(results.ToArray())
        };

        static JsonObject Result(string date, IEnumerable<(string Name, decimal Kwh)> bins) => new JsonObject
        {
            ["date"] = date, ["measureType"] = "RN",
            ["binValues"] = new JsonArray(bins.Select(b => (JsonNode)new JsonObject { ["name"] = b.Name, ["value"] = Number(b.Kwh) }).ToArray())
        };

        static string Number(decimal kwh) => kwh.ToString("0.###", Invariant);

        static bool Day(string text, string format, out DateTime day) => DateTime.TryParseExact(text, format, Invariant, DateTimeStyles.None, out day);

        /// <summary>
        /// A start hour whose Ore Free end by midnight.
        /// </summary>
        static bool ValidSlot(Supply supply, string slot) => int.TryParse(slot, NumberStyles.None, Invariant, out var hour) && hour + supply.OreFreeHours <= 24;

        /// <summary>
        /// The session customer's supply with that pod.
        /// </summary>
        static IResult WithSupply(HttpRequest request, State state, JsonObject data, Func<Supply, IResult> answer)
        {
            var customer = Gateway.Session(request, state);
            if (customer == null)
            {
                return Gateway.Expired();
            }
            string pod = Gateway.Text(data, "pod");
            var supply = customer.Supplies.FirstOrDefault(s => pod != null && s.Pod == pod);
            return supply == null ? Gateway.Fail("1", "KO", "Fornitura non trovata.") : answer(supply);
        }

        static IResult WithOreFree(HttpRequest request, State state, string pod, Func<Supply, IResult> answer)
            => WithSupply(request, state, new JsonObject { ["pod"] = pod }, supply => supply.OreFree == null ? Gateway.Fail("1", "KO", "La fornitura non ha l'offerta Ore Free.") : answer(supply));
    }
}
