/*
 * Empty base type that lets the section rows here share DettaglioFornituraModel.list.
 */
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;

namespace NewLoyalty.FornitureDetail
{
	public class SezioneDettaglioFornitura
	{
		public SezioneDettaglioFornitura()
		{
		}
	}
}
