/*
 * Holds a title together with a TipoRiga value, both set in the constructor.
 */
namespace NewLoyalty.Account
{
	public class ItemAccount
	{
		public string title { get; set; }
		public TipoRiga tipo { get; set; }
		public ItemAccount(string title, TipoRiga tipoRiga)
		{
			tipo = tipoRiga;
			this.title = title;
		}
	}

}
