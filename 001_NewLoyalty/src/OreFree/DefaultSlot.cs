/*
 * Response holding one default slot value as a string, beside BaseResponse.
 */
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Utils;
using Newtonsoft.Json;

namespace NewLoyalty.OreFree
{
	public class DefaultSlot : BaseResponse
	{
		public string defaultSlot { get; set; }
	}
}
