/*
 * Holds the claims of a decoded ID token under their standard JWT names. nbf, exp and iat are
 * NumericDate values, seconds since the Unix epoch, kept here as int.
 */
using System.Collections.Generic;

namespace NewLoyalty.Social
{
    public class JWTSocialTokenModel
    {
        public string at_hash { get; set; }
        public string sub { get; set; }
        public List<string> arg { get; set; }
        public string iss { get; set; }
        public string given_name { get; set; }
        public string sid { get; set; }
        public string aud { get; set; }
        public string c_hash { get; set; }
        public int nbf { get; set; }
        public string azp { get; set; }
        public int exp { get; set; }
        public int iat { get; set; }
        public string family_name { get; set; }
    }
}
