// Stand-in for the supplier's backend: recovering the username or the password, completing the
// unique profile and the migration codes of the log-in. Password-reset links
// are "sent" by writing them to the backend's log.
using System.Text.Json.Nodes;

namespace Backend
{
    public partial class Customer
    {
        /// <summary>
        /// Usernames of this customer's old accounts not yet merged into the unique profile.
        /// </summary>
        public List<string> LegacyUsers { get; set; } = new List<string>();
        /// <summary>
        /// A white-listed tester (the log-in's "active"): no disservice alerts.
        /// </summary>
        public bool Active { get; set; }
    }

    public static class RecoveryEndpoints
    {
        public static void Map(WebApplication app, State state)
        {
            // UIInteractor / InteractorRecoveryAndCompleteProfile.RecuperaPassword (the old accounts'
            // password reset): data {appVer, address}. REC01 for an unknown address: the app shows
            // its notice all the same, so nobody learns which addresses are registered.
            app.MapPost(Gateway.App("authentication", "v1/recuperapwd"), async (HttpRequest request) =>
            {
                string address = Gateway.Text(await Gateway.Data(request), "address");
                if (address == null)
                {
                    return Gateway.Missing("address");
                }
                if (state.FindUser(address) == null)
                {
                    return Gateway.Fail("1", "REC01", "Se l'indirizzo è registrato riceverai le istruzioni.");
                }
                app.Logger.LogInformation("Password reset link to {Address}", address);
                return Gateway.Ok(null);
            });

            // UIInteractor.UIRecuperaPassword: data {user {username, realm}}; unique-profile accounts only.
            app.MapPost(Gateway.UniqueId("identity", "v1/recovery/recoverpassword"), async (HttpRequest request) =>
            {
                string username = (await Gateway.Data(request))["user"] is JsonObject user ? Gateway.Text(user, "username") : null;
                if (username == null)
                {
                    return Gateway.Missing("username");
                }
                var customer = state.FindUser(username);
                if (customer == null || customer.Legacy)
                {
                    return Gateway.Fail("1", "KO", "Username non trovata.");
                }
                app.Logger.LogInformation("Password reset link to {Address}", username);
                return Gateway.Ok(null);
            });

            // InteractorRecoveryAndCompleteProfile.OtpVerify: data {verificationId, code}. A code
            // proved here lets its owner go on with the process (the username change, v1/reset-username).
            app.MapPost(Gateway.UniqueId("registration", "v2/otp/verify"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                string verificationId = Gateway.Text(data, "verificationId");
                if (verificationId == null)
                {
                    return Gateway.Missing("verificationId");
                }
                bool proved = state.CheckOtp(verificationId, Gateway.Text(data, "code"), prove: true) == null;
                return Gateway.OkNested(new JsonObject { ["success"] = proved, ["verificationId"] = verificationId });
            });

            // InteractorRegistrazione.ChangeCredential: data {fiscalCode, userID, email, password, ...};
            // the session's customer, else the one of that user id or tax code. Code "409" = e-mail in use.
            app.MapPost(Gateway.UniqueId("identity", "v1/usermgt/changecredential"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                string email = Gateway.Text(data, "email"), password = Gateway.Text(data, "password");
                string userId = Gateway.Text(data, "userID"), cf = Gateway.Text(data, "fiscalCode")?.ToUpperInvariant();
                if (email == null || password == null)
                {
                    return Gateway.Missing(email == null ? "email" : "password");
                }
                var customer = Gateway.Session(request, state) ?? state.Customers.FirstOrDefault(c => (userId != null && c.UserUPN == userId) || (cf != null && c.Cf == cf));
                if (customer == null)
                {
                    return Gateway.Ok(new { code = "404", message = "Profilo non trovato." });
                }
                if (state.Customers.Any(c => c != customer && c.IsUser(email)))
                {
                    return Gateway.Ok(new { code = "409", message = "Email già in uso." });
                }
                customer.Email = email;
                customer.Password = password;
                return Gateway.Ok(new { code = "0", message = "OK" });
            });

            // OtpUsernameRecoveryThrough{Email,PhoneNumber}Presenter: data {username, newUsername,
            // usernameType EMAIL|PHONE, verificationId, code}. The customer must have proved the other
            // contact first (v2/otp/verify, RESET_USERNAME); the code is the one sent to the new username. Codes
            // as conf.json's recoveryUsernameResultCode: 401 wrong code, 403 not proved, 409 in use.
            app.MapPost(Gateway.UniqueId("provisioning", "v1/reset-username"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                string username = Gateway.Text(data, "username"), newUsername = Gateway.Text(data, "newUsername");
                if (username == null || newUsername == null)
                {
                    return Gateway.Missing(username == null ? "username" : "newUsername");
                }
                var customer = state.FindUser(username);
                if (customer == null || !(state.Proven(customer.Email, "RESET_USERNAME") || state.Proven(customer.Phone, "RESET_USERNAME")))
                {
                    return Reset(403, "Verifica non valida.");
                }
                var other = state.FindUser(newUsername);
                if (other != null && other != customer)
                {
                    return Reset(409, "Username già in uso.");
                }
                if (state.CheckOtp(Gateway.Text(data, "verificationId"), Gateway.Text(data, "code"), newUsername) != null)
                {
                    return Reset(401, "Codice non valido.");
                }
                if (Gateway.Text(data, "usernameType") == "PHONE")
                {
                    customer.Phone = newUsername;
                }
                else
                {
                    customer.Email = newUsername;
                }
                return Reset(0, "OK");
            });

            // UIDOtpVerifyPasswordRecoveryPresenter: data {username, newPassword, verificationId, code};
            // the code is the RESET_PASSWORD one sent to that username. Codes as conf.json's
            // recoveryPasswordResultCode: 401 wrong code, 404 no such account.
            app.MapPost(Gateway.UniqueId("provisioning", "v1/reset-password"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                string username = Gateway.Text(data, "username"), password = Gateway.Text(data, "newPassword");
                if (username == null || password == null)
                {
                    return Gateway.Missing(username == null ? "username" : "newPassword");
                }
                if (state.CheckOtp(Gateway.Text(data, "verificationId"), Gateway.Text(data, "code"), username, "RESET_PASSWORD") != null)
                {
                    return Reset(401, "Codice non valido.");
                }
                var customer = state.FindUser(username);
                if (customer == null || customer.Legacy)
                {
                    return Reset(404, "Profilo non trovato.");
                }
                customer.Password = password;
                return Reset(0, "OK");
            });

            // InteractorRecoveryAndCompleteProfile.CallProfileAccount: ?email= or ?phoneNumber=; the
            // unique-profile accounts with that contact.
            app.MapGet(Gateway.UniqueId("profile", "v1/account"), (HttpRequest request) =>
            {
                if (Gateway.Session(request, state) == null)
                {
                    return Gateway.Expired();
                }
                string email = request.Query["email"], phone = request.Query["phoneNumber"];
                if (string.IsNullOrEmpty(email) && string.IsNullOrEmpty(phone))
                {
                    return Gateway.Missing("email");
                }
                var accounts = new JsonArray();
                foreach (var c in state.Customers.Where(c => !c.Legacy && (string.IsNullOrEmpty(email) ? c.Phone == phone : string.Equals(c.Email, email, StringComparison.OrdinalIgnoreCase))))
                {
                    var claims = new JsonArray();
                    if (c.Cf != null)
                    {
                        claims.Add(new JsonObject { ["name"] = "personalId", ["value"] = c.Cf });
                    }
                    accounts.Add(new JsonObject
                    {
                        ["evvanixId"] = c.EvvanixId, ["email"] = c.Email, ["phoneNumber"] = c.Phone, ["firstName"] = c.FirstName, ["lastName"] = c.LastName,
                        ["countryCode"] = "IT", ["enabled"] = true, ["attributes"] = new JsonArray { new JsonObject { ["country"] = "IT", ["claims"] = claims } }
                    });
                }
                return Gateway.Ok(new JsonObject { ["code"] = 0, ["message"] = "OK", ["data"] = new JsonObject { ["accounts"] = accounts } });
            });
        }

