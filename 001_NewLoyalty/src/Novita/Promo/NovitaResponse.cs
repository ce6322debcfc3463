/*
 * Response shapes for the promo list: PromoResponse carries Promo cards, and each card may hold a
 * Landing with the detail-page texts and the regulation PDF reference read by MgmPresenter.
 */
using NewLoyalty.Models.REST.Responses;
using System.Collections.Generic;

namespace NewLoyalty.Novita.Promo
{
    public class PromoResponse : BaseResponse
    {
        public List<Promo> promo { get; set; }
    }

    public class Promo
    {
        public string titleSection { get; set; }
        public string title { get; set; }
        public string CTA { get; set; }
        public string CTA_label { get; set; }
        public string CTA_value { get; set; }
        public string category { get; set; }
        public string link_img { get; set; }
        public Landing landing { get; set; }
    }

    public class Landing
    {
        public string title_section { get; set; }
        public string title_page { get; set; }
        public string description { get; set; }
        public string CTA { get; set; }
        public string CTA_label { get; set; }
        public string CTA_value { get; set; }
        /// <summary>
        /// Passed through Link.GetUrl before use; an empty or unresolved value hides the regulation
        /// row.
        /// </summary>
        public string PDFregulation { get; set; }
    }
}
