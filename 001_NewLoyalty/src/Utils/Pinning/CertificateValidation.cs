/*
 * Supplies certificate pins, each a hostname with a set of sha256 public key strings, for two
 * uses: a short list for REST calls and a longer list for pages shown in the web view. Every host
 * has its own getter. It first looks for an entry with exactly the same hostname in the
 * pinningData of the session's app configuration and returns that when present; otherwise it
 * returns keys written into the getter. The lookup runs each time a list is built, so the
 * configuration must be loaded into SessionManager before the lists are requested for its keys to
 * apply.
 */
using System.Collections.Generic;
using System.Linq;
using ModernHttpClient;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Managers;

namespace NewLoyalty.Utils.Pinning
{
	public static class CertificateValidation
	{
		/// <summary>
		/// Hostnames starting with *. are stored and compared with that prefix as written, so a
		/// configuration override for this host must use the same *. form to be found.
		/// </summary>
		public const string EVVANIX_IT_HOST = "*.utility-provider.example";
		public const string SOLRIVEX_HOST = "*.loyalty-agency.example";
		public const string ATPOSTTEST_SSB_HOST = "atpostest.ssb.it";
		public const string FORCE_COM_HOST = "*.force.com";
        public const string LIGHTNING_UAT_FORCE_COM_HOST = "crm-uat-lightning.crm-tenant.example";
        public const string MY_SALEFORCE_UAT_HOST = "crm-uat-my.crm-tenant.example";
        public const string SANDBOX_PAYPAL_HOST = "www.sandbox.paypal.com";
        public const string GOOGLE_HOST = "*.google.com";
		public const string M_FACEBOOK_HOST = "m.facebook.com";
		public const string ACCOUNTS_COLL_EVVANIX_HOST = "accounts-coll.utility-group.example";

		public const string FACEBOOK_HOST = "www.facebook.com";
		public const string APPLE_ID_HOST = "appleid.apple.com";
		public const string EVVANIX_PREMIA_HOST = "rewards.utility-provider.example";
		public const string WWW_EVVANIX_HOST = "www.utility-provider.example";
		public const string LIGHTNING_FORCE_HOST = "crm-lightning.crm-tenant.example";
		public const string STS_EVVANIX_COM_HOST = "sts.utility-group.example";
		public const string MY_SALEFORCE_HOST = "crm-my.crm-tenant.example";
		public const string ACCOUNTS_EVVANIX_COM = "accounts.utility-group.example";
		public const string UNIQUE_ID_COLL_HOST = "uniqueid-coll.utility-group.example";
		public const string UNIQUE_ID_HOST = "uniqueid.utility-group.example";
		public const string ATPOS_SSB_HOST = "atpos.ssb.it";
		public const string PAYPAL_HOST = "www.paypal.com";

        /// <summary>
        /// The four push hosts appear only in the web view list, never in the REST list.
        /// </summary>
        public const string PUSH_IMG_HOST = "image.energy-retail.example";
        public const string PUSH_IMG_COLL_HOST = "image.s50.sfmc-content.com";
        public const string PUSH_CLOUD_HOST = "cloud.energy-retail.example";
        public const string PUSH_CLOUD_COLL_HOST = "push-coll.marketing-tenant.example";

		//Load list of pin for Pinning for rest services
		public static List<Pin> GetListPublicKeysForPinningRest()
		{
			// The REST list holds exactly three pins, built fresh on each call. All three fall
			// back to the same three keys when no configuration entry exists.
			List<Pin> pinnedKeys = new List<Pin>();
			pinnedKeys.Add(GetEvvanixHostPin());
			pinnedKeys.Add(GetAccountsCollEvvanixHost());
			pinnedKeys.Add(GetAccountsEvvanixHostPin());
			return pinnedKeys;
		}

