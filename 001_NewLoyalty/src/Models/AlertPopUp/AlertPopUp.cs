namespace NewLoyalty.Models.AlertPopUp
{
	/// <summary>
	/// Text for a pop-up: a header above the logo, a description below it and two button labels.
	/// </summary>
	public class AlertPopUp
	{
		//Parameter of AlertPopUp
		public string titleHeader { get; set; }//Title above the Logo
		public string descrCenter { get; set; }//Description under the Logo
		public string buttonName { get; set; }//button's first Name
		public string buttonFooter { get; set; }//Button's second Name
	}
}
