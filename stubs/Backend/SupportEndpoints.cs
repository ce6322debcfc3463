// Stand-in for the supplier's backend: the support job. The customer's tax code and e-mail encrypted for
// the support form (v1/encryption), and the chat / VoIP availability (voip/v1/hermesparametri,
// voip/v1/dispoperatori, before and after log-in) read from the support timetable in data.json at the
// time asked: the clock, or the time set as SupportClock (e.g. --SupportClock 2025-06-07T10:00, local
// time of the timetable).
using System.Text.Json.Nodes;

namespace Backend
{
    public partial class State
    {
        public Support Support { get; set; }
    }

    public class Support
    {
        public string TimeZone { get; set; }
        /// <summary>
        /// The hermes parameter SOGLIA_OVF handed to the chat page.
        /// </summary>
        public string SogliaOvf { get; set; }
        public List<SupportLine> Lines { get; set; } = new List<SupportLine>();

        public SupportLine Line(string vag) => Lines.FirstOrDefault(l => l.Vag == vag);
    }

    /// <summary>
    /// One contact line (the app's "vag"): switched on or off, its opening hours and the operators on it.
    /// </summary>
    public class SupportLine
    {
        public string Vag { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// ISO days, 1 = Monday … 7 = Sunday.
        /// </summary>
        public List<int> Days { get; set; } = new List<int>();
        public string From { get; set; }
        public string To { get; set; }
        public int Operators { get; set; }
        public string TitleInFascia { get; set; }
        public string BodyInFascia { get; set; }
        public string TitleFuoriFascia { get; set; }
        public string BodyFuoriFascia { get; set; }

        public bool InHours(DateTime local)
        {
            int day = local.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)local.DayOfWeek;
            var time = local.TimeOfDay;
            return Days.Contains(day) && time >= TimeSpan.Parse(From) && time < TimeSpan.Parse(To);
        }
    }

    public static class SupportEndpoints
    {
        public static void Map(WebApplication app, State state)
        {
            string clock = app.Configuration["SupportClock"];
            DateTime Now() => clock != null ? DateTime.Parse(clock, System.Globalization.CultureInfo.InvariantCulture)
                : TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, state.Support.TimeZone);

            // SupportoPresenter / SnodoChatPresenter / VoipCallPresenter.EncryptionSupport: data {uniqueId}
            // = the customer's evvanixId; the answer goes into the support form's address.
            app.MapPost(Gateway.App("feintegration", "v1/encryption"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                string uniqueId = Gateway.Text(await Gateway.Data(request), "uniqueId");
                if (uniqueId == null)
                {
                    return Gateway.Missing("uniqueId");
                }
                if (uniqueId != customer.EvvanixId)
                {
                    return Gateway.Fail("1", "KO", "Identificativo non valido.");
                }
                return Gateway.Ok(new JsonObject { ["cf"] = State.EncryptForUrl(customer.Cf), ["mail"] = State.EncryptForUrl(customer.Email) });
            });

            foreach (bool prelogin in new[] { false, true })
            {
                string path = prelogin ? "/msa/chat/voip/v1/prelogin/" : "/msa/chat/voip/v1/";

                // SupportoInteractor.CheckChatAvailability / CheckVoipAvailability: data {sistemaChiamante}
                // chatPost, chatPre or voipApp; each switch is Y when its line is on (VoIP: the line of the session).
                app.MapPost(path + "hermesparametri", async (HttpRequest request) =>
                {
                    if (!prelogin && Gateway.Session(request, state) == null)
                    {
                        return Gateway.Expired();
                    }
                    var (name, vag) = Gateway.Text(await Gateway.Data(request), "sistemaChiamante") switch
                    {
                        "chatPost" => ("ABILITA_CHAT_APP", "ChatdaApp"),
                        "chatPre" => ("ABILITA_CHAT_APP_PRELOGIN", "ChatdaAppPrelogin"),
                        "voipApp" => ("ABILITA_VOIP_APP", prelogin ? "APP_VOIP" : "APP2_VOIP"),
                        _ => (null, null)
                    };
                    if (name == null)
                    {
                        return Gateway.Missing("sistemaChiamante");
                    }
                    var parametri = new JsonArray
                    {
                        new JsonObject { ["nomeCampo"] = name, ["valoreCampo"] = state.Support.Line(vag)?.Enabled == true ? "Y" : "N" },
                        new JsonObject { ["nomeCampo"] = "SOGLIA_OVF", ["valoreCampo"] = state.Support.SogliaOvf }
                    };
                    return Gateway.Ok(new JsonObject { ["parametri"] = parametri });
                });

                // SupportoInteractor.CheckAgentsAvailability: data {system, vag, tipoChatDescr}; in hours and
                // an operator on the line by the time asked. The call page asks the same for its VoIP line.
                app.MapPost(path + "dispoperatori", async (HttpRequest request) =>
                {
                    if (!prelogin && Gateway.Session(request, state) == null)
                    {
                        return Gateway.Expired();
                    }
                    string vag = Gateway.Text(await Gateway.Data(request), "vag");
                    if (vag == null)
                    {
                        return Gateway.Missing("vag");
                    }
                    var line = state.Support.Line(vag);
                    if (line == null || !line.Enabled)
                    {
                        return Gateway.Fail("1", "KO", "Servizio non disponibile.");
                    }
                    bool inHours = line.InHours(Now());
                    bool available = inHours && line.Operators > 0;
                    return Gateway.Ok(new JsonObject
                    {
                        ["isInFascia"] = inHours, ["isOperatoreAvailable"] = available,
                        ["sessionId"] = available ? State.NewTicket() : null, ["idGenesys"] = available ? State.NewTicket() : null,
                        ["infoMessageChatTitleInFascia"] = line.TitleInFascia, ["infoMessageChatBodyInFascia"] = line.BodyInFascia,
                        ["infoMessageChatTitleFuoriFascia"] = line.TitleFuoriFascia, ["infoMessageChatBodyFuoriFascia"] = line.BodyFuoriFascia
                    });
                });
            }
        }
    }
}
