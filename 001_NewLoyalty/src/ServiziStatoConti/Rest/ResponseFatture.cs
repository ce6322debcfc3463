/*
 * Invoice response grouped by contract account, where each StatoContiSap carries separate lists of
 * paid and payable Fattura records.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.ServiziStatoConti.Rest
{
	public class ResponseFatture : BaseResponse
	{
        
		public List<StatoContiSap> statoContiSap {get;set;}
	}

	public class StatoContiSap
	{
		public string contoContrattuale { get; set; }
		public List<Fattura> fatturePagate { get; set; }
		public List<Fattura> fatturePagabili { get; set; }
	}
}
