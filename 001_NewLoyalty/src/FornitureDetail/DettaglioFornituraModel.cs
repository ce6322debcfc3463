/*
 * Holds one section of a supply detail page: its title, its type and the rows shown in it.
 */
using System.Collections.Generic;

namespace NewLoyalty.FornitureDetail
{
	public class DettaglioFornituraModel
	{
		public string title { get; set; }
		public string placeholder { get; set; }
		public TipoSezioneFornitura tipoSezione { get; set; }
		public List<SezioneDettaglioFornitura> list { get; set; }
		public bool isFibra { get; set; }
		public bool isVisibleInfo { get; set; }
		public bool isLoader { get; set; }

		/// <summary>
		/// The list always starts empty and isLoader false; placeholder and isFibra keep their
		/// defaults.
		/// </summary>
		public DettaglioFornituraModel(string title, TipoSezioneFornitura tipoSezione, bool isVisibleInfo = false)
		{
			this.title = title;
			this.list = new List<SezioneDettaglioFornitura>();
			this.tipoSezione = tipoSezione;
			this.isVisibleInfo = isVisibleInfo;
			this.isLoader = false;
		}
	}
}
