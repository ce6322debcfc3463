/*
 * One step of the activation timeline, with its texts, its colours and its state.
 */
using NewLoyalty.Helper;

namespace NewLoyalty.FornitureDetail
{
	public class SectionStatoDiAttivazione : SezioneDettaglioFornitura
	{
		public string categoria { get; set; }
		public string chiave { get; set; }
		public string valore { get; set; }
		public string titoloLogistico { get; set; }
		public string titoloTecnico { get; set; }
		public string descr { get; set; }
		public string descrFibra { get; set; }
		public string colorActive { get; set; }
		public string colorNotActive { get; set; }
		public string colorRectNotActive { get; set; }
		public string colorTitoloAttivazioneInCorso { get; set; }
		public string colorTitoloLogistico { get; set; }
		public string colorTitoloTecnico { get; set; }
		public bool isFooter { get; set; }
		public string descrizioneFooter { get; set; }
		public StateItemTimeLine stateItemTimeLine { get; set; }

		/// <summary>
		/// A new step starts disabled, with dark orange as the active colour, grays for inactive
		/// parts, empty descriptions and logistic/technical title colours, and no footer.
		/// categoria, chiave, valore, the titles, colorTitoloAttivazioneInCorso and
		/// descrizioneFooter stay null until the caller sets them.
		/// </summary>
		public SectionStatoDiAttivazione()
		{
			stateItemTimeLine = StateItemTimeLine.DISABILITATO;
			colorActive = ColorApp.ORANGE_DARK;
			colorNotActive = ColorApp.GRAY_DARK;
			colorRectNotActive = ColorApp.GRAY_LIGHT;
			descr = string.Empty;
			descrFibra = string.Empty;
			colorTitoloLogistico = string.Empty;
			colorTitoloTecnico = string.Empty;
			isFooter = false;
		}

	}

}
