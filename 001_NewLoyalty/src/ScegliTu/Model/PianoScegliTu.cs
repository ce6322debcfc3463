/*
 * Models for the plan-change flow. CambioPianoScegliTuResponse lists supplies, and each supply
 * lists PianoScegliTu plans with their time bands. CambioPianoScegliTuRequest sends the user
 * number, process step, tax code, channel and plan id. ScegliTuResult holds the title and
 * description that ScegliTuPresenter shows in its alert when plans cannot be chosen.
 */
using System.Collections.Generic;

namespace NewLoyalty.ScegliTu.Model
{
    public class ScegliTuResult
    {
        public string title { get; set; }
        public string description { get; set; }
    }


    public class CambioPianoScegliTuResponse : Models.REST.Responses.BaseResponse
    {
        public List<FornitureScegliTu> forniture { get; set; }
    }

    public class FornitureScegliTu
    {
        public string indirizzoFornitura { get; set; }
        public string numeroCliente { get; set; }
        public string tipoCommodity { get; set; }
        public string esitoFornitura { get; set; }
        public string esitoFornituraCodice { get; set; }
        public string esitoFornituraDescrizione { get; set; }
        public List<PianoScegliTu> piani { get; set; }
    }

    
	public class PianoScegliTu
    {
        /// <summary>
        /// The presenters wrap this in &lt;b&gt; tags in place, so its value changes after the
        /// response is received.
        /// </summary>
        public string nomePiano { get; set; } 
        public string idListino { get; set; }
        public string descrizionePiano { get; set; } 
        /// <summary>
        /// ScegliTuPresenter compares this case-insensitively with "attivo" and "non attivo" to
        /// split the active plan from the selectable ones.
        /// </summary>
        public string stato { get; set; } 
        public string idProcollo { get; set; } 
        public string idPiano { get; set; } 
        public string esito { get; set; } 
        public string codiceEsito { get; set; } 
        public string descrizioneEsito { get; set; } 
        public string mail { get; set; } 
        public List<FasciaOraria> fasceOrarie { get; set; } 

        /// <summary>
        /// ScegliTuPresenter overwrites this for selectable plans, depending on whether a KO result
        /// was given.
        /// </summary>
        public Status status { get; set; } 
    }

    public class FasciaOraria
    {
        public string nome_fascia { get; set; }
        public string descrizione_fascia { get; set; } 
        public string prezzo { get; set; } 
    }

    public class CambioPianoScegliTuRequest : Models.REST.Commons.HerokuBaseRequest
    {
        [Newtonsoft.Json.JsonProperty("data")]
        public DataContent content { get; set; }

		public class DataContent
		{
			public string numeroUtente { get; set; }
			public string stepProcesso { get; set; }
			public string cf { get; set; }
			public string canale { get; set; }
			public string idPiano { get; set; }
		}
	}
}
