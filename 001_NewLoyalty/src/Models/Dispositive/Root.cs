/*
 * JSON envelope shaped {"content":{"0":{"MESSAGE":…}}}; the numeric key "0" maps onto messageJson.
 */
using Newtonsoft.Json;
namespace NewLoyalty.Models.Dispositive
{
    public class Root
    {
        [JsonProperty("content")]
        public Content content { get; set; }
    }
    public class Content
    {
        [JsonProperty("0")]
        public MessageJson messageJson { get; set; }
    }
}
