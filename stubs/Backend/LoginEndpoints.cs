// Stand-in for the supplier's backend: the log-in job (password, social and silent log-in, strong
// authentication, log-out) and the calls the app makes right after it (unique-profile users and
// consents, legacy user, consent list, super-user check, the properties loaded on log-out).
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Backend
{
    public static class LoginEndpoints
    {
        const string Channel = "EVVANIX_ENERGIA_APP";

        public static void Map(WebApplication app, State state)
        {
            // LoginInteractor.Login / LoginSocial / LoginAfterMerge: data {username, password | oidcToken | migrationToken, ...}.
            app.MapPost(Gateway.App("authentication", "v3/loginstrong"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                string oidcToken = Gateway.Text(data, "oidcToken");
                string migrationToken = Gateway.Text(data, "migrationToken");
                Customer customer;
                if (oidcToken != null)
                {
                    if (!state.IdTokens.Remove(oidcToken, out customer))
                    {
                        return Gateway.Fail("1", "AUT01", "Accesso social non riuscito: riprova.");
                    }
                }
                else if (migrationToken != null)
                {
                    // Back from the merge page: the old account now belongs to the unique profile.
                    if (!state.Migrations.Remove(migrationToken, out customer))
                    {
                        return Gateway.Expired();
                    }
                    customer.Legacy = false;
                }
                else
                {
                    string username = Gateway.Text(data, "username");
                    string password = Gateway.Text(data, "password");
                    if (username == null || password == null)
                    {
                        return Gateway.Missing(username == null ? "username" : "password");
                    }
                    customer = state.FindUser(username);
                    if (customer == null || customer.Password != password)
                    {
                        return Gateway.Fail("1", "AUT01", "Username o password non corretti.");
                    }
                }
                return Gateway.Ok(Login(state, customer));
            });

            // LoginInteractor.SilentLogin: the stored token as Bearer, data {username, rememberme, ...}; after a social
            // log-in the username is the customer's UPN (HomePresenter stores it in place of the e-mail).
            app.MapPost(Gateway.App("authentication", "v2/loginsilente"), async (HttpRequest request) =>
            {
                string token = Gateway.Bearer(request);
                var customer = Gateway.Session(request, state);
                string username = Gateway.Text(await Gateway.Data(request), "username");
                if (customer == null || !(customer.IsUser(username) || username == customer.UserUPN))
                {
                    return Gateway.Expired();
                }
                state.CloseSession(token);
                return Gateway.Ok(Login(state, customer));
            });

            // AutenticazioneForteInteractor: data {userUPN, numeroCliente | numeroContratto, username, ...};
            // code "-1" is the refusal the app shows with its description.
            app.MapPost(Gateway.App("authentication", "v1/strong"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                string upn = Gateway.Text(data, "userUPN");
                string client = Gateway.Text(data, "numeroCliente");
                string contract = Gateway.Text(data, "numeroContratto");
                if (upn == null || !state.StrongPending.TryGetValue(upn, out var customer))
                {
                    return Gateway.Fail("-1", "KO", "Accesso non valido: effettua di nuovo il login.");
                }
                if (client == null && contract == null)
                {
                    return Gateway.Fail("-1", "KO", "Inserisci il numero cliente o il numero contratto.");
                }
                if (!customer.Supplies.Any(s => (client != null && s.CodiceFornitura == client) || (contract != null && s.NumeroContratto == contract)))
                {
                    return Gateway.Fail("-1", "KO", "I dati inseriti non corrispondono a nessuna fornitura intestata al tuo profilo.");
                }
                state.StrongPending.Remove(upn);
                customer.StrongAuthenticated = true;
                return Gateway.Ok(new JsonObject { ["token"] = state.OpenSession(customer) });
            });

            // AccountInteractor.Logout: ends the Bearer session.
            app.MapPost(Gateway.App("authentication", "v1/logout"), (HttpRequest request) =>
            {
                if (Gateway.Session(request, state) == null)
                {
                    return Gateway.Expired();
                }
                state.CloseSession(Gateway.Bearer(request));
                return Gateway.Ok(null);
            });

            // InteractorSuperUser.IsSuperUser: the super users whose UPN matches the search.
            app.MapGet(Gateway.App("query", "v1/rs/tabsuperuser/gestionesuperusr/ricerca"), (HttpRequest request) =>
            {
                if (Gateway.Session(request, state) == null)
                {
                    return Gateway.Expired();
                }
                string search = request.Query["suserUsrCercaCanc"];
                if (string.IsNullOrEmpty(search))
                {
                    return Gateway.Missing("suserUsrCercaCanc");
                }
                var upns = state.Customers.Where(c => c.SuperUser && c.UserUPN.Contains(search, StringComparison.OrdinalIgnoreCase)).Select(c => c.UserUPN);
                return Gateway.Ok(new { userUpnList = upns });
            });

            // LoginInteractor.UsersAndConsents (after a log-in with a token): the profile's users (its
            // old accounts with isEvvanixId false), the consents it has not answered yet and the
            // callMigrationFlow its data call for (RecoveryEndpoints.MigrationFlow).
            app.MapGet(Gateway.UniqueId("user", "v2/legacyusersandconsents"), (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var personalIds = new JsonArray();
                if (customer.Cf != null)
                {
                    personalIds.Add(new JsonObject { ["personalId"] = customer.Cf, ["personalIdCountry"] = "IT" });
                }
                var user = new JsonObject
                {
                    ["username"] = new JsonObject { ["email"] = customer.Email, ["phoneNumber"] = customer.Phone },
                    ["channel"] = Channel, ["isEvvanixId"] = true, ["personalIds"] = personalIds
                };
                var users = new JsonArray { user };
                foreach (var legacy in RecoveryEndpoints.LegacyUsers(customer))
                {
                    users.Add(legacy);
                }
                var consents = new JsonArray();
                foreach (var consent in state.Consents.Where(c => !customer.Consents.ContainsKey(c.Id)))
                {
                    var node = JsonSerializer.SerializeToNode(consent, State.Json);
                    node["given"] = false;
                    consents.Add(node);
                }
                return Gateway.OkNested(new JsonObject { ["users"] = users, ["consents"] = consents, ["callMigrationFlow"] = RecoveryEndpoints.MigrationFlow(customer) });
            });

            // LoginInteractor.LegacyUser: data {token = migrationToken}; the claims the old account has.
            app.MapPost(Gateway.UniqueId("migration", "v1/legacy/user"), async (HttpRequest request) =>
            {
                string token = Gateway.Text(await Gateway.Data(request), "token");
                if (token == null)
                {
                    return Gateway.Missing("token");
                }
                if (!state.Migrations.TryGetValue(token, out var customer))
                {
                    return Gateway.Expired();
                }
                var claims = new JsonArray();
                foreach (var (name, value) in new[] { ("personalId", customer.Cf), ("firstName", customer.FirstName), ("lastName", customer.LastName) })
                {
                    if (value != null)
                    {
                        claims.Add(new JsonObject { ["name"] = name, ["value"] = value });
                    }
                }
                return Gateway.OkNested(new JsonObject { ["legacyUserId"] = customer.UserUPN, ["country"] = "IT", ["claims"] = claims });
            });

            // InteractorRegistrazione.GetConsensi: ?group=19&channel=EVVANIX_ENERGIA_APP&language=it_IT.
            app.MapGet(Gateway.UniqueId("registration", "v1/account/consent"), (HttpRequest request) =>
            {
                string group = request.Query["group"];
                string channel = request.Query["channel"];
                string language = request.Query["language"];
                if (string.IsNullOrEmpty(group))
                {
                    return Gateway.Missing("group");
                }
                var consents = state.Consents.Where(c => c.Group == group && (string.IsNullOrEmpty(channel) || c.Channel == channel) && (string.IsNullOrEmpty(language) || c.Language == language));
                return Gateway.OkNested(new { consents });
            });

            // DispositiveInteractor.GetPropertiesBy, also on log-out and session expiry (ResetSession
            // builds HomePresenter, which loads SFDC_CONSTANT): data {appVer, categoria}; "ALL" = every
            // category. App configuration, so no session is needed.
            app.MapPost(Gateway.App("utility", "v1/getproperties"), async (HttpRequest request) =>
            {
                string categoria = Gateway.Text(await Gateway.Data(request), "categoria");
                if (categoria == null)
                {
                    return Gateway.Missing("categoria");
                }
                var properties = state.Properties.Where(p => categoria == "ALL" || p.Categoria == categoria);
                return Gateway.Ok(new { properties });
            });
        }

        /// <summary>
        /// The LoginResponse: a session token for a strongly authenticated customer; otherwise no
        /// token and either a migrationToken (old account) or isStrongAuthenticated false, which sends
        /// the app to strong authentication. "active" marks a white-listed tester (no disservice
        /// alerts).
        /// </summary>
        static JsonObject Login(State state, Customer customer)
        {
            string token = string.Empty;
            string migrationToken = null;
            if (customer.Legacy)
            {
                migrationToken = State.NewTicket();
                state.Migrations[migrationToken] = customer;
            }
            else if (!customer.StrongAuthenticated)
            {
                state.StrongPending[customer.UserUPN] = customer;
            }
            else
            {
                token = state.OpenSession(customer);
            }
            return new JsonObject
            {
                ["token"] = token, ["migrationToken"] = migrationToken, ["userUPN"] = customer.UserUPN,
                ["isStrongAuthenticated"] = customer.StrongAuthenticated, ["isLoyalty"] = customer.Loyalty,
                ["cf"] = customer.Cf, ["countryFiscalCode"] = "IT", ["userType"] = customer.UserType,
                ["userEmail"] = customer.Email, ["active"] = customer.Active, ["evvanixId"] = customer.EvvanixId
            };
        }
    }
}
