/*
 * A DelegatingHandler that times each request passing through it. When LogEnable is set, it writes
 * request and response headers and bodies to the local log. It then sends a timing line with URL,
 * status code and milliseconds to the server log. URLs ending in v1/log are left out of both the
 * body logging and the server timing line. Exceptions are logged and rethrown.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Logging.Piattaforma;
using NewLoyalty.Utils;

namespace NewLoyalty.Proxy
{
    /// <summary>
    /// Logging handler usato per intercettare le request e le response in pancia alla request.
    /// </summary>
    public class HttpLoggingHandler : DelegatingHandler
    {
        /// <summary>
        /// Null when the inner handler is not an HttpClientHandler.
        /// </summary>
        private readonly HttpClientHandler _innerHandler;

        public HttpLoggingHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
            _innerHandler = innerHandler as HttpClientHandler;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            try
            {
                string log = "";
                string body;
                if (Constants.LogEnable)
                {
                    if (request?.Content != null)
                    {
                        if (!IsLogService(request?.RequestUri.ToString()))
                        {
                            Logger.Log("####### Start Request " + request?.RequestUri.LocalPath + " #######");
                            Logger.Log("Header: \n" + request?.ToString());
                            // The body is read before base.SendAsync, so request logging adds to
                            // the call but not to the measured time.
                            body = await request?.Content.ReadAsStringAsync();
                            Logger.Log("Body: \n" + body);
                            Logger.Log("####### Fine Request " + request?.RequestUri.LocalPath + " #######");
                        }
                    }
                    
                }
                
                var watch = System.Diagnostics.Stopwatch.StartNew();
                var response = await base.SendAsync(request, cancellationToken);
                watch.Stop();
                log = string.Format("requestUrl[{0}] statusCode[{1}] millis[{2}]",request?.RequestUri, (int)response?.StatusCode, watch.ElapsedMilliseconds);
                
                
                if (Constants.LogEnable)
                {
                    if (response?.Content !=null)
                    {
                        if (!IsLogService(request?.RequestUri.ToString()))
                        {
                            Logger.Log("####### Start Response " + request?.RequestUri.LocalPath + " #######");
                            Logger.Log("Header: \n" + response?.ToString());
                            body = await response?.Content.ReadAsStringAsync();
                            Logger.Log("Body: \n" + body);
                            Logger.Log("####### Fine Response " + request?.RequestUri.LocalPath + " #######");
                        }
                    }                    
                }


                // Unlike the body logging above, the timing line is sent whether or not LogEnable
                // is set.
                if (!IsLogService(request?.RequestUri.ToString()))
                {
                    GWLogInteractor.LogToServer(log, GWLogTypes.TIMETRACK);
                }
                
                return response;
            }
            catch(Exception e)
            {
                // Only the message is logged; the bare throw rethrows the original exception with
                // its stack trace.
                Logger.Log(e.Message);
                throw;
            }
        }

        private bool IsLogService(string url)
        {
            // Case-insensitive suffix match; a URL with a query after v1/log does not match.
            return url.EndsWith("v1/log",StringComparison.CurrentCultureIgnoreCase);
            
        }

    }
}
