/*
 * Key/value/category configuration entry loaded from the back end and cached in the session.
 * Equality and hashing use only the key. BoolValue reads the value as a case-insensitive "true"
 * flag.
 */
using System;
namespace NewLoyalty.Models.Dispositive
{
    public class EnProperty
    {

        public string chiave { get; set; }
        public string valore { get; set; }
		public string categoria {get; set; }
		/// <summary>
		/// Two properties are equal when their chiave values match, regardless of valore and
		/// categoria. An instance whose chiave is null equals nothing.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is EnProperty))
			{
				return false;
			}

			EnProperty property = obj as EnProperty;
			if (property == null)
			{
				return false;
			}

			return this.chiave != null && this.chiave.Equals(property.chiave);
		}
        /// <summary>
        /// "True" or "TRUE" give true; null, empty, "1" or "yes" give false.
        /// </summary>
        public bool BoolValue() {
            return !string.IsNullOrEmpty(this.valore) && this.valore.ToLower().Equals("true");
        }
		public override int GetHashCode()
		{
			return this.chiave.GetHashCode();
		}

	}
}
