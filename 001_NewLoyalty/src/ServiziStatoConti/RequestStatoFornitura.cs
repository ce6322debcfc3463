/*
 * Request and response shapes for the PAG statoFornitura call, which
 * InteractorServiziStatoConti.InternalStatoForniture posts and stores in the session.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.ServiziStatoConti
{
    public class StatoFornitura
    {
        public StatoFornitura()
        {
        }

        public String statoPagamentoFornitura { get; set; }
        public String contoContrattuale { get; set; }
        public int numeroFatture { get; set; }
        public int numeroRate { get; set; }
    }

    public class RequestStatoFornitura: BaseRequestWebPag
    {
        public int numeroMassimo { get; set; }
        public String tipologia { get; set; }
        public List<DataCoppia> inputList { get; set; }
    }

    /// <summary>
    /// One business partner with its contract accounts, built from
    /// SessionManager.listaContiPerBusinessPartner by GetDataCoppiaFromDictionary and sent as
    /// inputList by several requests.
    /// </summary>
    public class DataCoppia
    {
        public string businessPartner { get; set; }
        public List<String> contoContrattuale { get; set; }
    }

    public class ResponseStatoFornitura:  BaseResponse
    {
        public List<StatoFornitura> statoFornitura { get; set; }
    }
}
