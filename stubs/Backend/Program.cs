// Stand-in for the supplier's backend (and for the social sign-in service): serves the calls the app
// makes, from state loaded out of data/ at start. Bound to 127.0.0.1 only:
//   dotnet run --project stubs/Backend -- --urls http://127.0.0.1:5080
// Each job's calls are one group: <Job>Endpoints.Map(app, state).
using Backend;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
}
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();
// --data FOLDER loads another copy of the data (tests change the configuration there).
var state = State.Load(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data"));

// One request at a time, since the handlers read and change the shared state.
var gate = new SemaphoreSlim(1);
app.Use(async (context, next) =>
{
    await gate.WaitAsync();
    try
    {
        await next();
        app.Logger.LogInformation("{Method} {Path} -> {Status}", context.Request.Method, context.Request.Path, context.Response.StatusCode);
    }
    finally
    {
        gate.Release();
    }
});

StartupEndpoints.Map(app, state);
LoginEndpoints.Map(app, state);
SignInEndpoints.Map(app, state);
SupportEndpoints.Map(app, state);
HomeEndpoints.Map(app, state);
RegistrationEndpoints.Map(app, state);
DispositiveEndpoints.Map(app, state);
ProfileEndpoints.Map(app, state);
SupplyEndpoints.Map(app, state);
RecoveryEndpoints.Map(app, state);
LoyaltyEndpoints.Map(app, state);
NovitaEndpoints.Map(app, state);
FibreEndpoints.Map(app, state);
ConsumptionEndpoints.Map(app, state);
SubscriptionEndpoints.Map(app, state);
PaymentEndpoints.Map(app, state);
app.Run();
