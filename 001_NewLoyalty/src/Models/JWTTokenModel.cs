/*
 * JWT claim fields, all held as strings, including EXP and IAT.
 */
using Newtonsoft.Json;

namespace NewLoyalty.Models
{
    public class JWTTokenModel
    {
        public string Sub { get; set; }
        public string Aud { get; set; }
        public string CodiceFiscale { get; set; }
        public string Iss { get; set; }
        public string EvvanixID { get; set; }
        public string EXP { get; set; }
        public string UserID { get; set; }
        public string IAT { get; set; }
        public string JTI { get; set; }
        public string SID { get; set; }
    }
}
