/*
 * Represents a call from the front-end web view: success and failure callback names, the target
 * service, the action, and the parameters kept both raw and parsed.
 */
using NewLoyalty.Helper.IntegrazioneFE;

namespace NewLoyalty.Models.IntegrazioneFE
{
	public class RequestFE
	{
		public string funcOK
		{
			get;
			set;
		}

		public string funcKO
		{
			get;
			set;
		}

		public string service
		{
			get;
			set;
		}

		public string action
		{
			get;
			set;
		}

		public ParametersFE parametri
		{
			get;
			set;
		}

		public string rawParametri
		{
			get;
			set;
		}

		public RequestFE()
		{

		}

		public RequestFE(string ok, string ko, string serv, string act, string param)
		{
			this.funcOK = ok;
			this.funcKO = ko;
			this.service = serv;
			this.action = act;
			// Parsing is skipped for null input, which leaves parametri null while rawParametri
			// still records the null.
			if (param != null)
			{
				this.parametri = WebviewFEHelper.JsonToModel(param);
			}
			this.rawParametri = param;
		}

		public override string ToString()
		{
			return string.Format("[RequestFE: funcOK={0}, funcKO={1}, service={2}, action={3}, parametri={4}]", funcOK, funcKO, service, action, parametri);
		}

	}
}
