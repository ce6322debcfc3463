/*
 * Reply of the token endpoint, with fields named as in its JSON; InteractorSocial reads only
 * id_token from it.
 */
namespace NewLoyalty.Social
{
    public class ResponseSocial
    {
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public string scope { get; set; }
        public string id_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
    }
}
