using NewLoyalty.Models.REST.Responses;
using System;
using System.Collections.Generic;

namespace NewLoyalty.Home.Model
{
    /// <summary>
    /// Reply model for the visore call. It carries a timestamp and an entityList holding a member
    /// string, the banner list and two account strings. Each Banner carries colors, texts, image
    /// URLs and CTA fields. TipoBanner derives the banner kind from the free-text categoria.
    /// </summary>
    public class GetVisoreResponse : BaseResponse
    {
        public long timestamp
        {
            get;
            set;
        }

        public EntityList entityList
        {
            get;
            set;
        }

        public class EntityList
        {
            public string member
            {
                get;
                set;
            }

            public List<Banner> banners
            {
                get;
                set;
            }

            public string accountIdCrypt
            {
                get;
                set;
            }

            public string userUPNCrypt
            {
                get;
                set;
            }
        }

        /// <summary>
        /// One home banner. Colors, texts, URLs and the CTA action and value are all kept as raw
        /// strings, and no field is validated here.
        /// </summary>
        public class Banner
        {
            /// <summary>
            /// Category text that maps to BOLLETTAWEB in TipoBanner.
            /// </summary>
            public const string KEY_BOLLETTA_WEB = "bolletta_web";

            public int idBanner
            {
                get;
                set;
            }

            public string categoria
            {
                get;
                set;
            }

            public string bgGradient1
            {
                get;
                set;
            }

            public string bgGradient2
            {
                get;
                set;
            }

            public string textColorHi
            {
                get;
                set;
            }

            public string textColorLow
            {
                get;
                set;
            }

            public string urlIcona
            {
                get;
                set;
            }

            public string titolo
            {
                get;
                set;
            }

            public string sottotitolo
            {
                get;
                set;
            }

            public string descrizione
            {
                get;
                set;
            }

            public string urlImmagine
            {
                get;
                set;
            }

            public string ctaBgColor
            {
                get;
                set;
            }

            public string ctaTextColor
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

            public string footerCtaLabel
            {
                get;
                set;
            }

            /// <summary>
            /// Plain flag received with the banner; it is not read by TipoBanner.
            /// </summary>
            public bool showDefault
            {
                get;
                set;
            }

            /// <summary>
            /// Lowercases categoria with the current culture before each comparison. For example,
            /// "Coupon" gives COUPON and "bolletta_web" gives BOLLETTAWEB, while null, empty or
            /// unrecognized text gives REDAZIONALE.
            /// </summary>
            public BannerType TipoBanner
            {
                get
                {
                    if (string.IsNullOrEmpty(categoria))
                    {
                        return BannerType.REDAZIONALE;
                    }
                    if (categoria.ToLower().Equals("redazionale"))
                    {
                        return BannerType.REDAZIONALE;
                    }
                    if (categoria.ToLower().Equals("iscrizione"))
                    {
                        return BannerType.ISCRIZIONE;
                    }
                    if (categoria.ToLower().Equals("coupon"))
                    {
                        return BannerType.COUPON;
                    }
                    if (categoria.ToLower().Equals("speciale"))
                    {
                        return BannerType.SPECIALE;
                    }
                    if (categoria.ToLower().Equals(KEY_BOLLETTA_WEB))
                    {
                        return BannerType.BOLLETTAWEB;
                    }
                    return BannerType.REDAZIONALE;
                }
            }

            /// <summary>
            /// Values are implicit, so REDAZIONALE is 0 and is also the enum's default value.
            /// </summary>
            public enum BannerType
            {
                REDAZIONALE,
                ISCRIZIONE,
                COUPON,
                SPECIALE,
                BOLLETTAWEB
            }
        }
    }
}