		//Load list of pin for Pinning for external webview
		public static List<Pin> GetListPublicKeysForPinningWebView()
		{

			// The web view list holds 26 pins in the order added, including the three REST hosts
			// again. Every getter uses a distinct host constant, so no hostname is added twice.
			List<Pin> pinnedKeys = new List<Pin>();
			pinnedKeys.Add(GetWWWWEvvanixHostPin());
			pinnedKeys.Add(GetEvvanixPremiaHostPin());
			pinnedKeys.Add(GetEvvanixHostPin());
			pinnedKeys.Add(GetSolrivexHostPin());
			pinnedKeys.Add(GetAtPostTestSsbHostPin());
            pinnedKeys.Add(GetLightningUATForceHostPin());
            pinnedKeys.Add(GetMySaleforceUATHostPin());
			pinnedKeys.Add(GetPaypalHostPin());
			pinnedKeys.Add(GetGoogleHostPin());
			pinnedKeys.Add(GetMFacebookHostPin());
			pinnedKeys.Add(GetAccountsCollEvvanixHost());
			pinnedKeys.Add(GetFacebookHostPin());
			pinnedKeys.Add(GetAppleIdHostPin());
			pinnedKeys.Add(GetLightningForceHostPin());
			pinnedKeys.Add(GetStsEvvanixHostPin());
			pinnedKeys.Add(GetForceHostPin());
			pinnedKeys.Add(GetMySaleforceHostPin());
			pinnedKeys.Add(GetAccountsEvvanixHostPin());
			pinnedKeys.Add(GetUniqueIDCollHostPin());
			pinnedKeys.Add(GetUniqueIDHostPin());
			pinnedKeys.Add(GetAtPossSsbHostPin());
			pinnedKeys.Add(GetSandboxPaypalHostPin());

            pinnedKeys.Add(GetPushImageHostPin());
            pinnedKeys.Add(GetCollPushImageHostPin());
            pinnedKeys.Add(GetPushCloudHostPin());
            pinnedKeys.Add(GetCollPushCloudHostPin());

			return pinnedKeys;
		}

        /// <summary>
        /// Every getter below follows this shape. A configuration entry, when found, replaces the
        /// whole key set, and the written keys are used only when no entry matches; the two sources
        /// are never merged.
        /// </summary>
        private static Pin GetPushImageHostPin()
        {
            Pin pin = GetPinIfHostContenedInAppConfig(PUSH_IMG_HOST);
            if (pin != null)
            {
                return pin;
            }

            // The fallback keys are literal strings handed to Pin as they are; nothing here checks
            // or parses them.
            return new Pin
            {
                Hostname = PUSH_IMG_HOST,
                //Add Pin Informations
                PublicKeys = new[]
                {
                    "sha256/UJdK9dGbsU7mhgIRH40Ke3vtbjU4XFlJ/KMv/ctfwqU=",
                "sha256/5kJvNEMw0KjrCAu7eXY5HZdvyCS13BbA0VJG1RSP91w=",
                "sha256/r/mIkG3eEpVdm+u/ko/cwxzOMo1bk4TyHIlByibiA5E="

               }

            };
        }

        /// <summary>
        /// This host is looked up by its own constant, so a configuration entry for PUSH_IMG_HOST
        /// does not affect it, and the reverse holds too.
        /// </summary>
        private static Pin GetCollPushImageHostPin()
        {
            Pin pin = GetPinIfHostContenedInAppConfig(PUSH_IMG_COLL_HOST);
            if (pin != null)
            {
                return pin;
            }

            return new Pin
            {
                Hostname = PUSH_IMG_COLL_HOST,
                //Add Pin Informations
                PublicKeys = new[]
                {
                    "sha256/laIPMzsqzJDmZbppRJc2n/dtaQJbvG6x+QkbLh4N1Ds=",
                "sha256/RQeZkB42znUfsDIIFWIRiYEcKl7nHwNFwWCrnMMJbVc=",
                "sha256/r/mIkG3eEpVdm+u/ko/cwxzOMo1bk4TyHIlByibiA5E="

               }

            };
        }

        /// <summary>
        /// PUSH_CLOUD_HOST's fallback differs from PUSH_IMG_HOST's only in its first key, and the
        /// last key is the same literal in many getters.
        /// </summary>
        private static Pin GetPushCloudHostPin()
        {
            Pin pin = GetPinIfHostContenedInAppConfig(PUSH_CLOUD_HOST);
            if (pin != null)
            {
                return pin;
            }

            return new Pin
            {
                Hostname = PUSH_CLOUD_HOST,
                //Add Pin Informations
                PublicKeys = new[]
                {
                    "sha256/sDLrKjM+4Ob4v0tYa9aEFaM6ZG/5zhN1ZhQx2ERPV9M=",
                "sha256/5kJvNEMw0KjrCAu7eXY5HZdvyCS13BbA0VJG1RSP91w=",
                "sha256/r/mIkG3eEpVdm+u/ko/cwxzOMo1bk4TyHIlByibiA5E="

               }

            };
        }

