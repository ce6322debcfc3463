/*
 * Request and response shapes for the bill archive. The request adds a type, a count and
 * DataCoppia input pairs to BaseRequestWebPag. The response returns Fattura lists grouped by
 * contract account, alongside external-system entries and a status.
 */
using NewLoyalty.Managers;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Utils;
using System.Collections.Generic;

namespace NewLoyalty.ServiziStatoConti.Rest
{
	public class ArchivioBolletta
	{
		public ArchivioBolletta ()
		{
		}
	}

	public class RequestArchivioBolletta:BaseRequestWebPag
    {
		public int numeroMassimoX2 { get; set; }
		public string tipologia { get; set; }
		public List<DataCoppia> inputList { get; set; }
    }

    public class ResponseArchivioBolletta : BaseResponse
    {
        public List<Result> results { get; set; }
		public List<ExternalSystem> externalSystem { get; set; }
		public NewLoyalty.Models.Rest.Responses.Status Status { get; set; }
    }

    public class Result
    {
        public string contoContrattuale { get; set; }
        public List<Fattura> fatture { get; set; }
    }
}
