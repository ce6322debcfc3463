// Stand-in for the supplier's backend: the registration job (unique-profile account) and the calls it
// shares with the recovery and complete-profile flows: tax-code tables and generator, the account
// match check, one-time codes (sent by SMS or e-mail: here the backend's log line carries the code),
// the new account, its consents and its later changes.
using System.Globalization;
using System.Security.Cryptography;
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

    /// <summary>
    /// A code sent to a contact; its verificationId names it in the app's later calls.
    /// </summary>
    public class Otp
    {
        public string Contact { get; set; }
        public string Process { get; set; }
        public string Code { get; set; }
        public DateTime Expires { get; set; }
        public int Attempts { get; set; }
    }

    public partial class State
    {
        public List<Provincia> Province { get; set; } = new List<Provincia>();
        public List<Comune> Comuni { get; set; } = new List<Comune>();
        public List<StatoEstero> Stati { get; set; } = new List<StatoEstero>();

        /// <summary>
        /// Codes by verificationId, and the tokens v2/account/app hands out (X-EH-TOKEN of the next
        /// calls) with the account they matched (null for none).
        /// </summary>
        [JsonIgnore] public readonly Dictionary<string, Otp> Otps = new Dictionary<string, Otp>();
        [JsonIgnore] public readonly Dictionary<string, Customer> MatchTokens = new Dictionary<string, Customer>();

        const int OtpAttempts = 5;
        static readonly TimeSpan OtpLife = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Sends a new code to the contact (the log line is the SMS or e-mail) and returns its
        /// verificationId.
        /// </summary>
        public string IssueOtp(string contact, string process, ILogger log)
        {
            var otp = new Otp { Contact = contact, Process = process, Code = RandomNumberGenerator.GetInt32(1000000).ToString("D6"), Expires = DateTime.UtcNow.Add(OtpLife) };
            string id = NewTicket();
            Otps[id] = otp;
            log.LogInformation("OTP {Code} for {Contact} ({Process})", otp.Code, contact, process);
            return id;
        }

        /// <summary>
        /// Null when the code is the one sent under verificationId (to the contact, when given): the
        /// code is then used up. Otherwise the refusal to show; five wrong codes use it up too.
        /// </summary>
        public string CheckOtp(string verificationId, string code, string contact = null)
        {
            if (verificationId == null || !Otps.TryGetValue(verificationId, out var otp) || otp.Expires < DateTime.UtcNow || (contact != null && contact != otp.Contact))
            {
                return "Il codice di verifica è scaduto: richiedine uno nuovo.";
            }
            if (code != otp.Code)
            {
                if (++otp.Attempts < OtpAttempts)
                {
                    return "Il codice di verifica inserito non è corretto: riprova.";
                }
                Otps.Remove(verificationId);
                return "Hai esaurito i tentativi: richiedi un nuovo codice.";
            }
            Otps.Remove(verificationId);
            return null;
        }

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
            // else NONE. matchType 1 (an existing one): EXIST, LEGACY (an old account) or NOTEXIST.
            // The token is the X-EH-TOKEN of the calls that follow.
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
                    ? customer == null ? "NOTEXIST" : customer.Legacy ? "LEGACY" : "EXIST"
                    : byEmail != null ? "EMAIL" : byCf != null ? "PERSONALID" : byPhone != null ? "PHONENUMBER" : "NONE";
                string token = State.NewTicket();
                state.MatchTokens[token] = customer;
                return Gateway.Ok(new JsonObject { ["code"] = 0, ["message"] = match, ["data"] = new JsonObject { ["match"] = match, ["token"] = token } });
            });

            // OtpRequest (both interactors): data {contact, contactType PHONE|EMAIL, process, ...},
            // X-EH-TOKEN from v2/account/app when the app has one.
            app.MapPost(Gateway.UniqueId("registration", "v2/otp/request"), async (HttpRequest request) =>
            {
                var data = await Gateway.Data(request);
                string contact = Gateway.Text(data, "contact");
                string token = request.Headers["X-EH-TOKEN"].LastOrDefault();
                if (contact == null)
                {
                    return Gateway.Missing("contact");
                }
                if (!string.IsNullOrEmpty(token) && !state.MatchTokens.ContainsKey(token))
                {
                    return Gateway.Fail("1", "OTP02", "Richiesta non valida: ricomincia la procedura.");
                }
                return Gateway.OkNested(new { verificationId = state.IssueOtp(contact, Gateway.Text(data, "process") ?? "REGISTRATION", app.Logger) });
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

            // InteractorRegistrazione.UpdatePhoneNumber / InteractorRecoveryAndCompleteProfile.UpdateDataAccount:
            // data {phoneNumber?, email?, attributes[{claims[{name: personalId, value}]}]?, code?, verificationId?}.
            // With a code it must be the one sent (else success false); a contact or tax code of another
            // account is refused.
            app.MapPost(Gateway.UniqueId("registration", "v2/account/{id}"), async (string id, HttpRequest request) =>
            {
                var customer = state.Customers.FirstOrDefault(c => c.EvvanixId == id);
                if (customer == null)
                {
                    return Gateway.Fail("1", "REG03", "Profilo non trovato.");
                }
                var data = await Gateway.Data(request);
                string phone = Gateway.Text(data, "phoneNumber"), email = Gateway.Text(data, "email");
                string cf = (data["attributes"] as JsonArray)?.OfType<JsonObject>().SelectMany(a => (a["claims"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                    .Where(c => Gateway.Text(c, "name") == "personalId").Select(c => Gateway.Text(c, "value")?.ToUpperInvariant()).FirstOrDefault();
                if (phone == null && email == null && cf == null)
                {
                    return Gateway.Missing("phoneNumber, email o personalId");
                }
                if (Gateway.Text(data, "code") != null && state.CheckOtp(Gateway.Text(data, "verificationId"), Gateway.Text(data, "code")) != null)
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
            // contacts, and with sendOTP a code sent to its phone); 2: only old accounts, their emails.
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
                        : Gateway.Fail("2", "OK", "SUCCESS", new { accounts = accounts.Select(c => new { email = c.Email }) });
                }
                string verificationId = request.Query["sendOTP"] == "TRUE" && customer.Phone != null ? state.IssueOtp(customer.Phone, "RESET_USERNAME", app.Logger) : null;
                string token = State.NewTicket();
                state.MatchTokens[token] = customer;
                var item = new { email = Mask(customer.Email, customer.Email.IndexOf('@')), emailReal = customer.Email, phoneNumber = customer.Phone == null ? null : Mask(customer.Phone, customer.Phone.Length - 3), phoneNumberReal = customer.Phone };
                return Gateway.Ok(new { accounts = new[] { item }, verificationId, token });
            });
        }

        /// <summary>
        /// Keeps the first three characters and those from keepFrom on: "mar***@example.it".
        /// </summary>
        static string Mask(string text, int keepFrom) => keepFrom <= 3 ? text : text.Substring(0, 3) + new string('*', keepFrom - 3) + text.Substring(keepFrom);
    }
}