        private static Pin GetCollPushCloudHostPin()
        {
            Pin pin = GetPinIfHostContenedInAppConfig(PUSH_CLOUD_COLL_HOST);
            if (pin != null)
            {
                return pin;
            }

            return new Pin
            {
                Hostname = PUSH_CLOUD_COLL_HOST,
                //Add Pin Informations
                PublicKeys = new[]
                {
                    "sha256/u5pqbZC+Tiq8FMOjRbG8vSQob3GDkRBBj5LF5pozT4c=",
                "sha256/5kJvNEMw0KjrCAu7eXY5HZdvyCS13BbA0VJG1RSP91w=",
                "sha256/r/mIkG3eEpVdm+u/ko/cwxzOMo1bk4TyHIlByibiA5E="

               }

            };
        }

		/// <summary>
		/// This getter serves both lists. Its fallback keys are the same three literals as the
		/// accounts and unique ID getters, but each getter holds its own copy, so editing one
		/// leaves the others unchanged.
		/// </summary>
		private static Pin GetEvvanixHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(EVVANIX_IT_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = EVVANIX_IT_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/b/b2R40LpcLby4X2JCZ7kv0NQc833GiRiUbFwAQFz2w=",
					"sha256/xW7Bujpo5E+lsgAwIN5FP5ndgl7TMJJdKhiprnoOP6k=",
					"sha256/cGuxAXyFXFkWm61cF4HPWX8S0srS9j0aSqN0k4AP+4A=",

				}

			};

		}


		/// <summary>
		/// Used only by the web view list.
		/// </summary>
		private static Pin GetSolrivexHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(SOLRIVEX_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = SOLRIVEX_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/yl4D/BmJcBaLuXwWmXsAlSGtSaGXAqanW4hISKSUubg=",
					"sha256/48hXNwn3laJAzsrIBprOcewUb097BGNL7e+MVM7Rcis=",
					"sha256/r/mIkG3eEpVdm+u/ko/cwxzOMo1bk4TyHIlByibiA5E="

				}

			};
		}

		/// <summary>
		/// ATPOSTTEST_SSB_HOST and ATPOS_SSB_HOST are separate entries, each overridable on its
		/// own. Both are always added to the web view list, and nothing here selects one over the
		/// other.
		/// </summary>
		private static Pin GetAtPostTestSsbHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(ATPOSTTEST_SSB_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = ATPOSTTEST_SSB_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/ambO3nHJZsbnPH2VTxYhv6/ikHMlPp4VpLCPgpFelE4=",
					"sha256/980Ionqp3wkYtN9SZVgMzuWQzJta1nfxNPwTem1X0uc=",
					"sha256/du6FkDdMcVQ3u8prumAo6t3i3G27uMP2EOhR8R0at/U=",

				}

			};

		}

		/// <summary>
		/// FORCE_COM_HOST is a wildcard kept alongside the more specific crm hosts; each is a
		/// separate pin with its own keys.
		/// </summary>
		private static Pin GetForceHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(FORCE_COM_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = FORCE_COM_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/psIMFsdpIti9TIrfbYOFUFKlHNT4QeulnsZWToaeJlQ=",
					"sha256/RQeZkB42znUfsDIIFWIRiYEcKl7nHwNFwWCrnMMJbVc=",
					"sha256/r/mIkG3eEpVdm+u/ko/cwxzOMo1bk4TyHIlByibiA5E="
				}

			};
		}

        /// <summary>
        /// The two UAT getters share identical fallback arrays and are always included in the web
        /// view list next to the production crm hosts.
        /// </summary>
        private static Pin GetLightningUATForceHostPin()
        {
            Pin pin = GetPinIfHostContenedInAppConfig(LIGHTNING_UAT_FORCE_COM_HOST);
            if (pin != null)
            {
                return pin;
            }

            return new Pin
            {
                Hostname = LIGHTNING_UAT_FORCE_COM_HOST,
                //Add Pin Informations
                PublicKeys = new[]
                {
                    "sha256/ASxVqGoOQOF6ibI27HGMjhv6eMDMkMHPeoIiz6T0RBY=",
                    "sha256/RQeZkB42znUfsDIIFWIRiYEcKl7nHwNFwWCrnMMJbVc=",
                    "sha256/r/mIkG3eEpVdm+u/ko/cwxzOMo1bk4TyHIlByibiA5E="
                }

            };
        }

        private static Pin GetMySaleforceUATHostPin()
        {
            Pin pin = GetPinIfHostContenedInAppConfig(MY_SALEFORCE_UAT_HOST);
            if (pin != null)
            {
                return pin;
            }

            return new Pin
            {
                Hostname = MY_SALEFORCE_UAT_HOST,
                //Add Pin Informations
                PublicKeys = new[]
                {
                    "sha256/ASxVqGoOQOF6ibI27HGMjhv6eMDMkMHPeoIiz6T0RBY=",
                    "sha256/RQeZkB42znUfsDIIFWIRiYEcKl7nHwNFwWCrnMMJbVc=",
                    "sha256/r/mIkG3eEpVdm+u/ko/cwxzOMo1bk4TyHIlByibiA5E="
                }

            };
        }

        /// <summary>
        /// This fallback carries two keys rather than three. The code puts no fixed count on
        /// PublicKeys, and a configuration entry's publicKeys is passed on as it is.
        /// </summary>
        private static Pin GetSandboxPaypalHostPin()
        {
            Pin pin = GetPinIfHostContenedInAppConfig(SANDBOX_PAYPAL_HOST);
            if (pin != null)
            {
                return pin;
            }

            return new Pin
            {
                Hostname = SANDBOX_PAYPAL_HOST,
                //Add Pin Informations
                PublicKeys = new[]
                {
                    "sha256/ViWFPEsjND1lgAr8hihGWcjfTQPzQa+WW3pBh2iWzYw=",
                    "sha256/RRM1dGqnDFsCJXBTHky16vi1obOlCgFFn/yOhI/y+ho="
                }

            };
        }






		private static Pin GetGoogleHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(GOOGLE_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = GOOGLE_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/yhLf6dqztdcRkY2i9LqUVLFCl6+B2jMaGKjLrNNQk/Q=",
					"sha256/YZPgTZ+woNCCCIW3LH2CxQeLzB/1m42QcCTBSdgayjs=",
					"sha256/iie1VXtL7HzAMF+/PVPR9xzT80kQxdZeJ+zduCB3uj0="

				}

			};
		}

		/// <summary>
		/// M_FACEBOOK_HOST, FACEBOOK_HOST and APPLE_ID_HOST fall back to the same three key
		/// literals, each held separately.
		/// </summary>
		private static Pin GetMFacebookHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(M_FACEBOOK_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = M_FACEBOOK_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/bi7NLGpN1BQFlWDFBkeOTXyM9BvElTf63ML7I40Lbn8=",
					"sha256/k2v657xBsOVe1PQRwOsHsw3bsGT2VzIqz5K+59sNQws=",
					"sha256/WoiWRyIOVNa9ihaBciRSC7XHjliYS9VwUGOIud4PB18=",

				}

			};
		}

		/// <summary>
		/// This accounts host is the second entry of the REST list and is also added to the web
		/// view list.
		/// </summary>
		private static Pin GetAccountsCollEvvanixHost()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(ACCOUNTS_COLL_EVVANIX_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = ACCOUNTS_COLL_EVVANIX_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/b/b2R40LpcLby4X2JCZ7kv0NQc833GiRiUbFwAQFz2w=",
					"sha256/xW7Bujpo5E+lsgAwIN5FP5ndgl7TMJJdKhiprnoOP6k=",
					"sha256/cGuxAXyFXFkWm61cF4HPWX8S0srS9j0aSqN0k4AP+4A=",

				}

			};
		}
		private static Pin GetFacebookHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(FACEBOOK_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = FACEBOOK_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					 "sha256/bi7NLGpN1BQFlWDFBkeOTXyM9BvElTf63ML7I40Lbn8=",
                    	"sha256/k2v657xBsOVe1PQRwOsHsw3bsGT2VzIqz5K+59sNQws=",
                    "sha256/WoiWRyIOVNa9ihaBciRSC7XHjliYS9VwUGOIud4PB18=",

				}

			};
		}

		private static Pin GetAppleIdHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(APPLE_ID_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = APPLE_ID_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/bi7NLGpN1BQFlWDFBkeOTXyM9BvElTf63ML7I40Lbn8=",
                    "sha256/k2v657xBsOVe1PQRwOsHsw3bsGT2VzIqz5K+59sNQws=",
                    "sha256/WoiWRyIOVNa9ihaBciRSC7XHjliYS9VwUGOIud4PB18=",
				}

			};
		}



		/// <summary>
		/// EVVANIX_PREMIA_HOST shares its last two fallback keys with ATPOS_SSB_HOST and
		/// ATPOSTTEST_SSB_HOST; only the first key differs.
		/// </summary>
		private static Pin GetEvvanixPremiaHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(EVVANIX_PREMIA_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = EVVANIX_PREMIA_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/Wdn/2+u4rysY+IYmV5y81Qsgont9uBt6PcwSQa9SkLs=",
					"sha256/980Ionqp3wkYtN9SZVgMzuWQzJta1nfxNPwTem1X0uc=",
					"sha256/du6FkDdMcVQ3u8prumAo6t3i3G27uMP2EOhR8R0at/U=",
				}

			};
		}

		private static Pin GetWWWWEvvanixHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(WWW_EVVANIX_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = WWW_EVVANIX_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/bsjl8seOrY3C7236xDx+/0HfvNUiL1WUfk5OCn+bbDo=",
					"sha256/+VZJxHgrOOiVyUxgMRbfoo+GIWrMKd4aellBBHtBcKg=",
					"sha256/K87oWBWM9UZfyddvDfoxL+8lpNyoUB2ptGtn0fv6G2Q=",
				}

			};
		}

		/// <summary>
		/// LIGHTNING_FORCE_HOST and MY_SALEFORCE_HOST have identical fallback arrays.
		/// </summary>
		private static Pin GetLightningForceHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(LIGHTNING_FORCE_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = LIGHTNING_FORCE_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/MWYxHjE+A30yZlC2FZlfRo4/d5StpmGVXI0TufB+dUI=",
					"sha256/5kJvNEMw0KjrCAu7eXY5HZdvyCS13BbA0VJG1RSP91w=",
					"sha256/r/mIkG3eEpVdm+u/ko/cwxzOMo1bk4TyHIlByibiA5E="

				}

			};
		}

		/// <summary>
		/// The first fallback key here has a slash right after the sha256/ prefix. That slash
		/// belongs to the base64 value, not to the prefix.
		/// </summary>
		private static Pin GetStsEvvanixHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(STS_EVVANIX_COM_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = STS_EVVANIX_COM_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256//kQh6rgpFAe5JKjUetNiV2UzQTZj+kY8joA+c3/uKDg=",
					"sha256/980Ionqp3wkYtN9SZVgMzuWQzJta1nfxNPwTem1X0uc=",
					"sha256/HqPF5D7WbC2imDpCpKebHpBnhs6fG1hiFBmgBGOofTg="

				}

			};
		}

		private static Pin GetMySaleforceHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(MY_SALEFORCE_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = MY_SALEFORCE_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/MWYxHjE+A30yZlC2FZlfRo4/d5StpmGVXI0TufB+dUI=",
					"sha256/5kJvNEMw0KjrCAu7eXY5HZdvyCS13BbA0VJG1RSP91w=",
					"sha256/r/mIkG3eEpVdm+u/ko/cwxzOMo1bk4TyHIlByibiA5E="

				}

			};
		}

		/// <summary>
		/// Third entry of the REST list, and also in the web view list.
		/// </summary>
		private static Pin GetAccountsEvvanixHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(ACCOUNTS_EVVANIX_COM);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = ACCOUNTS_EVVANIX_COM,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/b/b2R40LpcLby4X2JCZ7kv0NQc833GiRiUbFwAQFz2w=",
					"sha256/xW7Bujpo5E+lsgAwIN5FP5ndgl7TMJJdKhiprnoOP6k=",
					"sha256/cGuxAXyFXFkWm61cF4HPWX8S0srS9j0aSqN0k4AP+4A=",

				}

			};
		}

		private static Pin GetUniqueIDCollHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(UNIQUE_ID_COLL_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = UNIQUE_ID_COLL_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/b/b2R40LpcLby4X2JCZ7kv0NQc833GiRiUbFwAQFz2w=",
					"sha256/xW7Bujpo5E+lsgAwIN5FP5ndgl7TMJJdKhiprnoOP6k=",
					"sha256/cGuxAXyFXFkWm61cF4HPWX8S0srS9j0aSqN0k4AP+4A=",

				}

			};
		}


		private static Pin GetAtPossSsbHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(ATPOS_SSB_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = ATPOS_SSB_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/TpK2zmiiGA6tjdRjROVCzCBjWsM4DChFem97G97JUHE=",
					"sha256/980Ionqp3wkYtN9SZVgMzuWQzJta1nfxNPwTem1X0uc=",
					"sha256/du6FkDdMcVQ3u8prumAo6t3i3G27uMP2EOhR8R0at/U=",

				}

			};

		}

		/// <summary>
		/// UNIQUE_ID_HOST and UNIQUE_ID_COLL_HOST are looked up separately, so configuration can
		/// override one while the other keeps its fallback.
		/// </summary>
		private static Pin GetUniqueIDHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(UNIQUE_ID_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = UNIQUE_ID_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/b/b2R40LpcLby4X2JCZ7kv0NQc833GiRiUbFwAQFz2w=",
					"sha256/xW7Bujpo5E+lsgAwIN5FP5ndgl7TMJJdKhiprnoOP6k=",
					"sha256/cGuxAXyFXFkWm61cF4HPWX8S0srS9j0aSqN0k4AP+4A=",

				}

			};
		}

		/// <summary>
		/// PAYPAL_HOST and SANDBOX_PAYPAL_HOST share the second fallback key. PAYPAL_HOST's third
		/// key also appears in the M_FACEBOOK_HOST, FACEBOOK_HOST and APPLE_ID_HOST fallbacks.
		/// </summary>
		private static Pin GetPaypalHostPin()
		{
			Pin pin = GetPinIfHostContenedInAppConfig(PAYPAL_HOST);
			if (pin != null)
			{
				return pin;
			}

			return new Pin
			{
				Hostname = PAYPAL_HOST,
				//Add Pin Informations
				PublicKeys = new[]
				{
					"sha256/a5Htcbzfr4j+uyKAy1/bmmTWgyjg7cj4DDiuewHi+5U=",
					"sha256/RRM1dGqnDFsCJXBTHky16vi1obOlCgFFn/yOhI/y+ho=",
					"sha256/WoiWRyIOVNa9ihaBciRSC7XHjliYS9VwUGOIud4PB18=",
                   

				}

			};
		}

		/// <summary>
		/// True only when the configuration, its app section and pinningData all exist and
		/// pinningData has at least one entry. An empty list therefore behaves exactly like a
		/// missing one, and every host falls back.
		/// </summary>
		private static bool IsNotEmptyPinningDataInAppConfig()
		{
			return SessionManager.Instance.AppConfig != null &&
				SessionManager.Instance.AppConfig.app != null &&
				SessionManager.Instance.AppConfig.app.pinningData != null &&
				SessionManager.Instance.AppConfig.app.pinningData.Count > 0;
		}
		/// <summary>
		/// Returns a pin built from the first configuration entry whose hostname equals the
		/// argument under ordinary case-sensitive string equality, or null when there is none. For
		/// example, an entry named *.utility-provider.example overrides the EVVANIX_IT_HOST getter.
		/// An entry named utility-provider.example matches no getter and is never used.
		/// </summary>
		private static Pin GetPinIfHostContenedInAppConfig(string hostname)
		{
			// If pinningData holds two entries with the same hostname, FirstOrDefault takes the
			// earlier one and the later one is ignored.
			InfoHost infoHostFound = IsNotEmptyPinningDataInAppConfig() ? SessionManager.Instance.AppConfig.app.pinningData.Where(infoHost => infoHost.hostname == hostname).FirstOrDefault() : null;

			if (infoHostFound != null)
			{
				// The entry's publicKeys become the whole key set, with no fallback keys added, so
				// an entry with an empty key list still wins over the fallback.
				return new Pin
				{
					Hostname = infoHostFound.hostname,
					PublicKeys = infoHostFound.publicKeys
				};
			}
			else
			{
				// Null tells each getter to build its own fallback pin instead.
				return null;
			}
		}

	}
}
