/*
 * Holds one certificate's name and public key, read from JSON keys n and k, and gives nodes value
 * equality over both fields.
 */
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
        /// Both operators compare through Object.Equals, so null nodes on either side are handled.
        /// </summary>
        public static bool operator ==(SSLNode node1, SSLNode node2)
        {
            return Object.Equals(node1, node2);
        }
        public static bool operator !=(SSLNode node1, SSLNode node2)
        {
            return !Object.Equals(node1, node2);
        }
        public override bool Equals(Object obj)
        {
            SSLNode node2 = (SSLNode)obj;
            if (ReferenceEquals(node2, null)) return false;
            return Name == node2.Name && PubKey == node2.PubKey;
        }
        public override int GetHashCode()
        {
            // Equal nodes yield the same string and so the same hash. Unequal nodes can also
            // collide, as Name a with PubKey bc and Name ab with PubKey c do.
            return $"{Name}{PubKey}".GetHashCode();
        }
    }
}
