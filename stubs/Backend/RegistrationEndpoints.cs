// Stand-in for the supplier's backend: the registration job (unique-profile account) and the calls it
// shares with the recovery and complete-profile flows: tax-code tables and generator, the account
// match check, the one-time code requests (the codes are in Otp.cs), the usernames of a tax code,
// the new account, its consents and its later changes.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace Backend
{
    public class Provincia
    {
        public string Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class Comune
    {
        public string Province { get; set; }
        public string City { get; set; }
        public string CadastralCode { get; set; }
    }

    public class StatoEstero
    {
        public string State { get; set; }
        public string CadastralCode { get; set; }
    }

    public partial class State
    {
        public List<Provincia> Province { get; set; } = new List<Provincia>();
        public List<Comune> Comuni { get; set; } = new List<Comune>();
        public List<StatoEstero> Stati { get; set; } = new List<StatoEstero>();

        /// <summary>
        /// The tokens v2/account/app and the username recovery hand out (X-EH-TOKEN of the next calls)
        /// with the account they matched (null for none).
        /// </summary>
        [JsonIgnore] public readonly Dictionary<string, Customer> MatchTokens = new Dictionary<string, Customer>();

        public Customer FindByCf(string cf) => cf == null ? null : Customers.FirstOrDefault(c => string.Equals(c.Cf, cf, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The Italian tax code (codice fiscale) of a person born in Italy or abroad, without the
    /// substitutions for homonyms.
    /// </summary>
    public static class CodiceFiscale
    {
        const string Months = "ABCDEHLMPRST";
        const string Vowels = "AEIOU";
        static readonly int[] Odd = { 1, 0, 5, 7, 9, 13, 15, 17, 19, 21, 2, 4, 18, 20, 11, 3, 6, 8, 12, 14, 16, 10, 22, 25, 24, 23 };

        public static string Compute(string name, string surname, DateTime birthday, bool female, string cadCode)
        {
            string code = Part(surname, false) + Part(name, true) + (birthday.Year % 100).ToString("D2") + Months[birthday.Month - 1]
                + (birthday.Day + (female ? 40 : 0)).ToString("D2") + cadCode.ToUpperInvariant();
            return code + CheckChar(code);
        }

        /// <summary>
        /// Three letters: the consonants, then the vowels, then X; a name with more than three
        /// consonants takes the first, third and fourth.
        /// </summary>
        public static string Part(string text, bool isName)
        {
            string letters = new string(text.Normalize(NormalizationForm.FormD).ToUpperInvariant().Where(c => c >= 'A' && c <= 'Z').ToArray());
            var consonants = letters.Where(c => !Vowels.Contains(c)).ToList();
            if (isName && consonants.Count > 3)
            {
                return new string(new[] { consonants[0], consonants[2], consonants[3] });
            }
            return new string(consonants.Concat(letters.Where(c => Vowels.Contains(c))).Concat("XXX").Take(3).ToArray());
        }

        public static char CheckChar(string code)
        {
            int sum = 0;
            for (int i = 0; i < 15; i++)
            {
                int value = char.IsDigit(code[i]) ? code[i] - '0' : code[i] - 'A';
                sum += i % 2 == 0 ? Odd[value] : value;
            }
            return (char)('A' + sum % 26);
        }

        /// <summary>
        /// The form, the check character and the name and surname letters.
        /// </summary>
        public static bool Consistent(string cf, string name, string surname)
            => cf != null && Regex.IsMatch(cf, "^[A-Z]{6}[0-9]{2}[A-Z][0-9]{2}[A-Z][0-9]{3}[A-Z]$")
                && CheckChar(cf) == cf[15] && cf.StartsWith(Part(surname, false) + Part(name, true));
    }

    public static class RegistrationEndpoints
    {
        public static void Map(WebApplication app, State state)
        {
            // AccountInteractor.GetProvince: the provinces (code = the car plate letters).
            app.MapPost(Gateway.App("utility", "v1/getprovince"), () => Gateway.Ok(new { provinceList = state.Province }));

            // AccountInteractor.GetStatiEsteri: data {search}, the foreign states whose name starts
            // with it (all when empty).
            app.MapPost(Gateway.App("utility", "v1/getstati"), async (HttpRequest request) =>
            {
                string search = Gateway.Text(await Gateway.Data(request), "search") ?? "";
                return Gateway.Ok(new { statiList = state.Stati.Where(s => s.State.StartsWith(search.Trim(), StringComparison.OrdinalIgnoreCase)) });
            });

            // AccountInteractor.GetComune: data {appVer, regionId = province code}.
            app.MapPost(Gateway.App("utility", "v1/getcomuni"), async (HttpRequest request) =>
            {
                string province = Gateway.Text(await Gateway.Data(request), "regionId");
                if (province == null)
                {
                    return Gateway.Missing("regionId");
                }
                return Gateway.Ok(new { comuniList = state.Comuni.Where(c => string.Equals(c.Province, province, StringComparison.OrdinalIgnoreCase)).Select(c => new { c.CadastralCode, c.City }) });
            });

            // InteractorRegistrazione.CalcolaCodFiscaRequest / CoerenzaCFNomeCognomeRequest: data {name,
            // surname, birthday dd/MM/yyyy, gender M|F, cadCode}.
            app.MapPost(Gateway.App("utility", "v1/cfgenerator"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                foreach (var field in new[] { "name", "surname", "birthday", "gender", "cadCode" })
                {
                    if (Gateway.Text(data, field) == null)
                    {
                        return Gateway.Missing(field);
                    }
                }
                if (!DateTime.TryParseExact(Gateway.Text(data, "birthday"), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var birthday) || birthday > DateTime.Today)
                {
                    return Gateway.Fail("1", "CF01", "La data di nascita non è valida: scrivila come gg/mm/aaaa.");
                }
                string cadCode = Gateway.Text(data, "cadCode");
                if (!Regex.IsMatch(cadCode, "^[A-Za-z][0-9]{3}$"))
                {
                    return Gateway.Fail("1", "CF02", "Il luogo di nascita non è valido.");
                }
                return Gateway.Ok(new { cf = CodiceFiscale.Compute(Gateway.Text(data, "name"), Gateway.Text(data, "surname"), birthday, Gateway.Text(data, "gender") == "F", cadCode) });
            });

            // InteractorAccount.Match: ?phoneNumber=&personalId=&personalIdCountry=&email=&matchType=.
            // matchType 0 (a new contact): the first of EMAIL, PERSONALID, PHONENUMBER already used,
            // else NOTEXIST (the recovery and complete-profile presenters go on only on NOTEXIST).
            // matchType 1 (is there a unique-profile account?): EXIST, else NOTEXIST (old accounts too:
            // their password is reset through v1/recuperapwd). The token is the X-EH-TOKEN of the calls that follow.
            app.MapGet(Gateway.UniqueId("migration", "v2/account/app"), (HttpRequest request) =>
            {
                string email = request.Query["email"], cf = request.Query["personalId"], phone = request.Query["phoneNumber"];
                if (string.IsNullOrEmpty(email) && string.IsNullOrEmpty(cf) && string.IsNullOrEmpty(phone))
                {
                    return Gateway.Missing("email, personalId o phoneNumber");
                }
                var byEmail = string.IsNullOrEmpty(email) ? null : state.FindUser(email);
                var byCf = state.FindByCf(cf);
                var byPhone = string.IsNullOrEmpty(phone) ? null : state.FindUser(phone);
                var customer = byEmail ?? byCf ?? byPhone;
                string match = request.Query["matchType"] == "1"
                    ? customer != null && !customer.Legacy ? "EXIST" : "NOTEXIST"
                    : byEmail != null ? "EMAIL" : byCf != null ? "PERSONALID" : byPhone != null ? "PHONENUMBER" : "NOTEXIST";
                string token = State.NewTicket();
                state.MatchTokens[token] = customer;
                return Gateway.Ok(new JsonObject { ["code"] = 0, ["message"] = match, ["data"] = new JsonObject { ["match"] = match, ["token"] = token } });
            });

            // OtpRequest (both interactors): data {contact, contactType PHONE|EMAIL, process, ...},
            // X-EH-TOKEN from v2/account/app or the username recovery when the app has one.
            app.MapPost(Gateway.UniqueId("registration", "v2/otp/request"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                string contact = Gateway.Text(data, "contact"), process = Gateway.Text(data, "process");
                string token = request.Headers["X-EH-TOKEN"].LastOrDefault();
                if (contact == null || process == null)
                {
                    return Gateway.Missing(contact == null ? "contact" : "process");
                }
                if (!string.IsNullOrEmpty(token) && !state.MatchTokens.ContainsKey(token))
                {
                    return Gateway.Fail("1", "OTP02", "Richiesta non valida: ricomincia la procedura.");
                }
                return Gateway.OkNested(new { verificationId = state.IssueOtp(contact, process, app.Logger) });
            });

            // InteractorRegistrazione.NuovaRegistrationAccount: data {verificationId, code, account
            // {personalId, email, phoneNumber}, profile {email, password, firstName, lastName, phoneNumber,
            // consents[]}}. The code must be the one sent to the phone; an email, tax code or phone
            // already used gives no evvanixId and names it in match.
            app.MapPost(Gateway.UniqueId("registration", "v3/account/app"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                var account = data["account"] as JsonObject ?? new JsonObject();
                var profile = data["profile"] as JsonObject ?? new JsonObject();
                string email = Gateway.Text(account, "email"), cf = Gateway.Text(account, "personalId")?.ToUpperInvariant(), phone = Gateway.Text(account, "phoneNumber");
                string password = Gateway.Text(profile, "password"), name = Gateway.Text(profile, "firstName"), surname = Gateway.Text(profile, "lastName");
                foreach (var (field, value) in new[] { ("email", email), ("personalId", cf), ("phoneNumber", phone), ("password", password), ("firstName", name), ("lastName", surname) })
                {
                    if (value == null)
                    {
                        return Gateway.Missing(field);
                    }
                }
                string refused = state.CheckOtp(Gateway.Text(data, "verificationId"), Gateway.Text(data, "code"), phone);
                if (refused != null)
                {
                    return Gateway.Fail("1", "OTP01", refused);
                }
                string match = state.FindUser(email) != null ? "EMAIL" : state.FindByCf(cf) != null ? "PERSONALID" : state.FindUser(phone) != null ? "PHONENUMBER" : null;
                if (match != null)
                {
                    return Gateway.OkNested(new { evvanixId = (string)null, match });
                }
                if (!CodiceFiscale.Consistent(cf, name, surname))
                {
                    return Gateway.Fail("1", "REG02", "Il codice fiscale non risulta coerente con il nome e il cognome.");
                }
                int number = state.Customers.Count + 1;
                var customer = new Customer
                {
                    EvvanixId = "EVX-" + number.ToString("D4"), UserUPN = "UPN-" + number.ToString("D4"), Email = email, Phone = phone, Password = password,
                    FirstName = name, LastName = surname, Cf = cf, UserType = "userCliente", StrongAuthenticated = true
                };
                // Every consent of the form was shown: the ones not ticked are refused.
                var given = (profile["consents"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Where(c => Gateway.Text(c, "id") != null)
                    .ToDictionary(c => Gateway.Text(c, "id"), c => c["given"]?.GetValue<bool>() == true);
                foreach (var consent in state.Consents.Where(c => c.Channel == "EVVANIX_ENERGIA_APP"))
                {
                    customer.Consents[consent.Id] = given.GetValueOrDefault(consent.Id);
                }
                state.Customers.Add(customer);
                app.Logger.LogInformation("Account {Id} created for {Email}", customer.EvvanixId, email);
                return Gateway.OkNested(new { evvanixId = customer.EvvanixId, match = "NONE" });
            });

            // InteractorRegistrazione.UpdateConsents (legacy consents after a log-in): data {consents
            // [{id, given, ...}]} for the Bearer session's own account.
            app.MapPost(Gateway.UniqueId("registration", "v1/account/{id}/consent"), async (string id, HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null || customer.EvvanixId != id)
                {
                    return Gateway.Expired();
                }
                var consents = (await Gateway.Data(request))["consents"] as JsonArray;
                if (consents == null)
                {
                    return Gateway.Missing("consents");
                }
                foreach (var consent in consents.OfType<JsonObject>().Where(c => Gateway.Text(c, "id") != null))
                {
                    customer.Consents[Gateway.Text(consent, "id")] = consent["given"]?.GetValue<bool>() == true;
                }
                return Gateway.OkNested(new { success = true });
            });

            // InteractorRegistrazione.UpdatePhoneNumber / InteractorRecoveryAndCompleteProfile.UpdateDataAccount,
            // for the Bearer session's own account: data {phoneNumber?, email?, attributes[{claims[{name:
            // personalId, value}]}]?, code?, verificationId?}. A phone or e-mail needs the code sent to it
            // (else success false); a contact or tax code of another account is refused.
            app.MapPost(Gateway.UniqueId("registration", "v2/account/{id}"), async (string id, HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null || customer.EvvanixId != id)
                {
                    return Gateway.Expired();
                }
                var data = await Gateway.Data(request);
                string phone = Gateway.Text(data, "phoneNumber"), email = Gateway.Text(data, "email");
                string cf = (data["attributes"] as JsonArray)?.OfType<JsonObject>().SelectMany(a => (a["claims"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                    .Where(c => Gateway.Text(c, "name") == "personalId").Select(c => Gateway.Text(c, "value")?.ToUpperInvariant()).FirstOrDefault();
                if (phone == null && email == null && cf == null)
                {
                    return Gateway.Missing("phoneNumber, email o personalId");
                }
                if ((phone != null || email != null) && state.CheckOtp(Gateway.Text(data, "verificationId"), Gateway.Text(data, "code"), phone ?? email) != null)
                {
                    return Gateway.OkNested(new { success = false });
                }
                var other = new[] { state.FindUser(phone), state.FindUser(email), state.FindByCf(cf) }.FirstOrDefault(c => c != null && c != customer);
                if (other != null)
                {
                    return Gateway.Fail("1", "REG01", "Il dato indicato è già associato a un altro profilo.");
                }
                customer.Phone = phone ?? customer.Phone;
                customer.Email = email ?? customer.Email;
                customer.Cf = cf ?? customer.Cf;
                return Gateway.OkNested(new { success = true });
            });

            // InteractorRegistrazione / InteractorRecoveryAndCompleteProfile.RecoveryUsername:
            // ?personalId&sendOTP=TRUE|FALSE. Status code 0: the unique profile of that tax code (masked
            // usernames with the real ones the next steps send codes to, and with sendOTP a
            // RESET_USERNAME code sent to its phone); 2: only old accounts have it.
            app.MapGet(Gateway.UniqueId("identity", "v2/recovery/app/username"), (HttpRequest request) =>
            {
                string cf = request.Query["personalId"];
                if (string.IsNullOrEmpty(cf))
                {
                    return Gateway.Missing("personalId");
                }
                var accounts = state.Customers.Where(c => string.Equals(c.Cf, cf, StringComparison.OrdinalIgnoreCase)).ToList();
                var customer = accounts.FirstOrDefault(c => !c.Legacy);
                if (customer == null)
                {
                    return accounts.Count == 0
                        ? Gateway.Fail("1", "REC01", "Non risulta alcun profilo associato al codice fiscale indicato.")
                        : Gateway.Fail("2", "OK", "SUCCESS", new { accounts = accounts.Select(Usernames) });
                }
                string verificationId = request.Query["sendOTP"] == "TRUE" && customer.Phone != null ? state.IssueOtp(customer.Phone, "RESET_USERNAME", app.Logger) : null;
                string token = State.NewTicket();
                state.MatchTokens[token] = customer;
                return Gateway.Ok(new { accounts = new[] { Usernames(customer) }, verificationId, token });
            });
        }

        static object Usernames(Customer c) => new { email = Mask(c.Email, 3, c.Email?.IndexOf('@') ?? 0), emailReal = c.Email, phoneNumber = Mask(c.Phone, 6, c.Phone?.Length - 3 ?? 0), phoneNumberReal = c.Phone };

        /// <summary>
        /// The text with its characters from the first kept ones to the end hidden:
        /// "mario.rossi@example.it" → "mar********@example.it", "+393331112233" → "+39333****233".
        /// </summary>
        static string Mask(string text, int keep, int end)
            => text == null || end <= keep ? text : text.Substring(0, keep) + new string('*', end - keep) + text.Substring(end);
    }
}
