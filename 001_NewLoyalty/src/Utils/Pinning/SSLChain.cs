using System;
using Newtonsoft.Json;

namespace NewLoyalty.Utils.Pinning
{
    public class SSLChain
    {
        [JsonProperty("r")]
        public SSLNode Root { get; set; }

        [JsonProperty("i")]
        public SSLNode Intermediate { get; set; }

        /// <summary>
        /// Both operators treat a null chain on the left as equal only to null, and otherwise
        /// call Equals on the left operand.
        /// </summary>
        public static bool operator ==(SSLChain chain1, SSLChain chain2)
        {
            return ReferenceEquals(chain1, null) ? ReferenceEquals(chain2, null) : chain1.Equals(chain2);
        }
        public static bool operator !=(SSLChain chain1, SSLChain chain2)
        {
            return !(chain1 == chain2);
        }
        public override bool Equals(Object obj)
        {
            SSLChain chain2 = obj as SSLChain;
            if (ReferenceEquals(chain2, null))
            {
                return false;
            }

            //Support for self-signed certificates
            if (chain2.Root.PubKey == "00")
            {
                return Intermediate.Equals(chain2.Intermediate);
            }
            return Root.Equals(chain2.Root) && Intermediate.Equals(chain2.Intermediate);

        }
        /// <summary>
        /// The hash covers all four fields even in the self-signed case, so two chains that compare
        /// equal can hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            return $"{Root.Name}{Root.PubKey}{Intermediate.Name}{Intermediate.PubKey}".GetHashCode();
        }
    }
}
