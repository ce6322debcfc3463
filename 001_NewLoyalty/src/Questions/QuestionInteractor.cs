/*
 * Sends one survey answer as an event. The answer, question id, question text, channel "APP" and a
 * UTC timestamp are serialized to a JSON string. That string goes into a single INSERT event for
 * the "digital_survey" table, which is posted to "v1/send" on the EVENT microservice. The method
 * returns the typed response data, or null when the call throws, returns no data or returns data
 * of another type.
 */
using System.Threading.Tasks;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.Enumerators;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using NewLoyalty.Utils;

namespace NewLoyalty.Questions
{
    public class QuestionInteractor
    {      
        public async Task<QuestionResponse> SendVote(Question question, string voto)
        {
            try
            {
                // UTC time is written with a literal trailing Z.
                string date = DateTime.UtcNow.ToString("yyyy-MM-ddTHH\\:mm\\:ss.ffffffZ");

                var request = new QuestionRequest();

                // The inner record travels as a JSON string nested inside the outer request; null
                // fields such as USERUPN, which is never set here, are left out of it.
                string eventsParser = JsonConvert.SerializeObject(
                                          new QuestionRequest.EventsParser()
                                          {
                                              DIGITAL_CHANNEL = "APP",
                                              ID_SURVEY = question.id_question,
                                              QUESTION = question.question, 
                                              ANSWER = voto,
                                              SUBMISSION_DATE = date
                                          }, Newtonsoft.Json.Formatting.None,
                                          new JsonSerializerSettings
                                          {
                                              NullValueHandling = NullValueHandling.Ignore
                                          });
                
                request.Content = new QuestionRequest.DataContent()
                {
                    
                    events = new List<QuestionRequest.Events>()
                                                {
                                                    new QuestionRequest.Events()
                                                    {
                                                        // insertDate reuses the same timestamp as
                                                        // SUBMISSION_DATE, so both records carry one time.
                                                        tableName = "digital_survey",
                                                        operation = "INSERT",
                                                        insertDate = date,
                                                        json = eventsParser
                                                    }
                                                }
                };

                // Any exception here or while building the request is logged and turns into a null
                // result.
                var response = await Connector.Instance.PostRequestAsync<QuestionResponse>("v1/send", request, MicroservicesNames.EVENT, TypeRequest.ManualShowAlert, 1000, null, null);

                // The type test also rejects null, so a payload of any other type falls through to
                // null.
                if (response != null && response.Data != null && response.Data is QuestionResponse){
                    return response.Data as QuestionResponse;
                }

            }catch(Exception e){
                Logger.Log(e);
            }

            return null;
        }
    }
}
