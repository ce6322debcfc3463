/*
 * Carries the values of the token request together with the form field names they go under.
 * InteractorSocial pairs each Key_ property with its value to build the form body.
 */
namespace NewLoyalty.Social
{
    public class RequestSocial
    {
        public string grant_type{ get; set; }
        public string code{ get; set; }
        public string redirect_uri{ get; set; }

        public string Key_grant_type
        {
            get 
            {
                return "grant_type";
            }
        }

        public string Key_code
        {
            get 
            {
                return "code";
            }
        }

        public string Key_redirect_uri
        {
            get 
            {
                return "redirect_uri";
            }
        }
    }
}
