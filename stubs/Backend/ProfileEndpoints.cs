// Stand-in for the supplier's backend: the profile area (the deletion of the unique profile, and the session a
// super user opens for the customer it acts for).
using System.Text.Json.Nodes;

namespace Backend
{
    public static class ProfileEndpoints
    {
        public static void Map(WebApplication app, State state)
        {
            // AccountInteractor.EliminaProfilo: the session's own profile, by its evvanixId. The customer is
            // removed, so its log-in is refused from now on; the session lasts until the log-out that follows.
            app.MapDelete(Gateway.UniqueId("registration", "v2/account/{evvanixId}"), (HttpRequest request, string evvanixId) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                if (customer.EvvanixId != evvanixId)
                {
                    return Gateway.Fail("1", "KO", "Il profilo indicato non è il tuo.");
                }
                state.Customers.Remove(customer);
                return Gateway.Ok(null);
            });

            // InteractorSuperUser.GetToken: data {email | userUpn, tokenType}; only a super user's session may
            // ask. The answer is the customer's log-in with superUser set; a prospect has no supplies to act
            // on, so it gets no session token (the app then shows the prospect home).
            app.MapPost(Gateway.App("utility", "v1/getToken"), async (HttpRequest request) =>
            {
                var superUser = Gateway.Session(request, state);
                if (superUser == null)
                {
                    return Gateway.Expired();
                }
                if (!superUser.SuperUser)
                {
                    return Gateway.Fail("1", "KO", "Utente non abilitato alla funzione superuser.");
                }
                var data = await Gateway.Data(request);
                string email = Gateway.Text(data, "email"), upn = Gateway.Text(data, "userUpn");
                if (email == null && upn == null)
                {
                    return Gateway.Missing("email");
                }
                var customer = state.Customers.FirstOrDefault(c => email != null
                    ? string.Equals(c.Email, email, StringComparison.OrdinalIgnoreCase) : string.Equals(c.UserUPN, upn, StringComparison.OrdinalIgnoreCase));
                if (customer == null)
                {
                    return Gateway.Fail("1", "KO", "Nessun cliente trovato con i dati inseriti.");
                }
                bool prospect = string.Equals(customer.UserType, "userProspectPuro", StringComparison.OrdinalIgnoreCase);
                return Gateway.Ok(new JsonObject
                {
                    ["token"] = prospect ? string.Empty : state.OpenSession(customer), ["userUPN"] = customer.UserUPN,
                    ["isStrongAuthenticated"] = true, ["isLoyalty"] = customer.Loyalty, ["cf"] = customer.Cf, ["countryFiscalCode"] = "IT",
                    ["userType"] = customer.UserType, ["userEmail"] = customer.Email, ["active"] = false, ["evvanixId"] = customer.EvvanixId,
                    ["superUser"] = true
                });
            });
        }
    }
}
