/*
 * One row of the OreFree management section, in one of two forms: a value row with four corner
 * labels and a load flag, or a description row that has only a title and a colour.
 */
namespace NewLoyalty.FornitureDetail
{
	public class SectionGestioneOreFree : SezioneDettaglioFornitura
	{
		public string title { get; set; }
		public string LabelUpLeft { get; set; }
		public string LabelUpRight { get; set; }
		public string LabelDownLeft { get; set; }
		public string LabelDownRight { get; set; }
		public bool isLoadMode { get; set; }
		public bool isTypeDesc { get; set; }
		public string color { get; set; }

		/// <summary>
		/// Value row: isTypeDesc is false and color is left null.
		/// </summary>
		public SectionGestioneOreFree(string title, string LabelUpLeft, string LabelUpRight, string LabelDownLeft, string LabelDownRight, bool isLoadMode)
		{
			this.title = title;
			this.LabelUpLeft = LabelUpLeft;
			this.LabelUpRight = LabelUpRight;
			this.LabelDownLeft = LabelDownLeft;
			this.LabelDownRight = LabelDownRight;
			this.isLoadMode = isLoadMode;
			isTypeDesc = false;
		}

		/// <summary>
		/// Description row: the four labels stay null and isLoadMode stays false.
		/// </summary>
		public SectionGestioneOreFree(bool isTypeDesc, string title, string color)
		{
			this.title = title;
			this.isTypeDesc = isTypeDesc;
			this.color = color;
		}
	}
}
