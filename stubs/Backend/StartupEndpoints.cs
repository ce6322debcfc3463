// Stand-in for the supplier's backend: the start-up calls (version check with the app
// configuration, push registration, the app's posted logs).
using System.Text.Json.Nodes;

namespace Backend
{
    public static class StartupEndpoints
    {
        public static void Map(WebApplication app, State state)
        {
            // CheckVersionInteractor: data {appVersion, so, idDispositivo, provenienza, device, appConfigVersion}.
            app.MapPost(Gateway.App("version", "v2/check"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                string appVersion = Gateway.Text(data, "appVersion");
                if (appVersion == null)
                {
                    return Gateway.Missing("appVersion");
                }
                bool old = Version.TryParse(appVersion, out var version) && Version.TryParse(state.MinAppVersion, out var min) && version < min;
                var answer = new JsonObject { ["timeMillisOraServer"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), ["blocking"] = old };
                if (old)
                {
                    return Gateway.Fail("1", "CHK02", "È disponibile una nuova versione dell'app: aggiornala per continuare.", answer);
                }
                // The configuration travels as a JSON string, only when the app's copy differs
                // (version 0 = none or damaged); SplashPresenter then saves it as conf.json.
                int local = data["appConfigVersion"] is JsonValue value && value.TryGetValue(out int number) ? number : 0;
                answer["AppConfig"] = local == state.ConfVersion ? null : state.Conf;
                return Gateway.Ok(answer);
            });

            // PushInteractor.RegPushNotification: data {token, appVer, registrationID, so, deviceType}.
            app.MapPost(Gateway.App("feintegration", "v1/regpushnotification"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                string device = Gateway.Text(await Gateway.Data(request), "registrationID");
                if (device == null)
                {
                    return Gateway.Missing("registrationID");
                }
                if (!customer.PushDevices.Contains(device))
                {
                    customer.PushDevices.Add(device);
                }
                return Gateway.Ok(null);
            });

            // The app's remote log (GWLogInteractor) posts to ".../v1/log" through the Connector.
            app.MapPost("/msa/app/r3/{microservice}/v1/log", async (string microservice, HttpRequest request) =>
            {
                string body = await new StreamReader(request.Body).ReadToEndAsync();
                app.Logger.LogInformation("app log ({Microservice}): {Body}", microservice, body);
                return Gateway.Ok(null);
            });
        }
    }
}
