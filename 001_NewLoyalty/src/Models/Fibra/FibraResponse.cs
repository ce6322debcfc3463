/*
 * Wraps a fibre web-view message, keeping both the raw text and its parsed form and deriving the
 * action enum from the parsed REQUEST_ACTION.
 */
using System;
using NewLoyalty.Helper.IntegrazioneFE;
using NewLoyalty.Utils;

namespace NewLoyalty.Models.Fibra
{
	public class FibraResponse
	{
		public FibraActionsEnumeration action { get; set; }

		public FibraJson parametri { get; set; }

		public string rawParametri { get; set; }

		public FibraResponse()
		{

		}

		public FibraResponse(string param)
		{

			rawParametri = param;
			if (param != null)
			{
				this.parametri = WebviewFEHelper.FibraJsonToModel(param);
			}
			try
			{
				FibraActionsEnumeration helperAction;
				// A null param leaves parametri null, so this throws and the catch sets
				// notApplicable. An unmatched name makes TryParse yield the enum's zero value,
				// which is kept.
				Enum.TryParse(parametri.action, out helperAction);
				action = helperAction;
			}
			catch (Exception e)
			{
				Logger.Log(e);
				action = FibraActionsEnumeration.notApplicable;
			}
		}



		public override string ToString()
		{
			return string.Format("[MergeRequestFE: action={0}, parametri={1}]", action, parametri);
		}
	}
}
