/*
 * Turns a raw parameter string from the page into parsed parameters and a dispatchable action,
 * keeping the raw text alongside both.
 */
using System;
using NewLoyalty.Helper.IntegrazioneFE;
using NewLoyalty.Utils;

namespace NewLoyalty.Models.Merge
{
    public class MergeResponse
    {

        public MergeActionsEnumeration action { get; set; }
        public MergeJson parametri { get; set; }
        public String rawParametri { get; set; }
        public MergeResponse()
        {
        }
        /// <summary>
        /// When param is null, parametri stays null and reading its action throws, which the catch
        /// maps to notApplicable. An action string that does not parse leaves temp at the enum's
        /// default value, as TryParse does on failure.
        /// </summary>
        public MergeResponse(String param)
        {
            this.rawParametri = param;

            if (param != null)
            {
                parametri = WebviewFEHelper.MergeJsonToModel(param);
            }
            try
            {
                MergeActionsEnumeration temp;
                Enum.TryParse<MergeActionsEnumeration>(parametri.action, out temp);
                this.action = temp;

               
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                this.action = MergeActionsEnumeration.notApplicable;
            }

        }

        public override string ToString()
        {
            return string.Format("[MergeRequestFE: action={0}, parametri={1}]", action, parametri);
        }

    }
}