        /// <summary>
        /// The answer of the provisioning resets: code 0 done, otherwise the code the app looks up in
        /// its configuration.
        /// </summary>
        static IResult Reset(int code, string message) => Gateway.Ok(new JsonObject { ["code"] = code, ["message"] = message, ["data"] = new JsonObject { ["success"] = code == 0 } });

        /// <summary>
        /// The callMigrationFlow of the log-in's users-and-consents answer: what the profile misses
        /// (3/4 phone, 4 with old accounts to merge afterwards, 5 e-mail, 6 e-mail and tax code,
        /// 7 phone and tax code, 8 tax code), else 1 when old accounts wait to be merged, else 0.
        /// </summary>
        public static string MigrationFlow(Customer customer)
        {
            bool merge = customer.LegacyUsers.Count > 0;
            if (customer.Phone == null)
            {
                return customer.Cf == null ? "7" : merge ? "4" : "3";
            }
            if (customer.Email == null)
            {
                return customer.Cf == null ? "6" : "5";
            }
            return customer.Cf == null ? "8" : merge ? "1" : "0";
        }

        /// <summary>
        /// The users of the users-and-consents answer for the customer's old accounts (isEvvanixId false).
        /// </summary>
        public static IEnumerable<JsonObject> LegacyUsers(Customer customer) => customer.LegacyUsers.Select(u => new JsonObject
        {
            ["username"] = new JsonObject { [u.Contains('@') ? "email" : "phoneNumber"] = u },
            ["channel"] = "EVVANIX_ENERGIA_APP", ["isEvvanixId"] = false, ["personalIds"] = new JsonArray()
        });
    }
}
