using System;
using Newtonsoft.Json;

namespace NewLoyalty.Utils.Pinning
{
    public class SSLNode
    {
        [JsonProperty("n")]
        public string Name { get; set; }

        [JsonProperty("k")]
        public string PubKey { get; set; }

        /// <summary>
        /// Both operators call Equals on the left node, so a null node on the left throws.
        /// </summary>
        public static bool operator ==(SSLNode node1, SSLNode node2)
        {
            return node1.Equals(node2);
        }
        public static bool operator !=(SSLNode node1, SSLNode node2)
        {
            return !node1.Equals(node2);
        }
        public override bool Equals(Object obj)
        {
            // The direct cast throws if obj is of another type.
            SSLNode node2 = (SSLNode)obj;
            // Two nodes are equal only when both name and key match exactly.
            return Name == node2.Name && PubKey == node2.PubKey;
        }
        public override int GetHashCode()
        {
            return $"{Name}{PubKey}".GetHashCode();
        }
    }
}
