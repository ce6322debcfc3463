// Stand-in for the supplier's backend (and for its SMS and e-mail service): the one-time codes of the
// unique profile. A code is issued per request, random, for one contact and one process, and is
// "sent" by writing it to the backend's log ("OTP <code> to <contact> (<process>)").
using System.Security.Cryptography;

namespace Backend
{
    public class Otp
    {
        public string VerificationId { get; set; }
        public string Contact { get; set; }
        public string Process { get; set; }
        public string Code { get; set; }
        public DateTime Expires { get; set; }
        public int Attempts { get; set; }
    }

    public partial class State
    {
        static readonly TimeSpan OtpLife = TimeSpan.FromMinutes(10);
        const int OtpAttempts = 5;

        readonly Dictionary<string, Otp> otps = new Dictionary<string, Otp>();
        /// <summary>
        /// Contacts whose owner has just proved them with a code (#97), by process, until the time.
        /// </summary>
        readonly Dictionary<(string Contact, string Process), DateTime> proven = new Dictionary<(string, string), DateTime>();

        /// <summary>
        /// A new six-digit code for the contact and process, written to the log as the message sent.
        /// </summary>
        public Otp IssueOtp(string contact, string process, ILogger log)
        {
            var otp = new Otp
            {
                VerificationId = NewTicket(), Contact = contact, Process = process,
                Code = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6"), Expires = DateTime.UtcNow.Add(OtpLife)
            };
            otps[otp.VerificationId] = otp;
            log.LogInformation("OTP {Code} to {Contact} ({Process})", otp.Code, contact, process);
            return otp;
        }

        /// <summary>
        /// The code of that verification, used up when it matches; null when it is unknown, expired
        /// or wrong (after five wrong tries the verification is dropped).
        /// </summary>
        public Otp UseOtp(string verificationId, string code)
        {
            if (verificationId == null || !otps.TryGetValue(verificationId, out var otp) || otp.Expires < DateTime.UtcNow)
            {
                return null;
            }
            if (otp.Code != code)
            {
                if (++otp.Attempts >= OtpAttempts)
                {
                    otps.Remove(verificationId);
                }
                return null;
            }
            otps.Remove(verificationId);
            return otp;
        }

        /// <summary>
        /// Records that the owner of the contact proved it with a code of that process.
        /// </summary>
        public void Prove(Otp otp) => proven[(otp.Contact, otp.Process)] = DateTime.UtcNow.Add(OtpLife);

        public bool Proven(string contact, string process) => contact != null && proven.TryGetValue((contact, process), out var until) && until > DateTime.UtcNow;
    }
}
