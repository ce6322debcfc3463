// Stand-in for the supplier's backend: the unique-profile calls the recovery and complete-profile
// flows share with registration (#89 match, #94 usernames by tax code, #95 OTP request, #98 account
// update), kept apart here until the registration endpoints serve them; at merge keep one copy of
// each (the OTPs come from State.IssueOtp / UseOtp in Otp.cs).
using System.Text.Json.Nodes;

namespace Backend
{
    public static class RecoveryStopgapEndpoints
    {
        public static void Map(WebApplication app, State state)
        {
            // InteractorAccount.Match: ?personalId&personalIdCountry&email&phoneNumber&matchType.
            // matchType 1 (is there a unique-profile account?): EXIST, else NOTEXIST (old accounts
            // recover the password through #8). matchType 0: the first of PERSONALID, EMAIL,
            // PHONENUMBER already in use, else NOTEXIST. The token opens the OTP requests that follow.
            app.MapGet(Gateway.UniqueId("migration", "v2/account/app"), (HttpRequest request) =>
            {
                string cf = request.Query["personalId"], email = request.Query["email"], phone = request.Query["phoneNumber"];
                if (string.IsNullOrEmpty(cf) && string.IsNullOrEmpty(email) && string.IsNullOrEmpty(phone))
                {
                    return Gateway.Missing("email");
                }
                var byCf = string.IsNullOrEmpty(cf) ? null : state.Customers.FirstOrDefault(c => c.Cf == cf.ToUpperInvariant());
                var byEmail = string.IsNullOrEmpty(email) ? null : state.FindUser(email);
                var byPhone = string.IsNullOrEmpty(phone) ? null : state.FindUser(phone);
                string match;
                if (request.Query["matchType"] == "1")
                {
                    match = (byEmail ?? byPhone ?? byCf) is Customer c && !c.Legacy ? "EXIST" : "NOTEXIST";
                }
                else
                {
                    match = byCf != null ? "PERSONALID" : byEmail != null ? "EMAIL" : byPhone != null ? "PHONENUMBER" : "NOTEXIST";
                }
                return Gateway.Ok(new JsonObject { ["code"] = 0, ["message"] = "OK", ["data"] = new JsonObject { ["match"] = match, ["token"] = State.NewTicket() } });
            });

            // InteractorRecoveryAndCompleteProfile.RecoveryUsername: ?personalId&sendOTP&personalIdCountry&channel.
            // The usernames of the tax code, masked, with the real ones the next steps send codes to;
            // status "2" when only old (not migrated) accounts have it. sendOTP=TRUE also sends a
            // RESET_USERNAME code to the phone.
            app.MapGet(Gateway.UniqueId("identity", "v2/recovery/app/username"), (HttpRequest request) =>
            {
                string cf = request.Query["personalId"];
                if (string.IsNullOrEmpty(cf))
                {
                    return Gateway.Missing("personalId");
                }
                var owners = state.Customers.Where(c => c.Cf == cf.ToUpperInvariant()).ToList();
                if (owners.Count == 0)
                {
                    return Gateway.Fail("1", "KO", "Nessun profilo con questo codice fiscale.");
                }
                var accounts = new JsonArray();
                var first = owners.FirstOrDefault(c => !c.Legacy);
                foreach (var c in first != null ? owners.Where(c => !c.Legacy) : owners)
                {
                    accounts.Add(new JsonObject { ["email"] = Mask(c.Email, 3, c.Email?.IndexOf('@') ?? 0), ["phoneNumber"] = Mask(c.Phone, 6, c.Phone?.Length - 3 ?? 0), ["emailReal"] = c.Email, ["phoneNumberReal"] = c.Phone });
                }
                var answer = new JsonObject { ["accounts"] = accounts, ["token"] = State.NewTicket() };
                if (first == null)
                {
                    return Gateway.Fail("2", "KO", "Profilo non ancora migrato.", answer);
                }
                if (request.Query["sendOTP"] == "TRUE" && first.Phone != null)
                {
                    answer["verificationId"] = state.IssueOtp(first.Phone, "RESET_USERNAME", app.Logger).VerificationId;
                }
                return Gateway.Ok(answer);
            });

            // InteractorRecoveryAndCompleteProfile.OtpRequest: data {contact, contactType, process, ...}
            // (+ X-EH-TOKEN); a new code to the contact.
            app.MapPost(Gateway.UniqueId("registration", "v2/otp/request"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                string contact = Gateway.Text(data, "contact") ?? Gateway.Text(data, "phoneNumber");
                string process = Gateway.Text(data, "process");
                if (contact == null || process == null)
                {
                    return Gateway.Missing(contact == null ? "contact" : "process");
                }
                return Gateway.OkNested(new JsonObject { ["verificationId"] = state.IssueOtp(contact, process, app.Logger).VerificationId });
            });

            // InteractorRecoveryAndCompleteProfile.UpdateDataAccount: the session's account gets the
            // phone or e-mail proved by the code sent to it, and the tax code of the personalId claim.
            app.MapPost(Gateway.UniqueId("registration", "v2/account/{evvanixId}"), async (HttpRequest request, string evvanixId) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null || customer.EvvanixId != evvanixId)
                {
                    return Gateway.Expired();
                }
                var data = await Gateway.Data(request);
                string phone = Gateway.Text(data, "phoneNumber"), email = Gateway.Text(data, "email");
                string cf = (data["attributes"] as JsonArray)?.OfType<JsonObject>().SelectMany(a => (a["claims"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                    .Where(c => Gateway.Text(c, "name") == "personalId").Select(c => Gateway.Text(c, "value")).FirstOrDefault();
                if (phone == null && email == null && cf == null)
                {
                    return Gateway.Missing("phoneNumber");
                }
                if (phone != null || email != null)
                {
                    var otp = state.UseOtp(Gateway.Text(data, "verificationId"), Gateway.Text(data, "code"));
                    if (otp == null || otp.Contact != (phone ?? email))
                    {
                        return Gateway.OkNested(new JsonObject { ["success"] = false });
                    }
                }
                if (state.Customers.Any(c => c != customer && ((phone != null && c.IsUser(phone)) || (email != null && c.IsUser(email)) || (cf != null && c.Cf == cf))))
                {
                    return Gateway.Fail("1", "KO", "Il dato inserito è già associato a un altro profilo.");
                }
                customer.Phone = phone ?? customer.Phone;
                customer.Email = email ?? customer.Email;
                customer.Cf = cf ?? customer.Cf;
                return Gateway.OkNested(new JsonObject { ["success"] = true });
            });
        }

        /// <summary>
        /// The text with its characters from the first kept ones to the end kept hidden:
        /// "mario.rossi@example.it" → "mar********@example.it", "+393331112233" → "+39333****233".
        /// </summary>
        static string Mask(string text, int keep, int end)
            => text == null || end <= keep ? text : text.Substring(0, keep) + new string('*', end - keep) + text.Substring(end);
    }
}
