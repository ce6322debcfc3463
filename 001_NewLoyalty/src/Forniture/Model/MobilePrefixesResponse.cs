/*
 * Response whose data.prefix holds a list of prefix strings; its DataContent is a top-level class
 * in the namespace, not nested in the response.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Forniture.Model
{
	public class MobilePrefixesResponse : BaseResponse
	{
		public DataContent data { get; set; }

		public MobilePrefixesResponse ()
		{
		}			
	}

	public class DataContent 
	{
		public List<string> prefix { get; set; }

		public DataContent ()
		{
		}
	}
}
