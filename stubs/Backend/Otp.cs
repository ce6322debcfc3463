// Stand-in for the supplier's backend (and for its SMS and e-mail service): the one-time codes of the
// unique profile (registration, recovery, profile completion). A code is issued per request, random, for
// one contact and one process, and is "sent" by writing it to the backend's log
// ("OTP <code> to <contact> (<process>)").
using System.Security.Cryptography;

namespace Backend
{
    /// <summary>
    /// A code sent to a contact for a process; its verificationId names it in the app's later calls.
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
        const int OtpAttempts = 5;
        static readonly TimeSpan OtpLife = TimeSpan.FromMinutes(10);

        readonly Dictionary<string, Otp> otps = new Dictionary<string, Otp>();
        /// <summary>
        /// Contacts whose owner has just proved them with a code (v2/otp/verify), by process, until the time.
        /// </summary>
        readonly Dictionary<(string Contact, string Process), DateTime> proven = new Dictionary<(string, string), DateTime>();

        /// <summary>
        /// Sends a new six-digit code to the contact (the log line is the SMS or e-mail) and returns
        /// its verificationId.
        /// </summary>
        public string IssueOtp(string contact, string process, ILogger log)
        {
            var otp = new Otp { Contact = contact, Process = process, Code = RandomNumberGenerator.GetInt32(1000000).ToString("D6"), Expires = DateTime.UtcNow.Add(OtpLife) };
            string id = NewTicket();
            otps[id] = otp;
            log.LogInformation("OTP {Code} to {Contact} ({Process})", otp.Code, contact, process);
            return id;
        }

        /// <summary>
        /// Null when the code is the one sent under verificationId (to the contact and for the process,
        /// when given): the code is then used up, and with prove its contact counts as proved for that
        /// process (Proven). Otherwise the refusal to show; five wrong codes use it up too.
        /// </summary>
        public string CheckOtp(string verificationId, string code, string contact = null, string process = null, bool prove = false)
        {
            if (verificationId == null || !otps.TryGetValue(verificationId, out var otp) || otp.Expires < DateTime.UtcNow
                || (contact != null && contact != otp.Contact) || (process != null && process != otp.Process))
            {
                return "Il codice di verifica è scaduto: richiedine uno nuovo.";
            }
            if (code != otp.Code)
            {
                if (++otp.Attempts < OtpAttempts)
                {
                    return "Il codice di verifica inserito non è corretto: riprova.";
                }
                otps.Remove(verificationId);
                return "Hai esaurito i tentativi: richiedi un nuovo codice.";
            }
            otps.Remove(verificationId);
            if (prove)
            {
                proven[(otp.Contact, otp.Process)] = DateTime.UtcNow.Add(OtpLife);
            }
            return null;
        }

        public bool Proven(string contact, string process) => contact != null && proven.TryGetValue((contact, process), out var until) && until > DateTime.UtcNow;
    }
}
