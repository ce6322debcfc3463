/*
 * Event-endpoint reply: the base response plus one string member.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Questions
{
    public class QuestionResponse : BaseResponse
    {
        public string member { get; set; }
    }
}
