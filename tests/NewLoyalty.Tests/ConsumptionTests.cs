using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// A smart meter's consumption by month and a day's hours (2G) and the Ore Free supply: its daily graph
    /// by calendar, its slots changed, refused outside their window or while another request is open.
    /// </summary>
    public class ConsumptionTests : IClassFixture<BackendProcess>
    {
        private static readonly CultureInfo Italian = CultureInfo.GetCultureInfo("it-IT");
        private readonly BackendProcess backend;

        public ConsumptionTests(BackendProcess backend)
        {
            this.backend = backend;
        }

        /// <summary>
        /// The meter's readings of a day as data.json gives them: the weekday or weekend hourly kWh
        /// times the month's factor, kept for its last months up to two days ago.
        /// </summary>
        private static decimal Readings(string pod, DateTime day)
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "NewLoyalty.sln")))
                dir = dir.Parent;
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(dir.FullName, "stubs", "Backend", "data", "data.json")));
            var meter = data["customers"].AsArray().SelectMany(c => c["supplies"].AsArray()).First(s => (string)s["pod"] == pod)["contatore2G"];
            var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1 - (int)meter["mesi"]);
            if (day < first || day > DateTime.Today.AddDays(-2))
                return 0;
            var profile = meter[day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday ? "orarioFestivo" : "orarioFeriale"].AsArray();
            return profile.Sum(kwh => (decimal)kwh) * (decimal)meter["fattoreMese"][day.Month - 1];
        }

        private static string MonthTotal(string pod, DateTime month)
            => Enumerable.Range(0, DateTime.DaysInMonth(month.Year, month.Month)).Sum(d => Readings(pod, month.AddDays(d))).ToString("0.###", CultureInfo.InvariantCulture);

        private static string MonthLabel(DateTime month) => Italian.TextInfo.ToTitleCase(month.ToString("MMMM yyyy", Italian));

        private AppSession Lorenzo(params string[] then)
        {
            var app = new AppSession(backend.Url);
            HomeTests.LogIn(app, "lorenzo.galli@example.it", "Orario2024!", then);
            return app;
        }

        private AppSession MarioOreFree(params string[] then)
        {
            var app = new AppSession(backend.Url);
            HomeTests.LogIn(app, "mario.rossi@example.it", "Energia2024!", "row fornitureRv 0");
            app.WaitFor("dayFreeRv");
            app.Run(then);
            return app;
        }

        [Fact]
        public void TwoGDailyList_LabelsEveryDayOfTheMonth_TheFirstReadingsDayToo()
        {
            var readings = new System.Collections.Generic.List<NewLoyalty.Consumi2G.Model.Consumi2GMensile>
            {
                new NewLoyalty.Consumi2G.Model.Consumi2GMensile("01.02.2025", "1.5", true),
                new NewLoyalty.Consumi2G.Model.Consumi2GMensile("02.02.2025", "2", false)
            };
            NewLoyalty.Managers.SessionManager.Instance.AppConfig = new NewLoyalty.Models.AppConfig { app = new NewLoyalty.Models.AppConfig.EvvanixEnergiaApp { consumi2G = new NewLoyalty.Models.AppConfig.Consumi2G() } };
            var days = new NewLoyalty.Consumi2G.DettaglioConsumi2GPresenter(null, null).GetInvoiceCosumptions(readings);
            Assert.Equal(Enumerable.Range(1, 28).Select(d => d.ToString()), days.Select(d => d.day));
            Assert.Equal(1.5f, days[0].floatConsumption);
        }

        [Fact]
        public void TwoGConsumption_AMonthPickedInTheCalendarSumsTheMetersReadings()
        {
            var app = Lorenzo("row fornitureRv 0");
            Assert.Contains("tv_title_2g: AppCompatTextView \"I tuoi consumi\"", app.WaitFor("sezione2GView"));

            // Left before the overlay's delay, the page opens no overlay over the detail (a second tap of it waits a second).
            Assert.DoesNotContain("Overlay2GConsumptionActivity", app.Run("tap container_on_fork", "back", "wait 1000", "screen"));

            // The overlay shows once per user: its footer closes it for good.
            app.Run("tap container_on_fork");
            Assert.Contains("title_tv: TextView \"Novità: i consumi del tuo contatore\"", app.WaitFor("Overlay2GConsumptionActivity"));
            var page = app.Run("tap footerLabelTv", "tap monthContainer", "screen");
            Assert.Contains("activity: CalendarList2GActivity", page);
            Assert.Contains("row 1: \"" + MonthLabel(DateTime.Today.AddMonths(-1)) + "\"", page);

            var previous = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
            var shown = app.Run("row recyclerView 1") + app.WaitFor("currentMonthTv: TextView \"" + MonthLabel(previous));
            Assert.Contains("current_consumption_tv: AppCompatTextView \"" + MonthTotal("IT001E70001701", previous) + "\"", shown);
            // Day 10's bar (the chart is 1080 pixels wide, a bar per day), then its hours.
            var hours = app.Run("touch graph2gDays " + 1080 * 19 / (2 * DateTime.DaysInMonth(previous.Year, previous.Month)) + " 10", "tap ctaCalendarTv", "screen");
            Assert.Contains("graph2GHours: Grafico2GConsumiOrari", hours);
            Assert.Contains("current_consumption_tv: AppCompatTextView \"" + Readings("IT001E70001701", previous.AddDays(9)).ToString("0.###", CultureInfo.InvariantCulture) + "\"", hours);
            var before = app.Run("tap monthContainer", "row recyclerView 2") + app.WaitFor(MonthLabel(previous.AddMonths(-1)));
            Assert.Contains("current_consumption_tv: AppCompatTextView \"" + MonthTotal("IT001E70001701", previous.AddMonths(-1)) + "\"", before);
            Assert.NotEqual(MonthTotal("IT001E70001701", previous), MonthTotal("IT001E70001701", previous.AddMonths(-1)));

            // A month the meter kept no readings of (WS2G067); the 2G support page from the card.
            var old = app.Run("tap monthContainer", "row recyclerView 6") + app.WaitFor("graphNotAvailableTv");
            Assert.Contains("graphNotAvailableTv: AppCompatTextView \"Non ci sono consumi del contatore per questo mese.\"", old);
            Assert.DoesNotContain("current_consumption_tv", old);
            Assert.Contains("titleTv: TextView \"Supporto consumi\"", app.Run("tap cardNuoveppportunita", "screen"));

            var again = app.Run("back", "back", "tap container_on_fork", "screen");
            Assert.DoesNotContain("Overlay2GConsumptionActivity", again);
            Assert.Contains("currentMonthTv: TextView \"" + MonthLabel(DateTime.Today) + "\"", again);
        }

        [Fact]
        public void OreFreeGraph_ADayPickedInTheCalendarShowsItsReadings()
        {
            var app = MarioOreFree("tap formatted_day");
            var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-3);
            var calendar = app.Run("screen");
            Assert.Contains("activity: CalendarActivity", calendar);
            Assert.Contains("confirmBtn: Button \"Conferma\" disabled", calendar);

            // Cell 14 of the first month: the grid starts on Monday.
            var day = first.AddDays(14 - ((int)first.DayOfWeek + 6) % 7);
            app.Run("row RVCalendar 14", "tap confirmBtn");
            var graph = app.WaitFor("formatted_day: TextView \"" + Italian.TextInfo.ToTitleCase(day.ToString("dddd dd MMMM", Italian)));
            Assert.Contains("consumo_scelto_r: TextView \"" + Readings("IT001E10000001", day).ToString("0.00", Italian) + " kWh\"", graph);
            Assert.Contains("fascia_free: TextView \"Ore Free: 20:00 - 23:00\"", graph);
        }

        [Fact]
        public void OreFreeFasciaBase_TheNewSlotShowsOnTheDetailAndTheHomeCard()
        {
            var app = MarioOreFree("row dayFreeRv 0");
            app.WaitFor("row 12:");
            Assert.Contains("title_tv: TextView \"Fascia Base\"", app.Run("row oreFreeRv 1", "wait 500", "screen"));

            // The slider from 20:00 to 21:00 (one hour is 204 pixels on the device). It settles on the hour on a
            // timer of the app, 200 ms after it opens or stops, which the device's idle wait does not see.
            var done = app.Run("scroll slider_hour_free 4284", "wait 500", "tap confirmBtn") + app.WaitFor("ConfirmOreFreeActivity");
            Assert.Contains("conferma_title_tv: TextView \"Ore Free aggiornate\"", done);
            Assert.Contains("row 1: \"Fascia Base\" | \"Fascia Ore Free\" | \"21:00 - 24:00\"", app.Run("tap conferma_first_btn") + app.WaitFor("oreFreeRv"));
            var today = DateTime.Today.ToString("dd ", Italian) + Italian.TextInfo.ToTitleCase(DateTime.Today.ToString("MMMM", Italian));
            Assert.Contains("\"Oggi\" | \"Fascia Ore Free\" | \"" + today + "\" | \"21:00 - 24:00\"", app.Run("back", "screen"));
            Assert.Contains("row 0: \"Casa\" | \"da pagare\" | \"Via Roma 10, 00184 Roma RM\" | \"Ore Free oggi: 21:00 - 24:00\"", app.Run("back", "screen"));

            // A new log-in reads the slot from the backend again.
            Assert.Contains("\"Ore Free oggi: 21:00 - 24:00\"", HomeTests.LogIn(new AppSession(backend.Url), "mario.rossi@example.it", "Energia2024!"));
        }

        [Fact]
        public void OreFreeChanges_RefusedForHoursAlreadyStarted_AndWhileAnotherRequestIsOpen()
        {
            // Today's slot at 00:00: those hours have started, the backend answers -2.
            var app = MarioOreFree("row dayFreeRv 0");
            var list = app.WaitFor("row 12:");
            var today = list.Split('\n').First(l => l.Contains("row 4:"));
            var refused = app.Run("row oreFreeRv 4", "wait 500", "scroll slider_hour_free 0", "wait 500", "tap confirmBtn") + app.WaitFor("ConfirmOreFreeActivity");
            Assert.Contains("conferma_title_tv: TextView \"Fascia non modificabile\"", refused);
            Assert.Contains(today, app.Run("tap conferma_first_btn") + app.WaitFor("oreFreeRv"));

            // The shop's supply has a power change in progress: the feasibility check refuses a change.
            // (The slots are asked for once the feasibility check has answered.)
            var shop = Lorenzo("row fornitureRv 1");
            shop.WaitFor("dayFreeRv");
            shop.Run("row dayFreeRv 0");
            shop.WaitFor("row 12:");
            Assert.Contains("un'altra operazione in corso", shop.Run("row oreFreeRv 1", "screen"));
            var closed = shop.Run("tap ok", "screen");
            Assert.Contains("dayFreeRv", closed);
            Assert.DoesNotContain("sliderFree", closed);
        }
    }
}
