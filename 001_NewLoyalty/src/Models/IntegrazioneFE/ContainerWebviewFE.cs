/*
 * Carries a user and an operation type, plus a process id that each new instance sets to a fresh
 * GUID.
 */
using System;

namespace NewLoyalty.Models.IntegrazioneFE
{
	public class ContainerWebviewFE
	{

		public string idProcesso { get; set; }
		public string idUtente { get; set; }
		public string tipoOp { get; set; }

		public ContainerWebviewFE()
		{
			this.idProcesso = System.Guid.NewGuid().ToString();
		}
	}
}
