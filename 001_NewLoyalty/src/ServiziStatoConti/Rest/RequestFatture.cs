/*
 * Invoice request: BaseRequestWebPag plus a list of DataCoppia inputs.
 */
using NewLoyalty.Utils;
using System.Collections.Generic;

namespace NewLoyalty.ServiziStatoConti.Rest
{
	public class RequestFatture:BaseRequestWebPag
	{
		public List<DataCoppia> inputList { get; set; }
	}
}
