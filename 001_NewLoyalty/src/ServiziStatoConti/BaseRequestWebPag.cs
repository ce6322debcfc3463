/*
 * Shared body for PAG requests: the constructor sets canale to "M", cache to true and cf from the
 * current loginResponse, which must already be set.
 */
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Managers;

namespace NewLoyalty.ServiziStatoConti
{
    public class BaseRequestWebPag : HerokuBaseRequest
    {
        public BaseRequestWebPag()
        {
            this.canale = "M";
            this.cf = SessionManager.Instance.loginResponse.cf;
            this.cache = true;
        }

        public bool cache { get; set; }
        public string canale { get; set; }
        public string cf { get; set; }
    }
}
