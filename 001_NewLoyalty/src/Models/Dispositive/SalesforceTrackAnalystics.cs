
/*
 * Builds an analytics record from a message's tracking block and an app section. The section
 * becomes the channel, blank action and name fields become empty strings, and a colon-joined page
 * name is derived from the section and the tracking levels.
 */
namespace NewLoyalty.Models.Dispositive
{
	public class SalesforceTrackAnalystics
	{
		public SalesforceTrackAnalystics()
		{
		}

		public string channel { get; set; }// == sezioneApp
		public string azioneTrack { get; set; }
		public string nomeDispositiva { get; set; }
		public string pageName { get; set; }

		public string tipoOperazione {get; set;}
	
		public SalesforceTrackAnalystics(MessageJson model, string sezioneApp)
		{
			channel = sezioneApp;
			this.nomeDispositiva = string.IsNullOrWhiteSpace(model.message.TrackingAnalytics.NOME_DISPOSITIVA) ? string.Empty : model.message.TrackingAnalytics.NOME_DISPOSITIVA;
			this.azioneTrack = string.IsNullOrWhiteSpace(model.message.TrackingAnalytics.AZIONE_TRACK) ? string.Empty : model.message.TrackingAnalytics.AZIONE_TRACK;
			// Must run after channel is assigned, because the page name starts with it.
			this.generatePageName(model);
		}

		void generatePageName(MessageJson model)
		{
			if (string.IsNullOrWhiteSpace(model.message.TrackingAnalytics.FORNITURA))
			{
				pageName = string.Format("{0}:{1}:{2}", this.channel, model.message.TrackingAnalytics.LIVELLO2, model.message.TrackingAnalytics.LIVELLO3);
			}
			else 
			{
				pageName = string.Format("{0}:{1}:{2}:{3}", this.channel, model.message.TrackingAnalytics.FORNITURA, model.message.TrackingAnalytics.LIVELLO2, model.message.TrackingAnalytics.LIVELLO3);
			}

			// Only one trailing colon is dropped. With LIVELLO3 empty, "app:x:" becomes "app:x",
			// but with both levels empty, "app::" becomes "app:".
			if (pageName.EndsWith(":", System.StringComparison.OrdinalIgnoreCase)) 
			{
				pageName = pageName.Substring(0, pageName.Length - 1); 
			}
		}
	}
}
