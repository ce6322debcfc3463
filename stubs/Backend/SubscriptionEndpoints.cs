// Stand-in for the supplier's backend: the flat-fee subscription of a power supply (the plans on
// offer, the plan in force and its changes, the e-box credit of each monthly receipt, the daily
// consumption) and the Scegli Tu plans of a supply with their change.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Backend
{
    public partial class State
    {
        /// <summary>
        /// The subscription plans on offer.
        /// </summary>
        public List<SubscriptionPlan> Plans { get; set; } = new List<SubscriptionPlan>();
    }

    public partial class Supply
    {
        /// <summary>
        /// The subscription plan in force.
        /// </summary>
        public string PlanId { get; set; }
        /// <summary>
        /// The plans taken, oldest first: the first is the plan of the activation.
        /// </summary>
        public List<PlanChange> PlanChanges { get; set; }
        /// <summary>
        /// The e-box movement of each monthly receipt: the credit of the kWh left unused (negative
        /// over the plan).
        /// </summary>
        public List<EboxMonth> Ebox { get; set; }
        /// <summary>
        /// The Scegli Tu plans the supply may take, and the one it has.
        /// </summary>
        public List<PianoScegliTu> PianiScegliTu { get; set; }
        public string IdPianoScegliTu { get; set; }
        /// <summary>
        /// The day of the last Scegli Tu change: one change a month.
        /// </summary>
        [JsonIgnore] public DateTime? CambioScegliTu { get; set; }
    }

    public class SubscriptionPlan
    {
        public string PlanId { get; set; }
        public string PsmSmart { get; set; }
        public string Label { get; set; }
        public decimal Kwh { get; set; }
        public decimal Cost { get; set; }
        public string Description { get; set; }
    }

    public class PlanChange
    {
        public string Date { get; set; }
        public string PlanId { get; set; }
    }

    public class EboxMonth
    {
        public string Month { get; set; }
        public decimal Kwh { get; set; }
        public decimal Amount { get; set; }
    }

    public class PianoScegliTu
    {
        public string IdPiano { get; set; }
        public string NomePiano { get; set; }
        public string DescrizionePiano { get; set; }
        public JsonArray FasceOrarie { get; set; }
    }

    public static class SubscriptionEndpoints
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        static readonly CultureInfo Italian = new CultureInfo("it-IT");
        const string KoScegliTu = "CPST-01";

        public static void Map(WebApplication app, State state)
        {
            // InteractorSubscription.GetTopEbox: the e-box after the last receipt and its summary.
            app.MapGet(Gateway.TwoG("query", "v1/subscription/moneybox/{userNumber}/{pod}/last"), (HttpRequest request, string userNumber, string pod) =>
                WithSubscription(request, state, userNumber, pod, supply => Gateway.Ok(new JsonObject
                {
                    ["moneyBox"] = MoneyBoxes(state, supply).LastOrDefault() ?? new JsonObject { ["cumulativeAmount"] = "0", ["cumulativeTypeIsReal"] = true },
                    ["summary"] = Summary(supply)
                })));

            // InteractorSubscription.GetAllEBox (startDate yyyyMM): the receipts' e-box movements from that month on.
            app.MapGet(Gateway.TwoG("query", "v1/subscription/moneybox/{userNumber}/{pod}"), (HttpRequest request, string userNumber, string pod) =>
                WithSubscription(request, state, userNumber, pod, supply =>
                {
                    string from = request.Query["startDate"];
                    if (string.IsNullOrEmpty(from))
                    {
                        return Gateway.Missing("startDate");
                    }
                    var list = MoneyBoxes(state, supply).Where(m => string.CompareOrdinal(Date((string)m["refPeriodStartDate"]).ToString("yyyyMM"), from) >= 0);
                    return Gateway.Ok(new JsonObject { ["moneyBoxList"] = new JsonArray(list.ToArray()), ["summary"] = Summary(supply) });
                }));

            // InteractorSubscription.GetPianoAttivo: the plan in force with the consumption of the last month measured.
            app.MapGet(Gateway.TwoG("query", "v1/subscription/plan/{userNumber}/{pod}/last"), (HttpRequest request, string userNumber, string pod) =>
                WithSubscription(request, state, userNumber, pod, supply =>
                {
                    var (last, used, plan) = LastMonth(state, supply);
                    var change = (supply.PlanChanges ?? new List<PlanChange>()).LastOrDefault();
                    var lastPlan = PlanJson(plan);
                    lastPlan["changeRequestDate"] = change == null ? null : Date(change.Date).ToString("dd.MM.yyyy");
                    lastPlan["consumption"] = last == null ? null : used.ToString("0.#", Italian);
                    lastPlan["maxMonthlyConsumption"] = plan?.Kwh.ToString(Invariant);
                    lastPlan["threshold"] = last == null ? null : Threshold(used, plan);
                    lastPlan["measureDate"] = last?.ToString("dd.MM.yyyy");
                    lastPlan["startDateConsumption"] = last?.ToString("dd.MM.yyyy");
                    return Gateway.Ok(new JsonObject { ["lastChangePlan"] = plan == null ? null : lastPlan });
                }));

            // InteractorSubscription.GetPlanDetail (psmSmart of the plan to come, if any): one plan of the offer.
            app.MapGet(Gateway.TwoG("query", "v1/subscription/plan/{planId}"), (HttpRequest request, string planId) =>
            {
                if (Gateway.Session(request, state) == null)
                {
                    return Gateway.Expired();
                }
                var plan = state.Plans.FirstOrDefault(p => p.PlanId == planId);
                if (plan == null)
                {
                    return Gateway.Fail("1", "KO", "Piano non trovato.");
                }
                string future = request.Query["psmSmart"];
                var next = string.IsNullOrEmpty(future) ? null : state.Plans.FirstOrDefault(p => p.PsmSmart == future);
                return Gateway.Ok(new JsonObject { ["plan"] = PlanJson(plan), ["futurePlan"] = next == null ? null : PlanJson(next) });
            });

            // InteractorSubscription.GetPlanHistory (data yyyyMM): the plans taken up to that month, newest first.
            app.MapGet(Gateway.TwoG("query", "v1/subscription/plan/{userNumber}/{pod}"), (HttpRequest request, string userNumber, string pod) =>
                WithSubscription(request, state, userNumber, pod, supply =>
                {
                    string month = request.Query["data"];
                    if (string.IsNullOrEmpty(month))
                    {
                        return Gateway.Missing("data");
                    }
                    var list = (supply.PlanChanges ?? new List<PlanChange>()).Where(c => string.CompareOrdinal(Date(c.Date).ToString("yyyyMM"), month) <= 0).Reverse().Select(c =>
                    {
                        var item = PlanJson(state.Plans.FirstOrDefault(p => p.PlanId == c.PlanId));
                        item["changeRequestDate"] = Date(c.Date).ToString("dd.MM.yyyy");
                        return (JsonNode)item;
                    });
                    return Gateway.Ok(new JsonObject { ["changePlanList"] = new JsonArray(list.ToArray()) });
                }));

            // InteractorSubscription.GetAllPlans (psmSmart of the plan in force): the plans on offer.
            app.MapGet(Gateway.TwoG("query", "v1/subscription/plan"), (HttpRequest request) =>
            {
                if (Gateway.Session(request, state) == null)
                {
                    return Gateway.Expired();
                }
                if (string.IsNullOrEmpty(request.Query["psmSmart"]))
                {
                    return Gateway.Missing("psmSmart");
                }
                return Gateway.Ok(new JsonObject { ["planList"] = new JsonArray(state.Plans.Select(p => (JsonNode)PlanJson(p)).ToArray()) });
            });

            // InteractorSubscription.ChangePlan (ChangePlanRequest {pod, userNumber, date yyyyMMdd, planId}): the plan
            // chosen is in force from then on, and so on the supply's card.
            app.MapPost(Gateway.TwoG("command", "v1/subscription/plan"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                return WithSubscription(request, state, Gateway.Text(data, "userNumber"), Gateway.Text(data, "pod"), supply =>
                {
                    var plan = state.Plans.FirstOrDefault(p => p.PlanId == Gateway.Text(data, "planId"));
                    if (plan == null)
                    {
                        return Gateway.Fail("1", "KO", "Piano non trovato.");
                    }
                    if (plan.PlanId == supply.PlanId)
                    {
                        return Gateway.Fail("1", "KO", "Il piano scelto è già il tuo piano.");
                    }
                    string date = Gateway.Text(data, "date");
                    supply.PlanId = plan.PlanId;
                    (supply.PlanChanges ??= new List<PlanChange>()).Add(new PlanChange { Date = (date == null ? DateTime.Today : Date(date)).ToString("yyyy-MM-dd"), PlanId = plan.PlanId });
                    var info = Card(supply, "subscriptionInfo") as JsonObject ?? new JsonObject();
                    info["psmSmart"] = plan.PsmSmart;
                    info["sfid"] = plan.PlanId;
                    info["label"] = plan.Label;
                    info["maxConsumo"] = plan.Kwh.ToString(Invariant);
                    info["costo"] = plan.Cost.ToString("0.##", Invariant);
                    supply.Card["subscriptionInfo"] = info;
                    return Gateway.Ok(new JsonObject());
                });
            });

            // InteractorSubscription.GetLastDailyConsumption (startdate and enddate yyyyMMdd): the days measured in
            // the period and their recap against the plan of the period.
            app.MapGet(Gateway.TwoG("query", "v1/subscription/dailyconsumption/{userNumber}/{pod}"), (HttpRequest request, string userNumber, string pod) =>
                WithSubscription(request, state, userNumber, pod, supply =>
                {
                    string start = request.Query["startdate"], end = request.Query["enddate"];
                    if (string.IsNullOrEmpty(start) || string.IsNullOrEmpty(end))
                    {
                        return Gateway.Missing(string.IsNullOrEmpty(start) ? "startdate" : "enddate");
                    }
                    var days = Days(supply).Where(d => d.Date >= Date(start) && d.Date <= Date(end)).OrderBy(d => d.Date).ToList();
                    if (days.Count == 0)
                    {
                        return Gateway.Fail("1", "KO", "Consumi non disponibili per il periodo.");
                    }
                    var plan = PlanAt(state, supply, Date(start));
                    decimal used = days.Sum(d => d.Kwh);
                    var recap = PlanJson(plan);
                    recap["pod"] = supply.Pod;
                    recap["userNumber"] = supply.CodiceFornitura;
                    recap["totCumulativeMonthlyConsumption"] = used.ToString("0.#", Italian);
                    recap["kWhPacket"] = plan?.Kwh.ToString(Invariant);
                    recap["threshold"] = Threshold(used, plan);
                    return Gateway.Ok(new JsonObject
                    {
                        ["subscriptionDailyConsumptionList"] = new JsonArray(days.Select(d => (JsonNode)new JsonObject
                        {
                            ["startDateConsumption"] = d.Date.ToString("dd.MM.yyyy"),
                            ["totDailyConsumption"] = d.Kwh.ToString("0.0##", Italian),
                            ["real"] = d.Real,
                            ["measureDate"] = d.Date.ToString("dd.MM.yyyy"),
                            ["measureTime"] = "23:59"
                        }).ToArray()),
                        ["recap"] = recap
                    });
                }));

            // ScegliTuInteractor.CambioPianoScegliTu (CambioPianoScegliTuRequest {numeroUtente, stepProcesso, cf,
            // canale, idPiano}): "Verifica" lists the plans of the customer's Scegli Tu supplies, "Conferma" puts the
            // plan chosen in force on the supply numeroUtente; a supply changes plan at most once a month.
            app.MapPost(Gateway.App("feintegration", "v1/cambioPianoScegliTu"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var data = await Gateway.Data(request);
                var supply = customer.Supplies.FirstOrDefault(s => s.PianiScegliTu != null && s.CodiceFornitura == Gateway.Text(data, "numeroUtente"));
                if (supply == null)
                {
                    return Gateway.Fail("1", "KO", "Nessun piano Scegli Tu per la fornitura.");
                }
                switch (Gateway.Text(data, "stepProcesso"))
                {
                    case "Verifica":
                        return Gateway.Ok(new JsonObject { ["forniture"] = new JsonArray(customer.Supplies.Where(s => s.PianiScegliTu != null).Select(Fornitura).ToArray()) });
                    case "Conferma":
                        var piano = supply.PianiScegliTu.FirstOrDefault(p => p.IdPiano == Gateway.Text(data, "idPiano"));
                        if (piano == null || piano.IdPiano == supply.IdPianoScegliTu)
                        {
                            return Gateway.Fail("1", "KO", "Il piano scelto non è tra quelli attivabili.");
                        }
                        if (ChangedThisMonth(supply))
                        {
                            return Gateway.Fail("1", KoScegliTu, "Hai già cambiato piano questo mese.");
                        }
                        supply.IdPianoScegliTu = piano.IdPiano;
                        supply.CambioScegliTu = DateTime.Today;
                        supply.Card["offertaAttiva"] = piano.NomePiano;
                        return Gateway.Ok(new JsonObject { ["forniture"] = new JsonArray(Fornitura(supply)) });
                    default:
                        return Gateway.Missing("stepProcesso");
                }
            });
        }

        /// <summary>
        /// The session's subscription supply (userNumber is the supply code), or the refusal.
        /// </summary>
        static IResult WithSubscription(HttpRequest request, State state, string userNumber, string pod, Func<Supply, IResult> then)
        {
            var customer = Gateway.Session(request, state);
            if (customer == null)
            {
                return Gateway.Expired();
            }
            var supply = customer.Supplies.FirstOrDefault(s => s.PlanId != null && s.CodiceFornitura == userNumber && s.Pod == pod);
            return supply == null ? Gateway.Fail("1", "KO", "Fornitura in abbonamento non trovata.") : then(supply);
        }

        /// <summary>
        /// A field of the supply's card as JSON; null when the card has none.
        /// </summary>
        static JsonNode Card(Supply supply, string field) => supply.Card.TryGetValue(field, out var value) ? JsonSerializer.SerializeToNode(value, State.Json) : null;

        static DateTime Date(string text) => DateTime.ParseExact(text, new[] { "yyyy-MM-dd", "yyyyMMdd", "dd.MM.yyyy" }, Invariant, DateTimeStyles.None);

        /// <summary>
        /// The days measured (data.json "dailyConsumption": date, kwh, and real when it is an estimate).
        /// </summary>
        static List<(DateTime Date, decimal Kwh, bool Real)> Days(Supply supply) =>
            (Card(supply, "dailyConsumption") as JsonArray ?? new JsonArray()).Select(d => (Date((string)d["date"]), (decimal)d["kwh"], (bool?)d["real"] ?? true)).ToList();

        /// <summary>
        /// The supply's card (v3/getcards): a subscription's card has the consumption of the month last measured, as GetPianoAttivo's.
        /// </summary>
        public static JsonNode CardJson(State state, Supply supply)
        {
            var card = JsonSerializer.SerializeToNode(supply, State.Json);
            if (supply.PlanId != null && card["subscriptionInfo"] is JsonObject info)
            {
                var (last, used, plan) = LastMonth(state, supply);
                info["consumo"] = last == null ? null : used.ToString("0.#", Italian);
                info["dataConsumo"] = last?.ToString("dd.MM.yyyy");
                info["soglia"] = last == null ? null : Threshold(used, plan);
            }
            return card;
        }

        /// <summary>
        /// The last day measured, the kWh of its month and the plan in force.
        /// </summary>
        static (DateTime? Last, decimal Used, SubscriptionPlan Plan) LastMonth(State state, Supply supply)
        {
            var days = Days(supply);
            var last = days.Count == 0 ? (DateTime?)null : days.Max(d => d.Date);
            decimal used = days.Where(d => last != null && d.Date.Year == last.Value.Year && d.Date.Month == last.Value.Month).Sum(d => d.Kwh);
            return (last, used, state.Plans.FirstOrDefault(p => p.PlanId == supply.PlanId));
        }

        /// <summary>
        /// The plan in force on a day: the last one taken by then, else the first taken.
        /// </summary>
        static SubscriptionPlan PlanAt(State state, Supply supply, DateTime day)
        {
            var changes = supply.PlanChanges ?? new List<PlanChange>();
            string id = changes.LastOrDefault(c => Date(c.Date) <= day)?.PlanId ?? changes.FirstOrDefault()?.PlanId ?? supply.PlanId;
            return state.Plans.FirstOrDefault(p => p.PlanId == id);
        }

        /// <summary>
        /// "1" under 80% of the plan's kWh, "2" up to the plan, "3" over it.
        /// </summary>
        static string Threshold(decimal used, SubscriptionPlan plan) =>
            plan == null || plan.Kwh <= 0 ? null : used < plan.Kwh * 0.8m ? "1" : used <= plan.Kwh ? "2" : "3";

        static JsonObject PlanJson(SubscriptionPlan plan) => plan == null ? new JsonObject() : new JsonObject
        {
            ["planId"] = plan.PlanId,
            ["psmSmart"] = plan.PsmSmart,
            ["label"] = plan.Label,
            ["cost"] = plan.Cost.ToString("0.00", Invariant),
            ["kwh"] = plan.Kwh.ToString(Invariant),
            ["shortDescription"] = plan.Kwh.ToString(Invariant) + " kWh al mese",
            ["fullDescription"] = plan.Description
        };

        /// <summary>
        /// Each receipt's e-box movement with the balance it leaves, oldest first.
        /// </summary>
        static List<JsonObject> MoneyBoxes(State state, Supply supply)
        {
            decimal total = 0;
            var months = (supply.Ebox ?? new List<EboxMonth>()).OrderBy(e => e.Month).ToList();
            return months.Select(e =>
            {
                var first = DateTime.ParseExact(e.Month, "yyyy-MM", Invariant);
                var plan = PlanAt(state, supply, first);
                total += e.Amount;
                return new JsonObject
                {
                    ["pod"] = supply.Pod,
                    ["userNumber"] = supply.CodiceFornitura,
                    ["refPeriodStartDate"] = first.ToString("dd.MM.yyyy"),
                    ["refPeriodEndDate"] = first.AddMonths(1).AddDays(-1).ToString("dd.MM.yyyy"),
                    ["invoiceNumber"] = "R" + first.ToString("yyyyMM") + supply.CodiceFornitura,
                    ["invoiceAmount"] = e.Amount.ToString("0.00", Invariant),
                    ["invoiceTypeIsReal"] = true,
                    ["invoiceIssueDate"] = first.AddMonths(1).ToString("dd.MM.yyyy"),
                    ["cumulativeValidityStartDate"] = DateTime.ParseExact(months[0].Month, "yyyy-MM", Invariant).ToString("dd.MM.yyyy"),
                    ["cumulativeAmount"] = total.ToString("0.00", Invariant),
                    ["cumulativeTypeIsReal"] = true,
                    ["planId"] = plan?.PlanId,
                    ["planKwh"] = plan?.Kwh.ToString(Invariant)
                };
            }).ToList();
        }

        /// <summary>
        /// The balance after the last receipt against the cap of the card ("avvicinamento cap" from 80% of it).
        /// </summary>
        static JsonObject Summary(Supply supply)
        {
            decimal total = (supply.Ebox ?? new List<EboxMonth>()).Sum(e => e.Amount);
            decimal.TryParse((string)Card(supply, "subscriptionInfo")?["cap"], NumberStyles.Number, Invariant, out var cap);
            var last = (supply.Ebox ?? new List<EboxMonth>()).OrderBy(e => e.Month).LastOrDefault();
            return new JsonObject
            {
                ["refPeriodEndDate"] = last == null ? null : DateTime.ParseExact(last.Month, "yyyy-MM", Invariant).AddMonths(1).AddDays(-1).ToString("dd.MM.yyyy"),
                ["cumulativeAmount"] = total.ToString("0.00", Invariant),
                ["cumulativeTrend"] = total > 0 ? "Positivo" : total < 0 ? "Negativo" : "Zero",
                ["cap"] = cap.ToString("0.##", Invariant),
                ["capStatus"] = cap > 0 && Math.Abs(total) >= cap * 0.8m ? "avvicinamento cap" : "sotto cap"
            };
        }

        static bool ChangedThisMonth(Supply supply) =>
            supply.CambioScegliTu is DateTime day && day.Year == DateTime.Today.Year && day.Month == DateTime.Today.Month;

        /// <summary>
        /// A Scegli Tu supply with its plans ("attivo" the one it has) and whether it may change plan now.
        /// </summary>
        static JsonNode Fornitura(Supply supply)
        {
            bool ko = ChangedThisMonth(supply);
            return new JsonObject
            {
                ["indirizzoFornitura"] = supply.CardText("indFornitura"),
                ["numeroCliente"] = supply.CodiceFornitura,
                ["tipoCommodity"] = supply.Commodity,
                ["esitoFornitura"] = ko ? "KO" : "OK",
                ["esitoFornituraCodice"] = ko ? KoScegliTu : null,
                ["esitoFornituraDescrizione"] = ko ? "Hai già cambiato piano questo mese." : null,
                ["piani"] = new JsonArray(supply.PianiScegliTu.Select(p => (JsonNode)new JsonObject
                {
                    ["idPiano"] = p.IdPiano,
                    ["nomePiano"] = p.NomePiano,
                    ["descrizionePiano"] = p.DescrizionePiano,
                    ["stato"] = p.IdPiano == supply.IdPianoScegliTu ? "attivo" : "non attivo",
                    ["fasceOrarie"] = p.FasceOrarie?.DeepClone()
                }).ToArray())
            };
        }
    }
}
