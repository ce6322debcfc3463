using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Home.Rest
{
    /// <summary>
    /// Enrollment reply model. Beyond the BaseResponse fields it carries a numeric code, a message,
    /// a timestamp and an entity list. The entity list holds a coupon, display content, a partner
    /// string and a coupon URL.
    /// </summary>
    public class LoyEnrollResponse : BaseResponse
    {
        public int code
        {
            get;
            set;
        }

        public string message
        {
            get;
            set;
        }

        /// <summary>
        /// A double here, unlike the long timestamp in GetVisoreResponse.
        /// </summary>
        public double timestamp
        {
            get;
            set;
        }

        public EntityList entityList
        {
            get;
            set;
        }
    }

    /// <summary>
    /// A namespace-level class, distinct from the EntityList nested inside GetVisoreResponse.
    /// </summary>
    public class EntityList
    {
        public Coupon coupon
        {
            get;
            set;
        }

        public Content content
        {
            get;
            set;
        }

        public string partner
        {
            get;
            set;
        }

        public string showCouponUrl
        {
            get;
            set;
        }
    }

    /// <summary>
    /// All coupon fields are strings, so the expiry date, value and currency reach callers
    /// unparsed.
    /// </summary>
    public class Coupon
    {
        public string title
        {
            get;
            set;
        }

        public string expiringDate
        {
            get;
            set;
        }

        public string value
        {
            get;
            set;
        }

        public string urlImage
        {
            get;
            set;
        }

        public string currency
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Text and CTA fields matching those of a home banner: title, subtitle, description, ctaLabel,
    /// cta and ctaValue.
    /// </summary>
    public class Content
    {
        public string title
        {
            get;
            set;
        }

        public string subtitle
        {
            get;
            set;
        }

        public string description
        {
            get;
            set;
        }

        public string ctaLabel
        {
            get;
            set;
        }

        public string cta
        {
            get;
            set;
        }

        public string ctaValue
        {
            get;
            set;
        }
    }
}
