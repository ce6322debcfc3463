/*
 * Sends the app's HTTP calls to its back-end services and turns each reply into a BaseResponse
 * envelope, a WebResponse or raw bytes. A lazily created singleton owns one shared HttpClient. The
 * JSON request methods follow one path: pick mock mode or check the network, put auth and user
 * headers on the shared client, send, parse the envelope, then either return it or report through
 * ManagementError. SetHttpClient builds that client with fixed default headers, which
 * SecureHttpHeader, AddUsernameHttpHeader and SetDefaultRequestHeader later change, so a header
 * set for one call stays for later calls until it is removed or the client is rebuilt. Dropping
 * the singleton, which InvalidateConnector does and ManagementError does on an expired session,
 * makes the next Instance access build a new client, while the PDF downloads each create their own
 * HttpClient.
 */
using System;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using System.Net.Http.Headers;
using NewLoyalty.ServiceError.Model;
using System.Collections.Generic;
using NewLoyalty.Models;
using System.Collections;
using System.Net;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Helper;
using System.Linq;
using System.Diagnostics;
using NewLoyalty.Logging.Piattaforma;
using ModernHttpClient;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Pinning;
using NewLoyalty.Rest;
using WebResponse = NewLoyalty.Rest.WebResponse;
using NewLoyalty.Enumerators;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Managers;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Models.Rest.Responses;

namespace NewLoyalty.Proxy
{
    /// <summary>
    /// Holds the shared HttpClient and the per-call CancellationTokenSource as instance fields.
    /// Calls made through the singleton therefore read and overwrite the same client headers and
    /// the same cts.
    /// </summary>
    public class Connector
    {
        /// <summary>
        /// True once SecureHttpHeader has put a Bearer Authorization header on the current client.
        /// It stops the header being added a second time, and it is set back to false wherever that
        /// header is removed or the client's headers are rebuilt.
        /// </summary>
        private bool _httpClientSecureHeader;
        /// <summary>
        /// Replaced at the start of PostRequestAsync, GetRequestAsync and WebRequestAsync. The
        /// delete and download methods read whatever instance the most recent of those calls left
        /// here, mainly for the isTimeout flag they pass to ManagementError.
        /// </summary>
        private CancellationTokenSource cts;
        /// <summary>
        /// Assigned only by InizializeStandardHttClient on iOS, where it is wrapped in
        /// HttpLoggingHandler before it becomes the client's handler.
        /// </summary>
        private NativeMessageHandler _handler;

        /// <summary>
        /// AsyncLocal flows down the awaited call chain, so the nested PostRequestAsync started by
        /// the DNS retry reads true and cannot start another retry, while unrelated calls running
        /// at the same time keep their own false value.
        /// </summary>
        private static readonly AsyncLocal<bool> dnsRetryActive = new AsyncLocal<bool>();

        /// <summary>
        /// Serialises first access to Instance so that two threads racing on a null instance end up
        /// with the same Connector.
        /// </summary>
        private static object lockerSFInterface = new object();

        /// <summary>
        /// Set back to null by InvalidateConnector, ResetTokenForSuperUser and, on an expired
        /// session, by ManagementError, so the next Instance access constructs a new Connector and
        /// with it a new HttpClient.
        /// </summary>
        private static Connector instance;

        /// <summary>
        /// Shared by every call except the PDF downloads. Its DefaultRequestHeaders are changed per
        /// call, so they act as state shared across requests.
        /// </summary>
        private HttpClient _httpClient;

        /// <summary>
        /// Holds the url of the last request, or a fixed label for downloads. The GET and DELETE
        /// error paths prepend "GetRequest" or "DeleteRequest" to it to name the failing service.
        /// </summary>
        public string InfoServizio { get; set; }

        /// <summary>
        /// SetHttpClient assigns it from timeoutAPI or from SOCKET_TIMEOUT/1000 and then uses it as
        /// a number of seconds. The initial value applies only until that assignment, which the
        /// constructor triggers.
        /// </summary>
        private long TIMEOUT = 40000;

        /// <summary>
        /// Creates the connector on first use inside the lock. After instance has been reset to
        /// null, the next read builds a new Connector, whose constructor runs SetHttpClient again.
        /// </summary>
        public static Connector Instance
        {
            get
            {
                lock (lockerSFInterface)
                {
                    if (instance == null)
                    {
                        instance = new Connector();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Disposes the shared client and drops the singleton. This object's _httpClient stays null
        /// afterwards, so follow-up calls must go through Instance, as the DNS retry does, to get a
        /// working client.
        /// </summary>
        public void InvalidateConnector()
        {
            _httpClient?.Dispose();
            _httpClient = null;
            instance = null;
        }

        /// <summary>
        /// Builds the HttpClient straight away, so each new Connector, whether created through
        /// Instance or directly, starts with the default headers from SetHttpClient.
        /// </summary>
        public Connector()
        {
            SetHttpClient();
        }

        /// <summary>
        /// Posts form-encoded pairs and deserialises the whole body as T into Data, with no
        /// BaseResponse envelope. It returns null when offline and on any non-2xx status, and shows
        /// an alert only for the offline case.
        /// </summary>
        public async Task<BaseResponse> PostApplicationEncodeSocial<T>(string url, List<KeyValuePair<string, string>> nvc, string token)
        {
            bool isNetworkOffline;
            // Checks the network before any header work, so an offline call leaves the shared
            // client untouched.
            isNetworkOffline = !HelperConnector.CheckNetwork();
            BaseResponse genericResponse = new BaseResponse();
            if (isNetworkOffline)
            {
                // Skips the alert when one is already on screen, so repeated offline calls do not
                // stack alerts.
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorNetwork());
                }
                return null;
            }
            // FormUrlEncodedContent joins the pairs and escapes them: [("a","1"),("b","x y")]
            // becomes the body a=1&b=x+y.
            var request = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new FormUrlEncodedContent(nvc)
            };

            // Clearing removes every default header set by SetHttpClient, such as Transaction-Id,
            // SOURCECHANNEL and CHANNELKEY, so this request carries only the headers added on the
            // next lines.
            _httpClient.DefaultRequestHeaders.Clear();
            _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            // The token is sent exactly as given. Unlike SecureHttpHeader, no "Bearer " prefix is
            // added here.
            _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", token);
            _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // The Authorization header now on the client is the caller's raw token, not one set by
            // SecureHttpHeader, so the flag is cleared.
            _httpClientSecureHeader = false;
            HttpResponseMessage response;
            try
            {
                // Awaited inside try so that the finally block rebuilds the client whether the
                // send succeeds or throws. An exception still propagates to the caller, because
                // this method has no catch.
                response = await _httpClient.SendAsync(request);
            }
            finally
            {
                // SetHttpClient replaces the client whose headers were cleared above, which
                // restores the standard default headers for the next call on this connector.
                _httpClient = null;
                this.SetHttpClient();
            }
            // Any non-2xx status returns null without an alert and without calling
            // ManagementError.
            if (response.IsSuccessStatusCode)
            {
                var responseAsString = await response.Content.ReadAsStringAsync();
                // Data holds the deserialised T directly, while the rest of the BaseResponse keeps
                // its default values.
                genericResponse.Data = JsonConvert.DeserializeObject<T>(responseAsString);
                return genericResponse;
            }
            return null;
        }

        /// <summary>
        /// Ignores url and returns Mock for every call. Each "Constants.TYPE_SERVICE_POINTER ==
        /// IsMock(url)" check in this class therefore only tests whether the configured pointer is
        /// Mock.
        /// </summary>
        public BasePointerService IsMock(string url)
        {
            return BasePointerService.Mock;
        }


        /// <summary>
        /// Posts payload as JSON and parses the reply into a BaseResponse whose Data is converted
        /// to T. It returns the envelope on success, on a special case or for a manual-status
        /// request, and returns the default response when offline. Every other outcome calls
        /// ManagementError and returns null, except a DNS failure, which is retried once on a fresh
        /// connector.
        /// </summary>
        public async Task<BaseResponse> PostRequestAsync<T>(string url, object payload, MicroservicesNames microServiceName, TypeRequest typeRequest = TypeRequest.AutomaticShowAlert, Int32 timeMock = 1000, Action<CancellationTokenSource> CancellRequest = null, string token = null)
        {
            // The tid header value. It stays empty unless payload is a HerokuBaseRequest.
            var requestAPI = "";
            try
            {
                // Wrapped in try because reading Gen.tid throws when Gen is null. The exception is
                // only logged, and tid stays empty.
                if (payload is HerokuBaseRequest)
                {
                    requestAPI = (payload as HerokuBaseRequest).Gen.tid;
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }

            // Logs the full target URI before anything else, including before the mock and offline
            // checks.
            Logger.Log(HelperConnector.ConfigureUri(microServiceName, url).ToString());

            // Started here but restarted just before the real POST, so the logged elapsed time
            // covers only the send and the body read.
            Stopwatch swhc = Stopwatch.StartNew();


            // A new source for each call. It is handed to CancellRequest before sending, so the
            // caller can cancel this request from outside.
            this.cts = new CancellationTokenSource();
            if (CancellRequest != null)
                CancellRequest(this.cts);

            try
            {

                InfoServizio = url;
                string json = string.Empty;

                BaseResponse genericResponse = BaseResponse.DefaultResponse();

                // The timer cancels the token passed to PostAsync after SOCKET_TIMEOUT
                // milliseconds. The client's own Timeout still applies, and whichever limit is
                // reached first ends the call.
                this.cts.CancelAfter(TimeSpan.FromMilliseconds(ConstantConnector.SOCKET_TIMEOUT));

                // Mock mode replaces timeMock with a random delay: Random.Next(500, 2500) yields
                // 500 to 2499 ms, so the timeMock argument is never used here.
                if (Constants.TYPE_SERVICE_POINTER == IsMock(url))
                {
                    Random rnd = new Random();
                    timeMock = rnd.Next(500, 2500);
                    await Task.Delay(timeMock);

                    // An empty mock file ends the call as an error. A non-empty one skips the POST
                    // below, because json is then not empty.
                    json = HelperConnector.GetMock(url, ".json");
                    if (json == string.Empty)
                    {
                        // genericResponse here is still the default response, so its Status is
                        // passed to ManagementError as the reported status.
                        ManagementError(url, genericResponse?.Status, cts.IsCancellationRequested, typeRequest);
                        return null;
                    }
                }
                else if (!HelperConnector.CheckNetwork())
                {
                    if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                    {
                        ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorNetwork());
                    }
                    // Offline returns the default response, not null, so callers see a distinct
                    // result from the null that error paths return.
                    return genericResponse;
                }

                // Both helpers change the shared client's default headers: Authorization is added
                // once per client, and Username is replaced on every call.
                SecureHttpHeader(url);
                AddUsernameHttpHeader();
                string generatedUUID = string.Empty;

                // StringContent serialises the payload and outputs a UUID, which is later passed
                // to LoggerHttp.SendAync together with the response.
                HttpContent bodyContent = HelperConnector.StringContent(payload, out generatedUUID);

                Uri newUriAddress = HelperConnector.ConfigureUri(microServiceName, url);


                var sid = SessionManager.Instance.SID;


                // The session id is sent in the sid header as the text form of whatever value SID
                // holds.
                var strsid = sid.ToString();

                // X-EH-TOKEN is added only when a non-empty token was passed in.
                if (!String.IsNullOrEmpty(token))
                {
                    bodyContent.Headers.TryAddWithoutValidation("X-EH-TOKEN", token);
                }

                // These go on the body's headers, not the client defaults, so tid, sid and PAGE
                // belong to this request only and do not carry over to later calls.
                bodyContent.Headers.TryAddWithoutValidation("tid", requestAPI);
                bodyContent.Headers.TryAddWithoutValidation("sid", strsid);
                // PAGE is always sent with the fixed value 1.
                bodyContent.Headers.TryAddWithoutValidation("PAGE", "1");

                var success = true;
                HttpResponseMessage response = null;

                // json is still empty only when mock mode is off, because the mock branch either
                // filled it or already returned.
                if (json == string.Empty)
                {
                    swhc.Restart();

                    response = await this._httpClient.PostAsync(newUriAddress, bodyContent, this.cts.Token);

                    // Reads the body before the watch stops, so elapsed time includes downloading
                    // the content.
                    json = response.Content.ReadAsStringAsync().Result;

                    swhc.Stop();

                    // Logs the response, the body, the UUID from StringContent and the elapsed
                    // milliseconds as text.
                    LoggerHttp.Instance.SendAync(response, json, generatedUUID, swhc?.ElapsedMilliseconds.ToString());

                    // success means an HTTP 2xx status. Mock json always counts as success,
                    // because success starts as true.
                    success = response.IsSuccessStatusCode;
                }
                else
                {
                    // In mock mode nothing was sent, so the mock body is logged here instead of
                    // through LoggerHttp.
                    Logger.Log("\nBODY RESPONSE:\n" + json?.ToString() + "\n");
                }


                if (success)
                {
                    // Data comes back from the first pass as an untyped JSON value. Its ToString()
                    // gives JSON text, which is parsed again as T. A null Data becomes a new T
                    // through Activator, so T needs a public parameterless constructor.
                    genericResponse = JsonConvert.DeserializeObject<BaseResponse>(json);
                    if (genericResponse != null)
                    {
                        genericResponse.Data = genericResponse.Data != null ? JsonConvert.DeserializeObject<T>(genericResponse.Data.ToString()) : (T)Activator.CreateInstance(typeof(T));
                        bool returnToCaller = false;

                        // Any one of three conditions returns the envelope: manual-status mode
                        // with Status or Meta present, IsResponseSuccess, or IsSpecialCase.
                        if (CheckManualShowAlertWithStatus(typeRequest, genericResponse))
                            returnToCaller = true;

                        if (genericResponse.IsResponseSuccess())
                            returnToCaller = true;
                        else if (genericResponse.IsSpecialCase())
                            returnToCaller = true;

                        if (returnToCaller)
                        {
                            return genericResponse;
                        }
                    }
                }

                // Reached on a non-2xx status, a null envelope, or an envelope that meets none of
                // the three conditions. The response is passed so ManagementError can log its
                // status code and reason.
                ManagementError(url, genericResponse?.Status, cts.IsCancellationRequested, typeRequest, response);
                return null;
            }
            catch (Exception ex)
            {
                // Any exception from header setup, the send, the CancelAfter cancellation or
                // deserialisation ends up here.
                swhc.Stop();

                // Logging, the DNS retry and the error report all require both url and payload.
                // Without them the method returns null silently.
                if (url != null && payload != null)
                {
                    Logger.Log("Errore connnector : " + ex.Message);
                    Logger.Log("Servizio in errore : " + url);
                    Logger.Log("Payload in errore : " + payload?.ToString());
                    // A DNS failure drops the singleton and repeats the call once on a fresh connector.
                    // The retry does not pass CancellRequest or token, so those are not used on
                    // the second attempt.
                    if ((ex.Message.Contains(Constants.DNS_EXCEPTION) || ex.Message.Contains(Constants.DNS_UNEXPECTED)) && !dnsRetryActive.Value)
                    {
                        Logger.Log("## FIXTURE Reset HTTPCLIENT");
                        this.InvalidateConnector();
                        Logger.Log("## FIXTURE Retry della chiamata");
                        dnsRetryActive.Value = true;
                        try
                        {
                            // The retry goes through Instance because InvalidateConnector has just
                            // dropped this object's client and the singleton. Awaiting inside try
                            // keeps the flag set until the nested call finishes, so a failure
                            // there is reported by that call and not retried again.
                            return await Instance.PostRequestAsync<T>(url, payload, microServiceName, typeRequest, timeMock);
                        }
                        finally
                        {
                            dnsRetryActive.Value = false;
                        }
                    }

                    // Non-DNS failures, and a DNS failure during the retry, are reported with no
                    // status. isTimeout is true when the CancelAfter timer fired.
                    if (this.cts != null)
                        ManagementError(url, null, this.cts.IsCancellationRequested, typeRequest);
                }
                // Every exception path returns null, including after a retry whose nested call
                // itself returned null.
                return null;
            }
        }

        /// <summary>
        /// Returns true only for ManualShowAlertWithStatus when the envelope has a Status or a
        /// Meta, so the caller gets the envelope and shows its own alert. For any other TypeRequest
        /// it returns false.
        /// </summary>
        private bool CheckManualShowAlertWithStatus(TypeRequest typeRequest, BaseResponse genericResponse)
        {
            bool hasStatusOrMeta = false;
            if (typeRequest == TypeRequest.ManualShowAlertWithStatus)
            {
                if (genericResponse.Status != null)
                {
                    genericResponse.Status = genericResponse.Status;
                }
                if (genericResponse.Meta != null)
                {
                    genericResponse.Meta = genericResponse.Meta;
                }
                // Either field is enough: an envelope with Meta but no Status still counts.
                hasStatusOrMeta = genericResponse.Status != null || genericResponse.Meta != null;
            }

            return hasStatusOrMeta;
        }


        /// <summary>
        /// Sends a GET built from dict and parses the reply like PostRequestAsync. It also accepts
        /// a text/plain body of OK, and on a failed first check it parses the body a second time
        /// for a narrower success test. It returns the default response when offline and null on
        /// every error path.
        /// </summary>
        public async Task<BaseResponse> GetRequestAsync<T>(Dictionary<string, string> dict, string url, MicroservicesNames microServiceName, TypeRequest typeRequest = TypeRequest.AutomaticShowAlert, int delayService = 1000)
        {


            try
            {

                InfoServizio = url;
                // A fresh BaseResponse is returned when offline, and is also the base for the
                // text/plain OK result.
                BaseResponse genericResponse = new BaseResponse();

                string json = string.Empty;
                bool isSuccessResponse = true;
                // cts is replaced but no CancelAfter is set here, and the send below uses a
                // default token, so only the client's Timeout limits this GET.
                this.cts = new CancellationTokenSource();

                if (Constants.TYPE_SERVICE_POINTER == IsMock(url))
                {
                    // Mock calls wait the fixed delayService milliseconds, 1000 by default, with
                    // no randomisation.
                    await Task.Delay(delayService);
                    json = HelperConnector.GetMock(url, ".json");

                    if (json == string.Empty)
                    {
                        ManagementError(url, genericResponse?.Status, cts.IsCancellationRequested, typeRequest);
                        return null;
                    }
                }
                else if (!HelperConnector.CheckNetwork())
                {
                    if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                    {
                        ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorNetwork());
                    }
                    return genericResponse;
                }

                HttpResponseMessage response = null;

                if (string.IsNullOrEmpty(json))
                {
                    // Runs before the request is built, so on v3/loginstrong the stored token is
                    // cleared before this call's headers are chosen.
                    SecureHttpHeader(url);

                    var request = HelperConnector.PrepareRequestInGet(url, microServiceName, dict);

                    // A default CancellationToken can never be cancelled.
                    var cancellationToken = new CancellationToken();

                    Logger.Log("************ START GET ***************");
                    // request.Headers holds only what PrepareRequestInGet set. The client's
                    // defaults, such as Authorization and Username, are merged in during SendAsync
                    // and so do not appear in this log.
                    Logger.Log("Header = \n" + request?.Headers.ToString());
                    Logger.Log("Request = \n" + request?.RequestUri?.ToString());
                    Logger.Log("************ FINE GET ***************");

                    AddUsernameHttpHeader();

                    response = await this._httpClient.SendAsync(request, cancellationToken);


                    // A non-2xx status or null response marks the call failed and reports at once,
                    // passing the response for status logging. The parsing below is then skipped
                    // and the method returns null.
                    if (response != null && response.IsSuccessStatusCode)
                    {
                        json = await response.Content.ReadAsStringAsync();
                    }
                    else
                    {
                        isSuccessResponse = false;
                        ManagementError(url, genericResponse?.Status, cts.IsCancellationRequested, typeRequest, response);
                    }

                    // Logs the request, the response, the request headers and the body. The body
                    // is still empty when the status was not 2xx.
                    LoggerHttp.Instance.ToLog(request?.ToString(), response?.ToString(), request?.Headers.ToString(), json?.ToString());
                }

                if (isSuccessResponse)
                {
                    IEnumerable<string> values;
                    bool isTextContentType = false;

                    // Scans every Content-Type value in lower case. For example "text/plain;
                    // charset=utf-8" contains "text/plain" and switches to the plain-text branch.
                    if (response != null && response.Content != null && response.Content.Headers.TryGetValues("Content-Type", out values))
                    {
                        foreach (var value in values)
                        {
                            if (value.ToLower().Contains("text/plain"))
                            {
                                isTextContentType = true;
                                break;
                            }
                        }
                    }

                    if (isTextContentType)
                    {
                        // A plain-text body is accepted only when, upper-cased, it equals OK, so
                        // "ok" and "Ok" also pass. The result is an envelope whose Status code is
                        // "OK", with no Data set.
                        if (json != null && json.ToUpper().Equals("OK"))
                        {
                            Models.Rest.Responses.Status statusProva = new Models.Rest.Responses.Status();
                            statusProva.code = "OK";
                            genericResponse.Status = statusProva;

                            return genericResponse;
                        }
                        else
                        {
                            // Any other plain-text body is reported as an error, and the method
                            // falls through to return null.
                            ManagementError("GetRequest" + InfoServizio, null, cts.IsCancellationRequested, typeRequest);
                        }
                    }
                    else
                    {
                        // A JSON body goes through the same envelope parsing and three-way return
                        // check as in PostRequestAsync.
                        genericResponse = JsonConvert.DeserializeObject<BaseResponse>(json);
                        if (genericResponse != null)
                        {
                            genericResponse.Data = genericResponse.Data != null ? JsonConvert.DeserializeObject<T>(genericResponse.Data.ToString()) : (T)Activator.CreateInstance(typeof(T));
                            bool returnToCaller = false;

                            if (CheckManualShowAlertWithStatus(typeRequest, genericResponse))
                                returnToCaller = true;

                            if (genericResponse.IsResponseSuccess())
                                returnToCaller = true;
                            else if (genericResponse.IsSpecialCase())
                                returnToCaller = true;

                            if (returnToCaller)
                            {
                                return genericResponse;
                            }

                            // Recupero risposta senza meta
                            genericResponse = JsonConvert.DeserializeObject<BaseResponse>(json);
                            genericResponse.Data = genericResponse.Data != null ? JsonConvert.DeserializeObject<T>(genericResponse.Data.ToString()) : (T)Activator.CreateInstance(typeof(T));

                            // For v1/bandyer/user the re-parsed envelope only needs
                            // IsSuccessStatusCode. Every other url also needs IsResponseSuccess.
                            if (url == "v1/bandyer/user")
                            {
                                if (genericResponse != null && genericResponse.IsSuccessStatusCode)
                                {
                                    return genericResponse;
                                }
                            }
                            else
                            if (genericResponse != null && genericResponse.IsSuccessStatusCode && genericResponse.IsResponseSuccess())
                            {
                                return genericResponse;
                            }
                            // Reached when the second check also fails. The error names the
                            // service as "GetRequest" followed by InfoServizio.
                            ManagementError("GetRequest" + InfoServizio, null, cts.IsCancellationRequested, typeRequest);
                        }
                    }



                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported with no status. Because no CancelAfter was
                // set, the isTimeout flag can be true only if something else cancelled cts.
                Logger.Log(ex);
                ManagementError("GetRequest" + InfoServizio, null, cts.IsCancellationRequested, typeRequest);
            }

            // Every path that did not return earlier ends here with null.
            return null;


        }

        /// <summary>
        /// Sends a DELETE through the same request builder and reply parsing as GetRequestAsync,
        /// but without the text/plain branch and without the bandyer special case. addHttpContent
        /// attaches a JSON body of an empty HerokuBaseRequest.
        /// </summary>
        public async Task<BaseResponse> DeleteRequestAsync<T>(Dictionary<string, string> dict, string url, MicroservicesNames microServiceName, TypeRequest typeRequest = TypeRequest.AutomaticShowAlert, int delayService = 1000, bool addHttpContent = false)
        {
            try
            {
                InfoServizio = url;
                BaseResponse genericResponse = new BaseResponse();

                string json = string.Empty;
                bool isSuccessResponse = true;
                // This method does not replace cts, so the cts.IsCancellationRequested values
                // passed to ManagementError come from whichever call last created it.
                if (Constants.TYPE_SERVICE_POINTER == IsMock(url))
                {
                    await Task.Delay(delayService);
                    json = HelperConnector.GetMock(url, ".json");

                    if (json == string.Empty)
                    {
                        // genericResponse is a fresh BaseResponse here, so its Status is passed to
                        // ManagementError as the reported status.
                        ManagementError(url, genericResponse?.Status, cts.IsCancellationRequested, typeRequest);
                        return null;
                    }
                }
                else if (!HelperConnector.CheckNetwork())
                {
                    if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                    {
                        ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorNetwork());
                    }
                    // Offline returns the empty BaseResponse, not null, as in the GET and POST
                    // methods.
                    return genericResponse;
                }

                HttpResponseMessage response = null;
                HttpRequestMessage request = null;

                if (string.IsNullOrEmpty(json))
                {
                    SecureHttpHeader(url);

                    // Built by the GET helper, so it carries that helper's URI and headers. Its
                    // method is switched to DELETE further down.
                    request = HelperConnector.PrepareRequestInGet(url, microServiceName, dict);

                    // Intentionally passing empty object to body, that is to stay compatible with
                    // iOS no check on HTTP 411 ("length required") triggered otherwise
                    if (addHttpContent)
                    {
                        // NullValueHandling.Ignore leaves out null properties, so a new
                        // HerokuBaseRequest serialises with only the members that have a non-null
                        // default.
                        HttpContent bodyContent = new StringContent(
                                                                    JsonConvert.SerializeObject(
                                                                        new HerokuBaseRequest(),
                                                                        Formatting.None,
                                                                    new JsonSerializerSettings
                                                                    {
                                                                        NullValueHandling = NullValueHandling.Ignore,
                                                                    }),
                                                                    Encoding.UTF8,
                                                                    "application/json");
                        // StringContent with UTF8 sets "application/json; charset=utf-8".
                        // Assigning a new MediaTypeHeaderValue replaces it with plain
                        // "application/json", without the charset parameter.
                        bodyContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                        request.Content = bodyContent;
                    }

                    // The default token cannot be cancelled, so only the client Timeout bounds the
                    // DELETE.
                    var cancellationToken = new CancellationToken();

                    // Switching the method after building lets PrepareRequestInGet serve both GET
                    // and DELETE.
                    request.Method = HttpMethod.Delete;
                    Logger.Log("**** Request DELETE = " + request?.RequestUri?.ToString());

                    AddUsernameHttpHeader();

                    response = await this._httpClient.SendAsync(request, cancellationToken);

                    if (response != null && response.IsSuccessStatusCode)
                    {
                        json = await response.Content.ReadAsStringAsync();
                    }
                    else
                    {
                        isSuccessResponse = false;
                        // Unlike the GET path, the response is not passed, so ManagementError does
                        // not log this call's HTTP status code.
                        ManagementError(url, genericResponse?.Status, cts.IsCancellationRequested, typeRequest);
                    }

                    // request cannot be null here because the helper's result was already used
                    // above, so no null-conditional is needed.
                    LoggerHttp.Instance.ToLog(request.ToString(), response?.ToString(), request.Headers.ToString(), json?.ToString());
                }

                if (isSuccessResponse)
                {
                    // JSON parsing and the three-way return check match GetRequestAsync.
                    genericResponse = JsonConvert.DeserializeObject<BaseResponse>(json);
                    if (genericResponse != null)
                    {
                        genericResponse.Data = genericResponse.Data != null ? JsonConvert.DeserializeObject<T>(genericResponse.Data.ToString()) : (T)Activator.CreateInstance(typeof(T));
                        bool returnToCaller = false;

                        if (CheckManualShowAlertWithStatus(typeRequest, genericResponse))
                            returnToCaller = true;

                        if (genericResponse.IsResponseSuccess())
                            returnToCaller = true;
                        else if (genericResponse.IsSpecialCase())
                            returnToCaller = true;

                        if (returnToCaller)
                        {
                            return genericResponse;
                        }
                        // Recupero risposta senza meta
                        genericResponse = JsonConvert.DeserializeObject<BaseResponse>(json);
                        genericResponse.Data = genericResponse.Data != null ? JsonConvert.DeserializeObject<T>(genericResponse.Data.ToString()) : (T)Activator.CreateInstance(typeof(T));


                        // The second check needs both IsSuccessStatusCode and IsResponseSuccess on
                        // the re-parsed envelope, for every url.
                        if (genericResponse != null && genericResponse.IsSuccessStatusCode && genericResponse.IsResponseSuccess())
                        {
                            return genericResponse;
                        }
                        // The error names the service as "DeleteRequest" followed by InfoServizio.
                        ManagementError("DeleteRequest" + InfoServizio, null, cts.IsCancellationRequested, typeRequest);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                // Exceptions are logged and reported with no status, and the method returns null
                // below.
                ManagementError("DeleteRequest" + InfoServizio, null, cts.IsCancellationRequested, typeRequest);
            }



            return null;
        }

        /// <summary>
        /// Downloads a file as bytes into Data using its own HttpClient. Only HTTP 200 fills Data,
        /// other statuses set a GENPDF status and report it, and exceptions return null. Mock mode
        /// returns MockPdf bytes after delayReponse milliseconds.
        /// </summary>
        public async Task<BaseResponse> DownloadRequestAsync(Dictionary<string, string> dict, string url, MicroservicesNames microServiceName, TypeRequest typeRequest = TypeRequest.AutomaticShowAlert, int delayReponse = 2000)
        {
            try
            {
                var cancellationToken = new CancellationToken();

                // A local variable with the same name shadows the property, and the next line
                // copies it into the property so error text and logs see the label.
                var InfoServizio = "gestione webv2/downloadFARO";
                this.InfoServizio = InfoServizio;
                BaseResponse genericResponse = new BaseResponse();

                byte[] json = null;



                if (Constants.TYPE_SERVICE_POINTER == IsMock(url))
                {
                    await Task.Delay(delayReponse);
                    json = NewLoyalty.Rest.MockPdf.GetPdfMock();
                    // The mock result carries only Data, with no Status set.
                    genericResponse.Data = json;
                    return genericResponse;
                }

                // A new client per call, so none of the shared defaults such as SOURCECHANNEL,
                // CHANNELKEY or Username are sent. Only Authorization and Transaction-Id are
                // added.
                HttpClient _httpClient = new HttpClient();
                _httpClient.DefaultRequestHeaders.Clear();
                // TimeSpan(0, 0, 40000) is 40000 seconds, which is 11 hours, 6 minutes and 40
                // seconds.
                _httpClient.Timeout = new TimeSpan(0, 0, 40000);
                // MaxPDFBufferSize is int.MaxValue, so the buffer limit is effectively removed for large
                // PDFs.
                _httpClient.MaxResponseContentBufferSize = ConstantConnector.MaxPDFBufferSize;

                // Add validates the header value and throws on a malformed one. That exception
                // goes to the catch below, which reports it and returns null.
                _httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + SessionManager.Instance.Token);
                // Each download gets its own Transaction-Id value, because the helper is called
                // per request.
                _httpClient.DefaultRequestHeaders.Add("Transaction-Id", HelperConnector.GetStringForAuthorizationHeader());

                Uri baseUrl = HelperConnector.ConfigureUri(microServiceName, url);
                // InseririsciParametriNellaUrl combines dict with the base URI text before it is
                // parsed into a Uri.
                var uri = new Uri(HelperConnector.InseririsciParametriNellaUrl(dict, baseUrl.ToString()));
                var request = new HttpRequestMessage(HttpMethod.Get, uri);

                HttpResponseMessage response = await _httpClient.SendAsync(request, cancellationToken);
                if (response != null)
                {
                    // The body is read as text for logging setup, then read again as bytes on the
                    // success path. The second read returns the same buffered content.
                    string json2 = await response.Content.ReadAsStringAsync();

                    LoggerHttp.Instance.ToLog(request?.ToString(), response.ToString(), request?.Headers.ToString(), null);

                    // Only 200 fills Data. Any other code, including other 2xx codes such as 204
                    // or 206, is treated as a failed download.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        json = await response.Content.ReadAsByteArrayAsync();
                        genericResponse.Data = json;
                    }
                    else
                    {


                        // A failure returns the envelope with Status result GENPDF and code -1,
                        // not null, so callers must check Status to spot a failed download.
                        genericResponse.Status = new Models.Rest.Responses.Status();
                        genericResponse.Status.result = "GENPDF";
                        genericResponse.Status.code = "-1";

                        ManagementError("Download", genericResponse?.Status, cts.IsCancellationRequested, typeRequest);

                    }
                }
                // A null response also returns the empty envelope, with no Data and no Status.
                return genericResponse;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                ManagementError("Download", null, cts.IsCancellationRequested, typeRequest);

                return null;
            }
        }

        /// <summary>
        /// Downloads from a fixed service label plus servicePath, adding listParams as a query
        /// string, using a fresh HttpClient. A 200 body that parses as JSON is treated as an error
        /// payload, and any other 200 body becomes Data as bytes. Other statuses set a GENPDF
        /// status and report it, and exceptions return null.
        /// </summary>
        public async Task<BaseResponse> DownloadPdfAsync(Dictionary<string, string> listParams, string servicePath = "", TypeRequest typeRequest = TypeRequest.AutomaticShowAlert)
        {
            try
            {
                var cancellationToken = new CancellationToken();

                var InfoServizio = "gestione webv2/downloadFARO";
                this.InfoServizio = InfoServizio;
                BaseResponse genericResponse = new BaseResponse();
                Object pdfResult = null;

                // The label is passed instead of a url, but IsMock ignores its argument, so only
                // the configured pointer decides mock mode.
                if (Constants.TYPE_SERVICE_POINTER == IsMock(InfoServizio))
                {
                    // Mock downloads wait a fixed 5000 ms.
                    await Task.Delay(5000);
                    // The literal is first checked with ValidateJSON. Only when it is not JSON are
                    // the returned bytes taken from MockPdf.GetPdfMock instead.
                    string pdf = @"JVBERi0xLjMKJcTl8uXrp/Og0MTGCjQgMCBvYmoKPDwgL0xlbmd0aCA1IDAgUiAvRmlsdGVyIC9G
 bGF0ZURlY29kZSA+PgpzdHJlYW0KeAF9jTELwjAUhHd/xWd1aIamyaOt6aq4uBXeJk4BB6FDyf+H
 xmZwKMgb7t3BfbcwsdDekicm3HYp5shZ6Yr/Pl4Y5GJHIc5clcZZ5wIa6Usniw8DfTcedKZVFTz6
 5kl9rAyNZD0ZXuiDu26j/xd+XAlhz63PBv0U1LQCAT4pAQplbmRzdHJlYW0KZW5kb2JqCjUgMCBv
 YmoKMTI3CmVuZG9iagoyIDAgb2JqCjw8IC9UeXBlIC9QYWdlIC9QYXJlbnQgMyAwIFIgL1Jlc291
 cmNlcyA2IDAgUiAvQ29udGVudHMgNCAwIFIgL01lZGlhQm94IFswIDAgNTk1IDg0Ml0KPj4KZW5k
 b2JqCjYgMCBvYmoKPDwgL1Byb2NTZXQgWyAvUERGIC9UZXh0IF0gL0NvbG9yU3BhY2UgPDwgL0Nz
 MSA3IDAgUiA+PiAvRm9udCA8PCAvVFQyIDkgMCBSCj4+ID4+CmVuZG9iagoxMCAwIG9iago8PCAv
 TGVuZ3RoIDExIDAgUiAvTiAzIC9BbHRlcm5hdGUgL0RldmljZVJHQiAvRmlsdGVyIC9GbGF0ZURl
 Y29kZSA+PgpzdHJlYW0KeAGdlndUU9kWh8+9N73QEiIgJfQaegkg0jtIFQRRiUmAUAKGhCZ2RAVG
 FBEpVmRUwAFHhyJjRRQLg4Ji1wnyEFDGwVFEReXdjGsJ7601896a/cdZ39nnt9fZZ+9917oAUPyC
 BMJ0WAGANKFYFO7rwVwSE8vE9wIYEAEOWAHA4WZmBEf4RALU/L09mZmoSMaz9u4ugGS72yy/UCZz
 1v9/kSI3QyQGAApF1TY8fiYX5QKUU7PFGTL/BMr0lSkyhjEyFqEJoqwi48SvbPan5iu7yZiXJuSh
 GlnOGbw0noy7UN6aJeGjjAShXJgl4GejfAdlvVRJmgDl9yjT0/icTAAwFJlfzOcmoWyJMkUUGe6J
 8gIACJTEObxyDov5OWieAHimZ+SKBIlJYqYR15hp5ejIZvrxs1P5YjErlMNN4Yh4TM/0tAyOMBeA
 r2+WRQElWW2ZaJHtrRzt7VnW5mj5v9nfHn5T/T3IevtV8Sbsz55BjJ5Z32zsrC+9FgD2JFqbHbO+
 lVUAtG0GQOXhrE/vIADyBQC03pzzHoZsXpLE4gwnC4vs7GxzAZ9rLivoN/ufgm/Kv4Y595nL7vtW
 O6YXP4EjSRUzZUXlpqemS0TMzAwOl89k/fcQ/+PAOWnNycMsnJ/AF/GF6FVR6JQJhIlou4U8gViQ
 LmQKhH/V4X8YNicHGX6daxRodV8AfYU5ULhJB8hvPQBDIwMkbj96An3rWxAxCsi+vGitka9zjzJ6
 /uf6Hwtcim7hTEEiU+b2DI9kciWiLBmj34RswQISkAd0oAo0gS4wAixgDRyAM3AD3iAAhIBIEAOW
 Ay5IAmlABLJBPtgACkEx2AF2g2pwANSBetAEToI2cAZcBFfADXALDIBHQAqGwUswAd6BaQiC8BAV
 okGqkBakD5lC1hAbWgh5Q0FQOBQDxUOJkBCSQPnQJqgYKoOqoUNQPfQjdBq6CF2D+qAH0CA0Bv0B
 fYQRmALTYQ3YALaA2bA7HAhHwsvgRHgVnAcXwNvhSrgWPg63whfhG/AALIVfwpMIQMgIA9FGWAgb
 8URCkFgkAREha5EipAKpRZqQDqQbuY1IkXHkAwaHoWGYGBbGGeOHWYzhYlZh1mJKMNWYY5hWTBfm
 NmYQM4H5gqVi1bGmWCesP3YJNhGbjS3EVmCPYFuwl7ED2GHsOxwOx8AZ4hxwfrgYXDJuNa4Etw/X
 jLuA68MN4SbxeLwq3hTvgg/Bc/BifCG+Cn8cfx7fjx/GvyeQCVoEa4IPIZYgJGwkVBAaCOcI/YQR
 wjRRgahPdCKGEHnEXGIpsY7YQbxJHCZOkxRJhiQXUiQpmbSBVElqIl0mPSa9IZPJOmRHchhZQF5P
 riSfIF8lD5I/UJQoJhRPShxFQtlOOUq5QHlAeUOlUg2obtRYqpi6nVpPvUR9Sn0vR5Mzl/OX48mt
 k6uRa5Xrl3slT5TXl3eXXy6fJ18hf0r+pvy4AlHBQMFTgaOwVqFG4bTCPYVJRZqilWKIYppiiWKD
 4jXFUSW8koGStxJPqUDpsNIlpSEaQtOledK4tE20Otpl2jAdRzek+9OT6cX0H+i99AllJWVb5Sjl
 HOUa5bPKUgbCMGD4M1IZpYyTjLuMj/M05rnP48/bNq9pXv+8KZX5Km4qfJUilWaVAZWPqkxVb9UU
 1Z2qbapP1DBqJmphatlq+9Uuq43Pp893ns+dXzT/5PyH6rC6iXq4+mr1w+o96pMamhq+GhkaVRqX
 NMY1GZpumsma5ZrnNMe0aFoLtQRa5VrntV4wlZnuzFRmJbOLOaGtru2nLdE+pN2rPa1jqLNYZ6NO
 s84TXZIuWzdBt1y3U3dCT0svWC9fr1HvoT5Rn62fpL9Hv1t/ysDQINpgi0GbwaihiqG/YZ5ho+Fj
 I6qRq9Eqo1qjO8Y4Y7ZxivE+41smsImdSZJJjclNU9jU3lRgus+0zwxr5mgmNKs1u8eisNxZWaxG
 1qA5wzzIfKN5m/krCz2LWIudFt0WXyztLFMt6ywfWSlZBVhttOqw+sPaxJprXWN9x4Zq42Ozzqbd
 5rWtqS3fdr/tfTuaXbDdFrtOu8/2DvYi+yb7MQc9h3iHvQ732HR2KLuEfdUR6+jhuM7xjOMHJ3sn
 sdNJp9+dWc4pzg3OowsMF/AX1C0YctFx4bgccpEuZC6MX3hwodRV25XjWuv6zE3Xjed2xG3E3dg9
 2f24+ysPSw+RR4vHlKeT5xrPC16Il69XkVevt5L3Yu9q76c+Oj6JPo0+E752vqt9L/hh/QL9dvrd
 89fw5/rX+08EOASsCegKpARGBFYHPgsyCRIFdQTDwQHBu4IfL9JfJFzUFgJC/EN2hTwJNQxdFfpz
 GC4sNKwm7Hm4VXh+eHcELWJFREPEu0iPyNLIR4uNFksWd0bJR8VF1UdNRXtFl0VLl1gsWbPkRoxa
 jCCmPRYfGxV7JHZyqffS3UuH4+ziCuPuLjNclrPs2nK15anLz66QX8FZcSoeGx8d3xD/iRPCqeVM
 rvRfuXflBNeTu4f7kufGK+eN8V34ZfyRBJeEsoTRRJfEXYljSa5JFUnjAk9BteB1sl/ygeSplJCU
 oykzqdGpzWmEtPi000IlYYqwK10zPSe9L8M0ozBDuspp1e5VE6JA0ZFMKHNZZruYjv5M9UiMJJsl
 g1kLs2qy3mdHZZ/KUcwR5vTkmuRuyx3J88n7fjVmNXd1Z752/ob8wTXuaw6thdauXNu5Tnddwbrh
 9b7rj20gbUjZ8MtGy41lG99uit7UUaBRsL5gaLPv5sZCuUJR4b0tzlsObMVsFWzt3WazrWrblyJe
 0fViy+KK4k8l3JLr31l9V/ndzPaE7b2l9qX7d+B2CHfc3em681iZYlle2dCu4F2t5czyovK3u1fs
 vlZhW3FgD2mPZI+0MqiyvUqvakfVp+qk6oEaj5rmvep7t+2d2sfb17/fbX/TAY0DxQc+HhQcvH/I
 91BrrUFtxWHc4azDz+ui6rq/Z39ff0TtSPGRz0eFR6XHwo911TvU1zeoN5Q2wo2SxrHjccdv/eD1
 Q3sTq+lQM6O5+AQ4ITnx4sf4H++eDDzZeYp9qukn/Z/2ttBailqh1tzWibakNml7THvf6YDTnR3O
 HS0/m/989Iz2mZqzymdLz5HOFZybOZ93fvJCxoXxi4kXhzpXdD66tOTSna6wrt7LgZevXvG5cqnb
 vfv8VZerZ645XTt9nX297Yb9jdYeu56WX+x+aem172296XCz/ZbjrY6+BX3n+l37L972un3ljv+d
 GwOLBvruLr57/17cPel93v3RB6kPXj/Mejj9aP1j7OOiJwpPKp6qP6391fjXZqm99Oyg12DPs4hn
 j4a4Qy//lfmvT8MFz6nPK0a0RupHrUfPjPmM3Xqx9MXwy4yX0+OFvyn+tveV0auffnf7vWdiycTw
 a9HrmT9K3qi+OfrW9m3nZOjk03dp76anit6rvj/2gf2h+2P0x5Hp7E/4T5WfjT93fAn88ngmbWbm
 3/eE8/sKZW5kc3RyZWFtCmVuZG9iagoxMSAwIG9iagoyNjEyCmVuZG9iago3IDAgb2JqClsgL0lD
 Q0Jhc2VkIDEwIDAgUiBdCmVuZG9iagozIDAgb2JqCjw8IC9UeXBlIC9QYWdlcyAvTWVkaWFCb3gg
 WzAgMCA1OTUgODQyXSAvQ291bnQgMSAvS2lkcyBbIDIgMCBSIF0gPj4KZW5kb2JqCjEyIDAgb2Jq
 Cjw8IC9UeXBlIC9DYXRhbG9nIC9QYWdlcyAzIDAgUiA+PgplbmRvYmoKOSAwIG9iago8PCAvVHlw
 ZSAvRm9udCAvU3VidHlwZSAvVHJ1ZVR5cGUgL0Jhc2VGb250IC9PSkhWRU4rQ2FsaWJyaSAvRm9u
 dERlc2NyaXB0b3IKMTMgMCBSIC9Ub1VuaWNvZGUgMTQgMCBSIC9GaXJzdENoYXIgMzMgL0xhc3RD
 aGFyIDM2IC9XaWR0aHMgWyA0ODggNjQ2IDQyMAoyMjYgXSA+PgplbmRvYmoKMTQgMCBvYmoKPDwg
 L0xlbmd0aCAxNSAwIFIgL0ZpbHRlciAvRmxhdGVEZWNvZGUgPj4Kc3RyZWFtCngBXZBNbsQgDIX3
 nMLL6WIEoekOIVUzGimL/qhpD5CAEyE1gAhZ5PY1zHQqdfEWn+1nHuan7tx5l4G/p2B6zDA5bxOu
 YUsGYcTZedZIsM7kG9WaWYbIOJn7fc24dH4KoBQD4B9kWXPa4fBsw4gPpfaWLCbnZzh8nfpa6bcY
 v3FBn0EwrcHiROtehvg6LAi8Wo+dpb7L+5FcfxOfe0SgRORorpFMsLjGwWAa/IxMCaHV5aIZevuv
 1V4N43SblI1WRUK0T5opKQlJhFjwkZBEaAq2hCQhpKjLf9eUd8o97vnNlhJFr0ervyppncf7XWOI
 JV3VDxy2eZQKZW5kc3RyZWFtCmVuZG9iagoxNSAwIG9iagoyNDcKZW5kb2JqCjEzIDAgb2JqCjw8
 IC9UeXBlIC9Gb250RGVzY3JpcHRvciAvRm9udE5hbWUgL09KSFZFTitDYWxpYnJpIC9GbGFncyA0
 IC9Gb250QkJveCBbLTUwMyAtMzEzIDEyNDAgMTAyNl0KL0l0YWxpY0FuZ2xlIDAgL0FzY2VudCA5
 NTIgL0Rlc2NlbnQgLTI2OSAvQ2FwSGVpZ2h0IDYzMiAvU3RlbVYgMCAvWEhlaWdodAo0NjQgL0F2
 Z1dpZHRoIDUyMSAvTWF4V2lkdGggMTMyOCAvRm9udEZpbGUyIDE2IDAgUiA+PgplbmRvYmoKMTYg
 MCBvYmoKPDwgL0xlbmd0aCAxNyAwIFIgL0xlbmd0aDEgMTU5NDAgL0ZpbHRlciAvRmxhdGVEZWNv
 ZGUgPj4Kc3RyZWFtCngB1Zt3eFTl1vafvWeSTMqQmZBGhjAThgQwCaETimRIIyGUtIGZ0DJpBAgt
 EHogggiOYkOxI1bUWHYGlIAK2Dsq9g4ezzl6FLseDxry3c9esxB4X9/vj+/6rst3kt/c91pP2U/Z
 ZZzgiuaWehEp2oRBDK5d5Fsq9NdoF8RRu3KFQw9FWr4QIY83LJ23iOIMiDl9XtOaBopHNwlh7Gys
 99VRLH6HjmxEgmJlOLRf46IVqykeLTuIbVpSGywfXY04apFvdfD44iPEjsW+RfVQvMb3w5tjaXN9
 sFzxoLuvxiXohaI7+KLorHcFPsQ4RiQoJmESqrCILLFViJiR6ghhFAp+hAgdNuz28Fu75kaP+1n0
 MumNH/tq/SvSvL3T3/Dbqa628K9NIxGGowd6oV3Yrq4PhIjY/dupU7vDv9Z7ChbqEtIRbphQob6g
 PieyhV19Pqgfi2z1A+FW34e+C30vqO9A30b8FvRN6DHoG9DD0EPQJ6CPC7cwqh+K4aASGM64OkR3
 gbdAiFiInhQRifaKiFWfEvmgDqwA14IQ1D2EsrvQoyIc6sX7whOVSY5OdTObTWwuYtPGZiObDWxa
 2axns47NWjZr2Kxms4rNSjYtbFawWc5mGZulbJawWcxmEZsmNgvZLGAzn00jm3lsGtjUs6ljU8um
 ho2PTTWbuWzmsJnNZhabmWyq2HjZeNjMYDOdjZtNJZsKNuVsytiUspnGZiqbKWwmsylhM4lNMZsi
 NhPZFLIpYJPPJo9NLpsJbFxsctiMZ3Mhm3FsxrIZw2Y0m2w2o9iMZDOCzXA2w9gMZTOEzWA2WWwG
 sclkk8Emnc0FbAayGcCmP5s0Nqls+rFxsunLJoWNg42dTR82yWx6s7GxSWLTi00imwQ28Wzi2MSy
 6ckmho2VjYVNNJsebMxsothEsolgE87GxCaMTSibEDZGNgY2KhuFjQgapZvNaTZdbH5n8xubU2z+
 w+ZXNv9m8wubn9n8xOZHNj+w+Z7Nd2y+ZfMNm5NsvmbzFZt/sfmSzRds/snmH2z+zuZzNn9j8xmb
 E2yOs/mUzSdsPmbzEZsP2XzA5n0277F5l807bN5m8xabN9kcY/MGm9fZvMbmKJtX2bzC5mU2L7F5
 kc0LbJ5n8xybZ9k8w+ZpNk+xeZLNETaH2Rxi8wSbx9k8xuYgmwNsOtnsZ/Mom0fY7GOzl02ATQcb
 jc3DbB5i8yCbB9i0s7mfzX1s7mWzh809bO5mcxebO9ncweZ2NrvZ3MZmF5tb2dzC5mY2N7G5kc0N
 bK5ns5PNdWyuZbODzTVsrmZzFZsr2VzBZjuby9lcxsbP5lI229hsZXMJmy1sLmazmc0mNhexaWOz
 kc0GNq1s1rNZx2YtmzVsVrNZxWYlmxY2K9gsZ9PMZhmbpWyWsFnMZhGbJjYL2SxgM59NI5t5bBrY
 1LOpY1PLpoaNj001m7ls5rCZzWYWm5lsqth42XjYzGAznY2bTSWbCjblbErZTGMzlc1kNiVsJrEp
 ZlPEZiKbQjYFbPLZ5O2Vn5Y71YsDfcbb8Zk50CcOsomiiwJ9xiBqo2gjyYZAnygkWylaT7KOZC3J
 mkDyBFRZHUjOg6wiWUnSQmUrKFpO0kzJZYHkXDRYSrKEZDFVWUTSRLIw0LsANReQzCdpJJlH0hDo
 nY8q9RTVkdSS1JD4SKpJ5pLMoXazKZpFMpOkisRL4iGZQTKdxE1SSVJBUk5SRlJKMo1kKskUkskk
 JSSTArZizKGYpChgm4RoIklhwFaCqCBgmwzJJ8kjyaWyCdTORZJD7caTXEgyjmqOJRlDzUeTZJOM
 IhlJMoI6G04yjHoZSjKEZDB1lkUyiNplkmSQpJNcQDKQZABJf+o6jSSV+uxH4iTpS12nkDionZ2k
 D0kySW8SG0lSIGkqFqsXSWIgaRqiBJJ4SsaRxFKyJ0kMiZXKLCTRlOxBYiaJorJIkgiScCozkYSR
 hAZ6leLoIYFeZRAjiYGSKkUKidBF6SY5rVdRuij6neQ3klNU9h+KfiX5N8kvJD8HEivtncpPgcQK
 yI8U/UDyPcl3VPYtRd+QnCT5msq+IvkXJb8k+YLknyT/oCp/p+hziv5G0WckJ0iOU9mnJJ9Q8mOS
 j0g+JPmAqrxP0Xsk7wYSZmAq7wQSpkPeJnmLkm+SHCN5g+R1qvIayVFKvkryCsnLJC9RlRdJXqDk
 8yTPkTxL8gzJ01TzKYqeJDlCcpjKDpE8QcnHSR4jOUhygKSTau6n6FGSR0j2kewNxOdg0oFA/ExI
 B4lG8jDJQyQPkjxA0k5yfyAed33lPurlXpI9VHYPyd0kd5HcSXIHye0ku0luo852US+3ktxCZTeT
 3ERyI8kN1OB6inaSXEdyLZXtoF6uIbmayq4iuZLkCpLtJJdTzcso8pNcSrKNZCvJJYE4H+a+JRBX
 A7mYZHMgrgHRJpKLAnFuRG2BODxslI2BuJGQDSSt1Hw9tVtHsjYQV4cqa6j5apJVJCtJWkhWkCyn
 rpup+TKSpYG4WvSyhDpbTDUXkTSRLCRZQDKf2jWSzKORNVDzepI6qllLUkPiI6kmmUsyhyY9m0Y2
 i2QmTbqKuvbSgTwkM2i40+lAbuqlkqSCpJykLBDrwsRKA7FyWacFYuUFOzUQuxkyJRCbCZlMVUpI
 JgVi8UFCKaaoiGQiJQsDsRtQVhCI3QrJD8RuhOQFYtsguYGYQsgEEhdJDsn4QAw+FygXUjQuYPUi
 GksyJmCV19FokuyAdSKiUQGrBzIyYK2CjKCy4STDAtYMJIdSzSEBq5zY4IBV3pCySAZR80w6QgZJ
 OnV2AclA6mwASX+SNJLUgFWuUj8SJ/XZl/pMoc4c1IudpA+1SybpTWIjSSLpFbDMRp+JAcscSELA
 MhcSTxJHEkvSkySGGlipgYWS0SQ9SMwkUVQzkmpGUDKcxEQSRhJKNUOoppGSBhKVRCERru7oGrvk
 dHStvSu6zv47/G/gFPgPcr8i92/wC/gZ/IT8j+AHlH2P+DvwLfgGnET+a/AVyv6F+EvwBfgn+EeP
 efa/92i0fw7+Bj4DJ5A7Dv0UfAI+RvwR9EPwAXgfvGdeaH/XPMT+DvRtc5P9LXOa/U1wDP4Nc7r9
 dfAaOIryV5F7xbzI/jL8S/Avwr9gXmB/3jzf/py50f6seZ79GbR9Gv09BZ4Eru4jeD8MDoEnopbZ
 H49qtj8Wtdx+MGqF/QDoBPuRfxQ8grJ9KNuLXAB0AA08HLnG/lDkWvuDkevtD0S22tsjN9jvB/eB
 e8EecA+4OzLTfhf0TnAH2twO3R250H4b/C74W8Et8Dejr5vQ143o6wbkrgc7wXXgWrADXIN2V6O/
 qyKm2q+MmGa/ImKefXvE3fbLI/bYtxhS7Rcbsu2blWz7Jneb+6L2NvdGd6t7Q3urO7JViWy1tZa0
 rmttb/2w1RUTGrHevda9rn2te417lXt1+yr3QfUS0aBucY1zr2xvcRtbYltWtBh+alHaW5T8FmVw
 i6KKFkuLo8UQtcLd7F7e3uwWzaXNbc1as3Gs1ny8WRXNSkRn95G9zbY+hVDX+mazpXCZe4l7afsS
 9+KGRe4FGOD87HnuxvZ57obsOnd9e527NrvG7cuuds/Nnu2e0z7bPSu7yj2zvcrtzfa4Z6D+9OxK
 t7u90l2RXeYuby9zT8ue6p6K/JTsEvfk9hL3pOwid3F7kXtidqG7AJMXvS29Hb0NFjmAqb0xEmFT
 cgfbXLbjtu9sRmHTbEdshpjoJHuSOjC6l5I3rZeypNfGXlf2MkQnvpaouhIHZhRGJ7yW8GnCtwnG
 nq6EgYMKRbwl3hFviJNzi59SKee2Nz4nn3TICH2u9nhnWmF0nBIdZ49TC76NUy4RBsWh4G9IFojB
 hDb7lDh7oeEJ/c9KIUJRrhKV6SWdJlFeoplKZ2rKNi21Qr67yqq00G2acFfN9HQoyhXeDkXNq9Ri
 S8qqKN6yfbtIzi3Rkis8AcPu3cm53hKtTXqXS/fd0gtU8abPWd6yPN3julBYj1u/sxriDltes6jR
 0Up0dHe06orG4KN72Huo8q27h8HVY8iowmiz3azKt26zId5lRkYuZf+o0srC6Eh7pOrOiZwWqboi
 c/IKXZGZgwv/yzz3ynnSkdNXzFmeDrsiXf9F5FVaZIgXSvC7fAVi+QNBLGTJn7+oGurNXY6X3g11
 /+dN/heUKP8LxvgXH2KHwCXimdCtXoy/ZW4Gm8BFoA1sBBtAK1gP1oG1YA1YDVaBlaAFrADLwTKw
 FCwBi8Ei0AQWggVgPmgE80ADqAd1oBbUAB+oBnPBHDAbzAIzQRXwAg+YAaYDN6gEFaAclIFSMA1M
 BVPAZFACJoFiUAQmgkJQAPJBHsgFE4AL5IDx4EIwDowFY8BokA1GgZFgBBgOhoGhYAgYDLLAIJAJ
 MkA6uAAMBANAf5AGUkE/4AR9QQpwADvoA5JBb2ADSaAXSAQJIB7EgVjQE8QAK7CAaNADmEEUiAQR
 IByYQBgIBSHAOKEb7wagAgUIUacgp5wGXeB38Bs4Bf4DfgX/Br+An8FP4EfwA/gefAe+Bd+Ak+Br
 8BX4F/gSfAH+Cf4B/g4+B38Dn4ET4Dj4FHwCPgYfgQ/BB+B98B54F7wD3gZvgTfBMfAGeB28Bo6C
 V8Er4GXwEngRvACeB8+BZ8Ez4GnwFHgSHAGHwSHwBHgcPAYOggOgE+wHj4JHwD6wFwRAB9DAw+Ah
 8CB4ALSD+8F94F6wB9wD7gZ3gTvBHeB2sBvcBnaBW8Et4GZwE7gR3ACuBzvBdeBasANcA64GV4Er
 wRVgO7gcXAb84FKwDWwFl4Atom5Cm3Ix3GawCVwE2sBGsAG0gvVgHVgL1oDVYBVYCVrACrAcNINl
 YClYAhaDRaAJLAQLwHzQCOaBBlAP6kAtqAE+UA3mgjlgNpgFZoIq4AUeMANMB25QCSpAOSgF08BU
 MBmUgEmgGBSBiaAQFIB8kCfq/uK36b/68Lx/9QH+xccn5MeyMx/M5GAT587BP3gK2yXE6R1n/wMo
 USoWiOWiDT+XiO1ihzgsPhQ1YjPcjWK3uEfcJzTxpHhRvHtOq//H4PSakEUiyrBfhIqeQnSf6j55
 +h7QGdLjrMwORD2Njj8y3Zbub87LfXN6R7fldGdojIjQ25rVY+jtR6Wr+xQeuaHC3D1SxupW+Gj9
 SN+H7Tr98Ok950ygVJSJKjFTzBKzRbXwYf51olHMx8osFE1ikVisR4tRNg++AdFc1MLtRfd/1Foi
 loololmsEC1iJX6Wwi8PRrJsmR63iFX4WS3WiLVinVgvWoPvq/TMepSs1bOrUbJBbMTOXCQ26Y6V
 MpvFxWILdm2r2CYuxY79eXTpmVp+cZm4HPt8hbhS/Jnffk7JVeIqcbW4BufDteI6sVPcgPPiZnHL
 ednr9fxNYpe4DeeMbHEdMrfpbqe4XjwunhOPiIfEw+JRfS1rsba0IrwuDfpKL8UarMecN581YlrN
 VWdWawNWQ87bH5z3aqzfprNarAyuo1y9zagpV8cf3AfZS2swwytxFWZG/o95yjWSc7jynHlyi/9b
 Vs5YrtMtWC9eGblmO5G76b9kz65xtt8pbsUVeDve5apKdwc8udt0f3Z+15m6u/WyO8Vd4m7sxR4h
 HStl7kFuj7gX1/b9ol08gJ8//NmOSh8SD+o7p4kOERB7xT7s5KNiv+jU8/9T2cO4d5zfZm+wr8CZ
 Xg6Ig+IxnCGHxBHcaZ7CD2eeQO5wMPuMXovip8TT4hm9lix9CufW87hDvSReFq+I18SziI7q7y8g
 el0cE2+KdxUz3BviS7x3iddDPhc9xAT8o9OD2I1bxBz8/H98hSSJOLG7+9fuVd2/GopEg1KJD5AP
 YJf2icvxzcTiPw6t2EWE8TMRK/Z1/2KYBR3Q9UFI4+k7ur91VV2yZcXy5mVLlyxe1LRwwfzGeQ31
 dTVz58yeNbPK63FXVpSXlU6bOmVyyaTioomFBfl5uRNcOeMvHDd2zOjsUSNHZA3KzBiQltrP2dee
 GGu1RJsjI8JNYaEhRgM+n2cUOAurHVpatWZMcxYVZcrY6UPCd1aiWnMgVXhuHc0h2/lQdE5NF2o2
 nFfTRTVdZ2oqFsc4MS4zw1HgdGiv5jsdnUpVmQd+e77T69BO6n6K7o1pemBGkJKCFo6CxMZ8h6ZU
 Owq0wpWN/oLq/MwMpSMyIs+ZVx+RmSE6IiJhI+G0Ac6lHcqA8Ypu1AEFYzpUYTLLw2qG1AJfnVZa
 5inIt6WkePWcyNP70kLztDC9L8d8DWMWlzk6Mo74L++0iJrq9Kg6Z51vlkcz+NDIbyjw+7dq1nRt
 oDNfG7j280QsYL2W4cwv0NKdGFhJ+ZkDKFpIqsXp8P8sMHjnya8x6rMyvmAmNNXys5CFcopnlklT
 fOwFxoYRYn4pKXIsl3W6RA0Cra3MQ7FD1NgCwpWV7tXUallyhEvi3LKkjUvONK92YmULnAXVwd+V
 jYlaW40jMwM7q/+masZUlDs0Q1p1TW2jVF+935mPGWItRaVHc+XDuHzBxSzoGJyF+r5qTGK+XIYy
 j5blXKrFOnNptZFAJ6kF8ys8ehPKFmixeZqorg220rIK0BanSIFfbowcoOzLWeY5IIZ1H+8Y7rDt
 HSaGC68chxafh01JK/B76ho0e7WtDudng8NjS9FcXiyf1+mp98pdclq0gcdxOLywgXorzO282lwZ
 09bCUk0Oj2ozeOVuIeEoxJszdxwKLFoohXJHc8c5PIpNcDUcJVhDunP6QWBIzStCYyia5hXZUnBy
 66//YUg2mgCGoZnOjMmIQYT8MSY6zp8OjWrLAQ10FNTnnzXAczpFoA8w2Nt/P05VrkVwMTAEk9zO
 IjmHzAwV3oFik6ZinnpK7mKiQxOlDo+z3ul14hxylXrk5si11ve3pMIpv17Vdzt4llSeE1F5NpVp
 IqWk0sOB/OZJK0zX91Vuqx5P1OMzYdF5xcVcjPuOKPX76zqEIVWeyrYORTcheZd5tWnpXqdWk+5M
 kePMzOgwiaiUyuo8XL2FuHM6C31Oh8VR6Pd1drfV+DtcLv/SgurGMbgu/M7iOr+zwjMOm6vfCFpt
 a+VYYkSJUlKZi65UkdvhVLaVdbiUbRVVngMWIRzbKj0BFd81V+d6O/qhzHPAIYRLz6oyK5OyikMG
 sqdyBCa9vu2AS4g2vdSoJ/S4tlMReo4qIaeI2k6Vcha9XkeafiAX/t+J2k4jlbi4ByNyJsq1Ue0B
 wdomlFhkyUGBBwm+/MOY6UXfBLoiQlwmV7grSjWrWFK5JQFkDqJuuCL2RilmxdaBPjEDpPEn6Y5w
 l+2A3hOlDiptqClzbeg9WE0VstpZHeGQNHE3JDgDd5Vnb5RA//o7auTKF24hiY04x/CgKXDUyfNv
 vbfRX+2Vdw8Rj3MVv4qmOMcLTXWOx4hDo7QIZ32uFunMlfkcmc+hfKjMhzlzNSVewWZ34qbrr3bi
 RoxryoM/d3hx+lvk5a2mOjq7uys9Ka/aTnpTcM3PAlUeLTwdD7qQ1EmoN1FSjfREra3WJ8ch3LiX
 yVtPca0XFzt3iCrFWjh6CA/2gBqFeht5vaFRLc41nJB6+zYEWptX86bLg3rmyxE5HBZNFDnHaKFp
 1GdImjxQltcf4xwqr1xU1SJSt0oJx9hEhYcyNoQ4GJ4ockZhURh5rRNFtdUOrDrOkQpcy/SwiJDn
 ITL1uOcb0+p1ImzBQiGnZUiNNEdo4YPQIX6ljxyEDvEb5sWiyMnr0dZgBRzbokViRGlnLWWwAVYH
 RcVyLPjdisHLqk/Kbso6RblzNe79ctD6ocJQrJlTi314ulH7SGSc2dwYfZlSZUr28Qxlw+TMo7Du
 uCV0du9xrpG3OH5lZjjl00+ef8J2ABeq8PrPT2gz0zMzTOdnzXra7zeZ//sGtF4m8xmVvWAitfKx
 BpUnnH6+OQrkA9Y5qUOdihpQRVf/JCceamqqBB90DLh8Uhx1XlkLQy7V72XOP6uELs5Uko9pvXO/
 Zaz8VCIjlOsRAvz6tXnnho1nwkIUF+LDYOogoP+mYWPkfX+BTWvCmYlivYrcEYffYXGOcco3TNWA
 qwFUY5/OXBY4/XHWyYumrdbhqcHJjuUprPYX+nEQR60PzeQ5GDyStjj9nC5xXSi4DrEgchW0tlJH
 tddRjY+mSpknJcWGqxHqaPBpLqdPPgpKcXz8luKRBPH55SkuvDioTQvDg6nBV+9MwQMHOa++rvr+
 4Oh02Qib3+/0a/qNoBCV0X0aLrtiKfhdmu701cuP0Diew1evty3EcPXVkeOzFThxLddjtHLdMS/8
 31+iRr7V+p3obXZ1OlbC6o/xO0b7cQuejaeHMa12ejUeVfKJ5NC32mdDhHUtlpEXHVHF8FRZkS4B
 OZpF6R2zw1L/yMhrUVuSTpVNeq8YWblHK+VG+vUkay1L19SEbBRipJpSjjsb1l/ep7B4IanFWF4X
 Tj2bbO3QVDxeaXv09sWyKW4NtGHUDBn9IaJfYnhI8tOGn0OzbFjTP80LYw8h8HW9MHwhHjDMFg+E
 XID/2kIKP/IVhe+CYqApuEOpwBDMHxaHlRlKB/48FIJvyZYbjuEbJYMIE6PFFDFVXK9tSfc8judJ
 uYgXY5RHHonLzzdlhh1S8tCJA98Xm/Cn5DxXtFE1709KynHuHxG63WAt7lQy9+WEbcdfQnK6Puk6
 mtX1ycmY0VknlayPT3xywvL9UevorGEn3joxBH8Zj00y729C0xHO/U0jDKHbmwzWHNneFd6U41LD
 tjehk8Sc9KSj6Uez0o+mo5v0wUO8ijXFqhPbQw0Liw119h2kjuifNnLYsKHj1RHD05x9e6h6bvjI
 UeMNw4b2UQ2oSZnxqowVw7HfqwzTukLVDc6c6cNC+iRFx5pDQ9TeiTGZ41ItFTNTxw1KDjOEhRpC
 TGEDRuX2LWkq6PtBmDU5Lj45xmSKSY6PS7aGdX0Y0uPUDyE9fsszNv12rSF07KycfoYbIkyqMTS0
 s09irwvGphRPj+5pMUb2tFjjTWEx1qgB+bO6LonrLfvoHRdHfXVNwW5gtwzrsfoZ4iG56h1J/Tu7
 v9hrUaZAv9sbHVSzrr/gQ4TMf7E3UqpqdYWH93T0dOB/A03qVEwuc1uaciRNeT1NSUsL7dWpRAXM
 Zf0hHaGVIudkjtyN2cuasSFZMaNHZ2VZTuhf7Q7FhnSk6R1ENok0Jd6A1mbZfF+TuSxUdhBoQg/Y
 jxy5E/gPcbkZqXJpU/qmjbAOHzksBWsbpyes51nDemOE2dS1I2HgwAS1wWQ2hYTg7XSoEjCZw43G
 cPipqmIyRxgnxthiTPb+xk397aYYW2yMzWo6vSDc0rtnTJIl7PQQk9Umz2u5XiUhsSJJ+OR6HRBx
 tFz4lxL6cumK5YLqywXVlysOy7VPhEeXx3Uq6cEFUbJepSXACuyNLg+VRWemeu4U6fSJ02dnKMGw
 w7ueSRhoiu2b2Csl1qS8joSxJNbWMxwTeMgUFRYSEhZl+u32cGtvOebuU8YNIVZxobhHjnlv/+jo
 2OAu64pd1hXDhn4nd1mPscuxcpf79IkYNGhoIk6KoYmoOzQRFYdaUGtoIqoMlVUsok92ecSg6P7G
 Xn3LernlhufkxCSMzlGy3gpus3UYb3jWMHkN9jivQWKwBU9cXjf9cSb1d8bHx1n5QpK7La+kBKWP
 IWFYmtz+4NoYN5jjksyjkvo7nXGnGx0TequqauppT0y0x5gyksqT+9uTrcqY5JFDhyQq2PGe9l7x
 jhjTxFhcFJHJQ/urx0e3ji3aOen3H8PMcvnMYcb7B/SNSBho73pheG317Kxp7dPUQ2FR8qSJCsM9
 TcGdje5yofiGS0ybVDS9YGp6nq9pfk3z/P8D7tu3wwplbmRzdHJlYW0KZW5kb2JqCjE3IDAgb2Jq
 CjczNzEKZW5kb2JqCjE4IDAgb2JqCihNaWNyb3NvZnQgV29yZCAtIERvY3VtZW50MSkKZW5kb2Jq
 CjE5IDAgb2JqCihNYWMgT1MgWCAxMC4xMy4zIFF1YXJ0eiBQREZDb250ZXh0KQplbmRvYmoKMjAg
 MCBvYmoKKFdvcmQpCmVuZG9iagoyMSAwIG9iagooRDoyMDE4MDcyNjE2MjMzMFowMCcwMCcpCmVu
 ZG9iagoyMiAwIG9iagooKQplbmRvYmoKMjMgMCBvYmoKWyBdCmVuZG9iagoxIDAgb2JqCjw8IC9U
 aXRsZSAxOCAwIFIgL1Byb2R1Y2VyIDE5IDAgUiAvQ3JlYXRvciAyMCAwIFIgL0NyZWF0aW9uRGF0
 ZSAyMSAwIFIgL01vZERhdGUKMjEgMCBSIC9LZXl3b3JkcyAyMiAwIFIgL0FBUEw6S2V5d29yZHMg
 MjMgMCBSID4+CmVuZG9iagp4cmVmCjAgMjQKMDAwMDAwMDAwMCA2NTUzNSBmIAowMDAwMDExNzg2
 IDAwMDAwIG4gCjAwMDAwMDAyNDIgMDAwMDAgbiAKMDAwMDAwMzIxNSAwMDAwMCBuIAowMDAwMDAw
 MDIyIDAwMDAwIG4gCjAwMDAwMDAyMjMgMDAwMDAgbiAKMDAwMDAwMDM0NiAwMDAwMCBuIAowMDAw
 MDAzMTc5IDAwMDAwIG4gCjAwMDAwMDAwMDAgMDAwMDAgbiAKMDAwMDAwMzM0OCAwMDAwMCBuIAow
 MDAwMDAwNDQzIDAwMDAwIG4gCjAwMDAwMDMxNTggMDAwMDAgbiAKMDAwMDAwMzI5OCAwMDAwMCBu
 IAowMDAwMDAzODY1IDAwMDAwIG4gCjAwMDAwMDM1MjIgMDAwMDAgbiAKMDAwMDAwMzg0NSAwMDAw
 MCBuIAowMDAwMDA0MTAxIDAwMDAwIG4gCjAwMDAwMTE1NjMgMDAwMDAgbiAKMDAwMDAxMTU4NCAw
 MDAwMCBuIAowMDAwMDExNjI5IDAwMDAwIG4gCjAwMDAwMTE2ODIgMDAwMDAgbiAKMDAwMDAxMTcw
 NSAwMDAwMCBuIAowMDAwMDExNzQ3IDAwMDAwIG4gCjAwMDAwMTE3NjYgMDAwMDAgbiAKdHJhaWxl
 cgo8PCAvU2l6ZSAyNCAvUm9vdCAxMiAwIFIgL0luZm8gMSAwIFIgL0lEIFsgPDk0NDgwOGRkYzUw
 MjhlNWIzNTdhMzhiNjE4NTlhNDQ0Pgo8OTQ0ODA4ZGRjNTAyOGU1YjM1N2EzOGI2MTg1OWE0NDQ+
 IF0gPj4Kc3RhcnR4cmVmCjExOTMwCiUlRU9GCg==";
                    // pdfResult is still null at this point, so Data starts out null and is filled
                    // only in the non-JSON branch below.
                    genericResponse.Data = pdfResult;
                    if (pdf != null)
                    {
                        // A JSON mock is treated like a JSON error body from the server: only
                        // codice "105" sets the GENPDF status and reports it.
                        if (HelperConnector.ValidateJSON(pdf.ToString()))
                        {
                            pdfResult = JsonConvert.DeserializeObject<ResponseJsonDownloadPdfError>(pdf.ToString());
                            var resultError = pdfResult as ResponseJsonDownloadPdfError;
                            if (resultError != null)
                                if (resultError?.status != null)
                                {
                                    if (resultError?.status?.codice == "105")
                                    {

                                        genericResponse.Status = new Models.Rest.Responses.Status();
                                        genericResponse.Status.result = "GENPDF";
                                        genericResponse.Status.code = "-1";
                                        ManagementError("Download Pdf", genericResponse?.Status, cts.IsCancellationRequested, typeRequest);
                                    }
                                }
                        }
                        else
                        {
                            // The bytes come from MockPdf.GetPdfMock, not from the literal, and
                            // are stored only if the result really is a byte array.
                            pdfResult = NewLoyalty.Rest.MockPdf.GetPdfMock();
                            if (pdfResult != null)
                                if (pdfResult is byte[])
                                    genericResponse.Data = pdfResult as byte[];
                        }
                    }
                    // Mock mode always returns the envelope, never null.
                    return genericResponse;
                }

                // The base URI comes from the WS service and the label. servicePath is appended as
                // text, and AddParams then adds the query.
                Uri baseUrl = HelperConnector.ConfigureUri(MicroservicesNames.WS, InfoServizio);
                var path = baseUrl + servicePath;
                // Keys and values are joined without escaping. For example {"id":"7","t":"a"}
                // turns path into path?id=7&t=a.
                this.AddParams(listParams, ref path);
                var uri = new Uri(path);


                // The send below uses the local default token, so this timer does not cancel the
                // request. It only sets the flag that ManagementError later reads as isTimeout.
                this.cts.CancelAfter(TimeSpan.FromMilliseconds(ConstantConnector.SOCKET_TIMEOUT));

                var request = new HttpRequestMessage(HttpMethod.Get, uri);

                // Shadows the shared field, so this download neither uses nor changes the shared
                // client's headers.
                var _httpClient = new HttpClient();

                Models.AppConfig config = SessionManager.Instance.AppConfig;
                long timeout;
                // A timeoutAPI of 0 means "not configured", and the default of 40000 ms, in seconds, is used.
                if (config != null && config.app != null && config.app.timeoutAPI != 0)
                {
                    // timeoutAPI is taken as seconds. For example, 30 gives a 30-second client
                    // timeout.
                    timeout = config.app.timeoutAPI;
                }
                else
                {
                    // Converts SOCKET_TIMEOUT from milliseconds to seconds, for example 40000 to
                    // 40.
                    timeout = ConstantConnector.SOCKET_TIMEOUT / 1000;
                }

                _httpClient.DefaultRequestHeaders.Clear();
                // The cast to int takes whole seconds from the long value chosen above.
                _httpClient.Timeout = new TimeSpan(0, 0, (int)timeout);
                // Raises the buffer limit so that large files do not fail while the content is
                // being buffered.
                _httpClient.MaxResponseContentBufferSize = ConstantConnector.MaxPDFBufferSize;

                // The current session token is read at send time, so a login that happens after
                // the shared client was built is still used here.
                _httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + SessionManager.Instance.Token);
                _httpClient.DefaultRequestHeaders.Add("Transaction-Id", HelperConnector.GetStringForAuthorizationHeader());



                // Cancellation is controlled only by the client Timeout, because the token passed
                // here can never be cancelled.
                HttpResponseMessage response = await _httpClient.SendAsync(request, cancellationToken);
                if (response != null)
                {

                    Logger.Log("");
                    Logger.Log("Request:");
                    Logger.Log(request.ToString());
                    Logger.Log("");

                    Logger.Log("");
                    Logger.Log("Response:");
                    Logger.Log(response.ToString());
                    string json2 = await response.Content.ReadAsStringAsync();
                    // The body is logged as text whatever its content type, so binary files also
                    // appear in the log as decoded text.
                    Logger.Log(json2);
                    Logger.Log("");

                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.OK:
                            if (json2 != null)
                            {
                                // A 200 body that is valid JSON never becomes Data. codice "105"
                                // reports GENPDF, and any other JSON leaves both Data and Status
                                // empty.
                                if (HelperConnector.ValidateJSON(json2.ToString()))
                                {
                                    pdfResult = JsonConvert.DeserializeObject<ResponseJsonDownloadPdfError>(json2.ToString());
                                    var resError = pdfResult as ResponseJsonDownloadPdfError;
                                    if (resError != null && resError.status != null && resError?.status?.codice == "105")
                                    {
                                        genericResponse.Status = new Models.Rest.Responses.Status();
                                        genericResponse.Status.result = "GENPDF";
                                        genericResponse.Status.code = "-1";
                                        ManagementError("Download Pdf", genericResponse?.Status, cts.IsCancellationRequested, typeRequest);
                                    }
                                }
                                else
                                {

                                    // A non-JSON 200 body is read as bytes. The content is already
                                    // buffered by the ReadAsStringAsync call above, so this second
                                    // read returns the same data.
                                    pdfResult = await response.Content.ReadAsByteArrayAsync();
                                    if (pdfResult != null)
                                        if (pdfResult is byte[])
                                            genericResponse.Data = pdfResult as byte[];
                                }
                            }

                            break;

                        // 204 is listed explicitly but handled the same way as every other non-200
                        // status.
                        case HttpStatusCode.NoContent:
                        default:

                            genericResponse.Status = new Models.Rest.Responses.Status();
                            genericResponse.Status.result = "GENPDF";
                            genericResponse.Status.code = "-1";
                            ManagementError("Download Pdf", genericResponse?.Status, cts.IsCancellationRequested, typeRequest);

                            break;
                    }

                }
                // Failed downloads come back here with Status set. A null response leaves the
                // envelope empty.
                return genericResponse;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                // Exceptions, including the client Timeout and header validation errors, are
                // reported with no status and return null.
                ManagementError("Download Pdf", null, cts.IsCancellationRequested, typeRequest);

                return null;
            }
        }

        /// <summary>
        /// Same download flow as the dictionary overload, but the query is built from four invoice
        /// fields plus fixed canale and queryDesc values.
        /// </summary>
        public async Task<BaseResponse> DownloadPdfAsync(string numFornitura, string NumeroFattura, string DataEmissione, string TipoDocumento, TypeRequest typeRequest = TypeRequest.AutomaticShowAlert)
        {
            try
            {
                var cancellationToken = new CancellationToken();

                var InfoServizio = "gestione webv2/downloadFARO";
                this.InfoServizio = InfoServizio;
                BaseResponse genericResponse = new BaseResponse();
                Object pdfResult = null;

                // Same mock check as the other overload: the label is passed, and only the
                // configured pointer matters.
                if (Constants.TYPE_SERVICE_POINTER == IsMock(InfoServizio))
                {
                    // Mock downloads wait a fixed 5000 ms before building the result.
                    await Task.Delay(5000);
                    // Handled the same way as the other overload's literal: checked with
                    // ValidateJSON first, and replaced by MockPdf bytes when it is not JSON.
                    string pdf = @"JVBERi0xLjMKJcTl8uXrp/Og0MTGCjQgMCBvYmoKPDwgL0xlbmd0aCA1IDAgUiAvRmlsdGVyIC9G
 bGF0ZURlY29kZSA+PgpzdHJlYW0KeAF9jTELwjAUhHd/xWd1aIamyaOt6aq4uBXeJk4BB6FDyf+H
 xmZwKMgb7t3BfbcwsdDekicm3HYp5shZ6Yr/Pl4Y5GJHIc5clcZZ5wIa6Usniw8DfTcedKZVFTz6
 5kl9rAyNZD0ZXuiDu26j/xd+XAlhz63PBv0U1LQCAT4pAQplbmRzdHJlYW0KZW5kb2JqCjUgMCBv
 YmoKMTI3CmVuZG9iagoyIDAgb2JqCjw8IC9UeXBlIC9QYWdlIC9QYXJlbnQgMyAwIFIgL1Jlc291
 cmNlcyA2IDAgUiAvQ29udGVudHMgNCAwIFIgL01lZGlhQm94IFswIDAgNTk1IDg0Ml0KPj4KZW5k
 b2JqCjYgMCBvYmoKPDwgL1Byb2NTZXQgWyAvUERGIC9UZXh0IF0gL0NvbG9yU3BhY2UgPDwgL0Nz
 MSA3IDAgUiA+PiAvRm9udCA8PCAvVFQyIDkgMCBSCj4+ID4+CmVuZG9iagoxMCAwIG9iago8PCAv
 TGVuZ3RoIDExIDAgUiAvTiAzIC9BbHRlcm5hdGUgL0RldmljZVJHQiAvRmlsdGVyIC9GbGF0ZURl
 Y29kZSA+PgpzdHJlYW0KeAGdlndUU9kWh8+9N73QEiIgJfQaegkg0jtIFQRRiUmAUAKGhCZ2RAVG
 FBEpVmRUwAFHhyJjRRQLg4Ji1wnyEFDGwVFEReXdjGsJ7601896a/cdZ39nnt9fZZ+9917oAUPyC
 BMJ0WAGANKFYFO7rwVwSE8vE9wIYEAEOWAHA4WZmBEf4RALU/L09mZmoSMaz9u4ugGS72yy/UCZz
 1v9/kSI3QyQGAApF1TY8fiYX5QKUU7PFGTL/BMr0lSkyhjEyFqEJoqwi48SvbPan5iu7yZiXJuSh
 GlnOGbw0noy7UN6aJeGjjAShXJgl4GejfAdlvVRJmgDl9yjT0/icTAAwFJlfzOcmoWyJMkUUGe6J
 8gIACJTEObxyDov5OWieAHimZ+SKBIlJYqYR15hp5ejIZvrxs1P5YjErlMNN4Yh4TM/0tAyOMBeA
 r2+WRQElWW2ZaJHtrRzt7VnW5mj5v9nfHn5T/T3IevtV8Sbsz55BjJ5Z32zsrC+9FgD2JFqbHbO+
 lVUAtG0GQOXhrE/vIADyBQC03pzzHoZsXpLE4gwnC4vs7GxzAZ9rLivoN/ufgm/Kv4Y595nL7vtW
 O6YXP4EjSRUzZUXlpqemS0TMzAwOl89k/fcQ/+PAOWnNycMsnJ/AF/GF6FVR6JQJhIlou4U8gViQ
 LmQKhH/V4X8YNicHGX6daxRodV8AfYU5ULhJB8hvPQBDIwMkbj96An3rWxAxCsi+vGitka9zjzJ6
 /uf6Hwtcim7hTEEiU+b2DI9kciWiLBmj34RswQISkAd0oAo0gS4wAixgDRyAM3AD3iAAhIBIEAOW
 Ay5IAmlABLJBPtgACkEx2AF2g2pwANSBetAEToI2cAZcBFfADXALDIBHQAqGwUswAd6BaQiC8BAV
 okGqkBakD5lC1hAbWgh5Q0FQOBQDxUOJkBCSQPnQJqgYKoOqoUNQPfQjdBq6CF2D+qAH0CA0Bv0B
 fYQRmALTYQ3YALaA2bA7HAhHwsvgRHgVnAcXwNvhSrgWPg63whfhG/AALIVfwpMIQMgIA9FGWAgb
 8URCkFgkAREha5EipAKpRZqQDqQbuY1IkXHkAwaHoWGYGBbGGeOHWYzhYlZh1mJKMNWYY5hWTBfm
 NmYQM4H5gqVi1bGmWCesP3YJNhGbjS3EVmCPYFuwl7ED2GHsOxwOx8AZ4hxwfrgYXDJuNa4Etw/X
 jLuA68MN4SbxeLwq3hTvgg/Bc/BifCG+Cn8cfx7fjx/GvyeQCVoEa4IPIZYgJGwkVBAaCOcI/YQR
 wjRRgahPdCKGEHnEXGIpsY7YQbxJHCZOkxRJhiQXUiQpmbSBVElqIl0mPSa9IZPJOmRHchhZQF5P
 riSfIF8lD5I/UJQoJhRPShxFQtlOOUq5QHlAeUOlUg2obtRYqpi6nVpPvUR9Sn0vR5Mzl/OX48mt
 k6uRa5Xrl3slT5TXl3eXXy6fJ18hf0r+pvy4AlHBQMFTgaOwVqFG4bTCPYVJRZqilWKIYppiiWKD
 4jXFUSW8koGStxJPqUDpsNIlpSEaQtOledK4tE20Otpl2jAdRzek+9OT6cX0H+i99AllJWVb5Sjl
 HOUa5bPKUgbCMGD4M1IZpYyTjLuMj/M05rnP48/bNq9pXv+8KZX5Km4qfJUilWaVAZWPqkxVb9UU
 1Z2qbapP1DBqJmphatlq+9Uuq43Pp893ns+dXzT/5PyH6rC6iXq4+mr1w+o96pMamhq+GhkaVRqX
 NMY1GZpumsma5ZrnNMe0aFoLtQRa5VrntV4wlZnuzFRmJbOLOaGtru2nLdE+pN2rPa1jqLNYZ6NO
 s84TXZIuWzdBt1y3U3dCT0svWC9fr1HvoT5Rn62fpL9Hv1t/ysDQINpgi0GbwaihiqG/YZ5ho+Fj
 I6qRq9Eqo1qjO8Y4Y7ZxivE+41smsImdSZJJjclNU9jU3lRgus+0zwxr5mgmNKs1u8eisNxZWaxG
 1qA5wzzIfKN5m/krCz2LWIudFt0WXyztLFMt6ywfWSlZBVhttOqw+sPaxJprXWN9x4Zq42Ozzqbd
 5rWtqS3fdr/tfTuaXbDdFrtOu8/2DvYi+yb7MQc9h3iHvQ732HR2KLuEfdUR6+jhuM7xjOMHJ3sn
 sdNJp9+dWc4pzg3OowsMF/AX1C0YctFx4bgccpEuZC6MX3hwodRV25XjWuv6zE3Xjed2xG3E3dg9
 2f24+ysPSw+RR4vHlKeT5xrPC16Il69XkVevt5L3Yu9q76c+Oj6JPo0+E752vqt9L/hh/QL9dvrd
 89fw5/rX+08EOASsCegKpARGBFYHPgsyCRIFdQTDwQHBu4IfL9JfJFzUFgJC/EN2hTwJNQxdFfpz
 GC4sNKwm7Hm4VXh+eHcELWJFREPEu0iPyNLIR4uNFksWd0bJR8VF1UdNRXtFl0VLl1gsWbPkRoxa
 jCCmPRYfGxV7JHZyqffS3UuH4+ziCuPuLjNclrPs2nK15anLz66QX8FZcSoeGx8d3xD/iRPCqeVM
 rvRfuXflBNeTu4f7kufGK+eN8V34ZfyRBJeEsoTRRJfEXYljSa5JFUnjAk9BteB1sl/ygeSplJCU
 oykzqdGpzWmEtPi000IlYYqwK10zPSe9L8M0ozBDuspp1e5VE6JA0ZFMKHNZZruYjv5M9UiMJJsl
 g1kLs2qy3mdHZZ/KUcwR5vTkmuRuyx3J88n7fjVmNXd1Z752/ob8wTXuaw6thdauXNu5Tnddwbrh
 9b7rj20gbUjZ8MtGy41lG99uit7UUaBRsL5gaLPv5sZCuUJR4b0tzlsObMVsFWzt3WazrWrblyJe
 0fViy+KK4k8l3JLr31l9V/ndzPaE7b2l9qX7d+B2CHfc3em681iZYlle2dCu4F2t5czyovK3u1fs
 vlZhW3FgD2mPZI+0MqiyvUqvakfVp+qk6oEaj5rmvep7t+2d2sfb17/fbX/TAY0DxQc+HhQcvH/I
 91BrrUFtxWHc4azDz+ui6rq/Z39ff0TtSPGRz0eFR6XHwo911TvU1zeoN5Q2wo2SxrHjccdv/eD1
 Q3sTq+lQM6O5+AQ4ITnx4sf4H++eDDzZeYp9qukn/Z/2ttBailqh1tzWibakNml7THvf6YDTnR3O
 HS0/m/989Iz2mZqzymdLz5HOFZybOZ93fvJCxoXxi4kXhzpXdD66tOTSna6wrt7LgZevXvG5cqnb
 vfv8VZerZ645XTt9nX297Yb9jdYeu56WX+x+aem172296XCz/ZbjrY6+BX3n+l37L972un3ljv+d
 GwOLBvruLr57/17cPel93v3RB6kPXj/Mejj9aP1j7OOiJwpPKp6qP6391fjXZqm99Oyg12DPs4hn
 j4a4Qy//lfmvT8MFz6nPK0a0RupHrUfPjPmM3Xqx9MXwy4yX0+OFvyn+tveV0auffnf7vWdiycTw
 a9HrmT9K3qi+OfrW9m3nZOjk03dp76anit6rvj/2gf2h+2P0x5Hp7E/4T5WfjT93fAn88ngmbWbm
 3/eE8/sKZW5kc3RyZWFtCmVuZG9iagoxMSAwIG9iagoyNjEyCmVuZG9iago3IDAgb2JqClsgL0lD
 Q0Jhc2VkIDEwIDAgUiBdCmVuZG9iagozIDAgb2JqCjw8IC9UeXBlIC9QYWdlcyAvTWVkaWFCb3gg
 WzAgMCA1OTUgODQyXSAvQ291bnQgMSAvS2lkcyBbIDIgMCBSIF0gPj4KZW5kb2JqCjEyIDAgb2Jq
 Cjw8IC9UeXBlIC9DYXRhbG9nIC9QYWdlcyAzIDAgUiA+PgplbmRvYmoKOSAwIG9iago8PCAvVHlw
 ZSAvRm9udCAvU3VidHlwZSAvVHJ1ZVR5cGUgL0Jhc2VGb250IC9PSkhWRU4rQ2FsaWJyaSAvRm9u
 dERlc2NyaXB0b3IKMTMgMCBSIC9Ub1VuaWNvZGUgMTQgMCBSIC9GaXJzdENoYXIgMzMgL0xhc3RD
 aGFyIDM2IC9XaWR0aHMgWyA0ODggNjQ2IDQyMAoyMjYgXSA+PgplbmRvYmoKMTQgMCBvYmoKPDwg
 L0xlbmd0aCAxNSAwIFIgL0ZpbHRlciAvRmxhdGVEZWNvZGUgPj4Kc3RyZWFtCngBXZBNbsQgDIX3
 nMLL6WIEoekOIVUzGimL/qhpD5CAEyE1gAhZ5PY1zHQqdfEWn+1nHuan7tx5l4G/p2B6zDA5bxOu
 YUsGYcTZedZIsM7kG9WaWYbIOJn7fc24dH4KoBQD4B9kWXPa4fBsw4gPpfaWLCbnZzh8nfpa6bcY
 v3FBn0EwrcHiROtehvg6LAi8Wo+dpb7L+5FcfxOfe0SgRORorpFMsLjGwWAa/IxMCaHV5aIZevuv
 1V4N43SblI1WRUK0T5opKQlJhFjwkZBEaAq2hCQhpKjLf9eUd8o97vnNlhJFr0ervyppncf7XWOI
 JV3VDxy2eZQKZW5kc3RyZWFtCmVuZG9iagoxNSAwIG9iagoyNDcKZW5kb2JqCjEzIDAgb2JqCjw8
 IC9UeXBlIC9Gb250RGVzY3JpcHRvciAvRm9udE5hbWUgL09KSFZFTitDYWxpYnJpIC9GbGFncyA0
 IC9Gb250QkJveCBbLTUwMyAtMzEzIDEyNDAgMTAyNl0KL0l0YWxpY0FuZ2xlIDAgL0FzY2VudCA5
 NTIgL0Rlc2NlbnQgLTI2OSAvQ2FwSGVpZ2h0IDYzMiAvU3RlbVYgMCAvWEhlaWdodAo0NjQgL0F2
 Z1dpZHRoIDUyMSAvTWF4V2lkdGggMTMyOCAvRm9udEZpbGUyIDE2IDAgUiA+PgplbmRvYmoKMTYg
 MCBvYmoKPDwgL0xlbmd0aCAxNyAwIFIgL0xlbmd0aDEgMTU5NDAgL0ZpbHRlciAvRmxhdGVEZWNv
 ZGUgPj4Kc3RyZWFtCngB1Zt3eFTl1vafvWeSTMqQmZBGhjAThgQwCaETimRIIyGUtIGZ0DJpBAgt
 EHogggiOYkOxI1bUWHYGlIAK2Dsq9g4ezzl6FLseDxry3c9esxB4X9/vj+/6rst3kt/c91pP2U/Z
 ZZzgiuaWehEp2oRBDK5d5Fsq9NdoF8RRu3KFQw9FWr4QIY83LJ23iOIMiDl9XtOaBopHNwlh7Gys
 99VRLH6HjmxEgmJlOLRf46IVqykeLTuIbVpSGywfXY04apFvdfD44iPEjsW+RfVQvMb3w5tjaXN9
 sFzxoLuvxiXohaI7+KLorHcFPsQ4RiQoJmESqrCILLFViJiR6ghhFAp+hAgdNuz28Fu75kaP+1n0
 MumNH/tq/SvSvL3T3/Dbqa628K9NIxGGowd6oV3Yrq4PhIjY/dupU7vDv9Z7ChbqEtIRbphQob6g
 PieyhV19Pqgfi2z1A+FW34e+C30vqO9A30b8FvRN6DHoG9DD0EPQJ6CPC7cwqh+K4aASGM64OkR3
 gbdAiFiInhQRifaKiFWfEvmgDqwA14IQ1D2EsrvQoyIc6sX7whOVSY5OdTObTWwuYtPGZiObDWxa
 2axns47NWjZr2Kxms4rNSjYtbFawWc5mGZulbJawWcxmEZsmNgvZLGAzn00jm3lsGtjUs6ljU8um
 ho2PTTWbuWzmsJnNZhabmWyq2HjZeNjMYDOdjZtNJZsKNuVsytiUspnGZiqbKWwmsylhM4lNMZsi
 NhPZFLIpYJPPJo9NLpsJbFxsctiMZ3Mhm3FsxrIZw2Y0m2w2o9iMZDOCzXA2w9gMZTOEzWA2WWwG
 sclkk8Emnc0FbAayGcCmP5s0Nqls+rFxsunLJoWNg42dTR82yWx6s7GxSWLTi00imwQ28Wzi2MSy
 6ckmho2VjYVNNJsebMxsothEsolgE87GxCaMTSibEDZGNgY2KhuFjQgapZvNaTZdbH5n8xubU2z+
 w+ZXNv9m8wubn9n8xOZHNj+w+Z7Nd2y+ZfMNm5NsvmbzFZt/sfmSzRds/snmH2z+zuZzNn9j8xmb
 E2yOs/mUzSdsPmbzEZsP2XzA5n0277F5l807bN5m8xabN9kcY/MGm9fZvMbmKJtX2bzC5mU2L7F5
 kc0LbJ5n8xybZ9k8w+ZpNk+xeZLNETaH2Rxi8wSbx9k8xuYgmwNsOtnsZ/Mom0fY7GOzl02ATQcb
 jc3DbB5i8yCbB9i0s7mfzX1s7mWzh809bO5mcxebO9ncweZ2NrvZ3MZmF5tb2dzC5mY2N7G5kc0N
 bK5ns5PNdWyuZbODzTVsrmZzFZsr2VzBZjuby9lcxsbP5lI229hsZXMJmy1sLmazmc0mNhexaWOz
 kc0GNq1s1rNZx2YtmzVsVrNZxWYlmxY2K9gsZ9PMZhmbpWyWsFnMZhGbJjYL2SxgM59NI5t5bBrY
 1LOpY1PLpoaNj001m7ls5rCZzWYWm5lsqth42XjYzGAznY2bTSWbCjblbErZTGMzlc1kNiVsJrEp
 ZlPEZiKbQjYFbPLZ5O2Vn5Y71YsDfcbb8Zk50CcOsomiiwJ9xiBqo2gjyYZAnygkWylaT7KOZC3J
 mkDyBFRZHUjOg6wiWUnSQmUrKFpO0kzJZYHkXDRYSrKEZDFVWUTSRLIw0LsANReQzCdpJJlH0hDo
 nY8q9RTVkdSS1JD4SKpJ5pLMoXazKZpFMpOkisRL4iGZQTKdxE1SSVJBUk5SRlJKMo1kKskUkskk
 JSSTArZizKGYpChgm4RoIklhwFaCqCBgmwzJJ8kjyaWyCdTORZJD7caTXEgyjmqOJRlDzUeTZJOM
 IhlJMoI6G04yjHoZSjKEZDB1lkUyiNplkmSQpJNcQDKQZABJf+o6jSSV+uxH4iTpS12nkDionZ2k
 D0kySW8SG0lSIGkqFqsXSWIgaRqiBJJ4SsaRxFKyJ0kMiZXKLCTRlOxBYiaJorJIkgiScCozkYSR
 hAZ6leLoIYFeZRAjiYGSKkUKidBF6SY5rVdRuij6neQ3klNU9h+KfiX5N8kvJD8HEivtncpPgcQK
 yI8U/UDyPcl3VPYtRd+QnCT5msq+IvkXJb8k+YLknyT/oCp/p+hziv5G0WckJ0iOU9mnJJ9Q8mOS
 j0g+JPmAqrxP0Xsk7wYSZmAq7wQSpkPeJnmLkm+SHCN5g+R1qvIayVFKvkryCsnLJC9RlRdJXqDk
 8yTPkTxL8gzJ01TzKYqeJDlCcpjKDpE8QcnHSR4jOUhygKSTau6n6FGSR0j2kewNxOdg0oFA/ExI
 B4lG8jDJQyQPkjxA0k5yfyAed33lPurlXpI9VHYPyd0kd5HcSXIHye0ku0luo852US+3ktxCZTeT
 3ERyI8kN1OB6inaSXEdyLZXtoF6uIbmayq4iuZLkCpLtJJdTzcso8pNcSrKNZCvJJYE4H+a+JRBX
 A7mYZHMgrgHRJpKLAnFuRG2BODxslI2BuJGQDSSt1Hw9tVtHsjYQV4cqa6j5apJVJCtJWkhWkCyn
 rpup+TKSpYG4WvSyhDpbTDUXkTSRLCRZQDKf2jWSzKORNVDzepI6qllLUkPiI6kmmUsyhyY9m0Y2
 i2QmTbqKuvbSgTwkM2i40+lAbuqlkqSCpJykLBDrwsRKA7FyWacFYuUFOzUQuxkyJRCbCZlMVUpI
 JgVi8UFCKaaoiGQiJQsDsRtQVhCI3QrJD8RuhOQFYtsguYGYQsgEEhdJDsn4QAw+FygXUjQuYPUi
 GksyJmCV19FokuyAdSKiUQGrBzIyYK2CjKCy4STDAtYMJIdSzSEBq5zY4IBV3pCySAZR80w6QgZJ
 OnV2AclA6mwASX+SNJLUgFWuUj8SJ/XZl/pMoc4c1IudpA+1SybpTWIjSSLpFbDMRp+JAcscSELA
 MhcSTxJHEkvSkySGGlipgYWS0SQ9SMwkUVQzkmpGUDKcxEQSRhJKNUOoppGSBhKVRCERru7oGrvk
 dHStvSu6zv47/G/gFPgPcr8i92/wC/gZ/IT8j+AHlH2P+DvwLfgGnET+a/AVyv6F+EvwBfgn+EeP
 efa/92i0fw7+Bj4DJ5A7Dv0UfAI+RvwR9EPwAXgfvGdeaH/XPMT+DvRtc5P9LXOa/U1wDP4Nc7r9
 dfAaOIryV5F7xbzI/jL8S/Avwr9gXmB/3jzf/py50f6seZ79GbR9Gv09BZ4Eru4jeD8MDoEnopbZ
 H49qtj8Wtdx+MGqF/QDoBPuRfxQ8grJ9KNuLXAB0AA08HLnG/lDkWvuDkevtD0S22tsjN9jvB/eB
 e8EecA+4OzLTfhf0TnAH2twO3R250H4b/C74W8Et8Dejr5vQ143o6wbkrgc7wXXgWrADXIN2V6O/
 qyKm2q+MmGa/ImKefXvE3fbLI/bYtxhS7Rcbsu2blWz7Jneb+6L2NvdGd6t7Q3urO7JViWy1tZa0
 rmttb/2w1RUTGrHevda9rn2te417lXt1+yr3QfUS0aBucY1zr2xvcRtbYltWtBh+alHaW5T8FmVw
 i6KKFkuLo8UQtcLd7F7e3uwWzaXNbc1as3Gs1ny8WRXNSkRn95G9zbY+hVDX+mazpXCZe4l7afsS
 9+KGRe4FGOD87HnuxvZ57obsOnd9e527NrvG7cuuds/Nnu2e0z7bPSu7yj2zvcrtzfa4Z6D+9OxK
 t7u90l2RXeYuby9zT8ue6p6K/JTsEvfk9hL3pOwid3F7kXtidqG7AJMXvS29Hb0NFjmAqb0xEmFT
 cgfbXLbjtu9sRmHTbEdshpjoJHuSOjC6l5I3rZeypNfGXlf2MkQnvpaouhIHZhRGJ7yW8GnCtwnG
 nq6EgYMKRbwl3hFviJNzi59SKee2Nz4nn3TICH2u9nhnWmF0nBIdZ49TC76NUy4RBsWh4G9IFojB
 hDb7lDh7oeEJ/c9KIUJRrhKV6SWdJlFeoplKZ2rKNi21Qr67yqq00G2acFfN9HQoyhXeDkXNq9Ri
 S8qqKN6yfbtIzi3Rkis8AcPu3cm53hKtTXqXS/fd0gtU8abPWd6yPN3julBYj1u/sxriDltes6jR
 0Up0dHe06orG4KN72Huo8q27h8HVY8iowmiz3azKt26zId5lRkYuZf+o0srC6Eh7pOrOiZwWqboi
 c/IKXZGZgwv/yzz3ynnSkdNXzFmeDrsiXf9F5FVaZIgXSvC7fAVi+QNBLGTJn7+oGurNXY6X3g11
 /+dN/heUKP8LxvgXH2KHwCXimdCtXoy/ZW4Gm8BFoA1sBBtAK1gP1oG1YA1YDVaBlaAFrADLwTKw
 FCwBi8Ei0AQWggVgPmgE80ADqAd1oBbUAB+oBnPBHDAbzAIzQRXwAg+YAaYDN6gEFaAclIFSMA1M
 BVPAZFACJoFiUAQmgkJQAPJBHsgFE4AL5IDx4EIwDowFY8BokA1GgZFgBBgOhoGhYAgYDLLAIJAJ
 MkA6uAAMBANAf5AGUkE/4AR9QQpwADvoA5JBb2ADSaAXSAQJIB7EgVjQE8QAK7CAaNADmEEUiAQR
 IByYQBgIBSHAOKEb7wagAgUIUacgp5wGXeB38Bs4Bf4DfgX/Br+An8FP4EfwA/gefAe+Bd+Ak+Br
 8BX4F/gSfAH+Cf4B/g4+B38Dn4ET4Dj4FHwCPgYfgQ/BB+B98B54F7wD3gZvgTfBMfAGeB28Bo6C
 V8Er4GXwEngRvACeB8+BZ8Ez4GnwFHgSHAGHwSHwBHgcPAYOggOgE+wHj4JHwD6wFwRAB9DAw+Ah
 8CB4ALSD+8F94F6wB9wD7gZ3gTvBHeB2sBvcBnaBW8Et4GZwE7gR3ACuBzvBdeBasANcA64GV4Er
 wRVgO7gcXAb84FKwDWwFl4Atom5Cm3Ix3GawCVwE2sBGsAG0gvVgHVgL1oDVYBVYCVrACrAcNINl
 YClYAhaDRaAJLAQLwHzQCOaBBlAP6kAtqAE+UA3mgjlgNpgFZoIq4AUeMANMB25QCSpAOSgF08BU
 MBmUgEmgGBSBiaAQFIB8kCfq/uK36b/68Lx/9QH+xccn5MeyMx/M5GAT587BP3gK2yXE6R1n/wMo
 USoWiOWiDT+XiO1ihzgsPhQ1YjPcjWK3uEfcJzTxpHhRvHtOq//H4PSakEUiyrBfhIqeQnSf6j55
 +h7QGdLjrMwORD2Njj8y3Zbub87LfXN6R7fldGdojIjQ25rVY+jtR6Wr+xQeuaHC3D1SxupW+Gj9
 SN+H7Tr98Ok950ygVJSJKjFTzBKzRbXwYf51olHMx8osFE1ikVisR4tRNg++AdFc1MLtRfd/1Foi
 loololmsEC1iJX6Wwi8PRrJsmR63iFX4WS3WiLVinVgvWoPvq/TMepSs1bOrUbJBbMTOXCQ26Y6V
 MpvFxWILdm2r2CYuxY79eXTpmVp+cZm4HPt8hbhS/Jnffk7JVeIqcbW4BufDteI6sVPcgPPiZnHL
 ednr9fxNYpe4DeeMbHEdMrfpbqe4XjwunhOPiIfEw+JRfS1rsba0IrwuDfpKL8UarMecN581YlrN
 VWdWawNWQ87bH5z3aqzfprNarAyuo1y9zagpV8cf3AfZS2swwytxFWZG/o95yjWSc7jynHlyi/9b
 Vs5YrtMtWC9eGblmO5G76b9kz65xtt8pbsUVeDve5apKdwc8udt0f3Z+15m6u/WyO8Vd4m7sxR4h
 HStl7kFuj7gX1/b9ol08gJ8//NmOSh8SD+o7p4kOERB7xT7s5KNiv+jU8/9T2cO4d5zfZm+wr8CZ
 Xg6Ig+IxnCGHxBHcaZ7CD2eeQO5wMPuMXovip8TT4hm9lix9CufW87hDvSReFq+I18SziI7q7y8g
 el0cE2+KdxUz3BviS7x3iddDPhc9xAT8o9OD2I1bxBz8/H98hSSJOLG7+9fuVd2/GopEg1KJD5AP
 YJf2icvxzcTiPw6t2EWE8TMRK/Z1/2KYBR3Q9UFI4+k7ur91VV2yZcXy5mVLlyxe1LRwwfzGeQ31
 dTVz58yeNbPK63FXVpSXlU6bOmVyyaTioomFBfl5uRNcOeMvHDd2zOjsUSNHZA3KzBiQltrP2dee
 GGu1RJsjI8JNYaEhRgM+n2cUOAurHVpatWZMcxYVZcrY6UPCd1aiWnMgVXhuHc0h2/lQdE5NF2o2
 nFfTRTVdZ2oqFsc4MS4zw1HgdGiv5jsdnUpVmQd+e77T69BO6n6K7o1pemBGkJKCFo6CxMZ8h6ZU
 Owq0wpWN/oLq/MwMpSMyIs+ZVx+RmSE6IiJhI+G0Ac6lHcqA8Ypu1AEFYzpUYTLLw2qG1AJfnVZa
 5inIt6WkePWcyNP70kLztDC9L8d8DWMWlzk6Mo74L++0iJrq9Kg6Z51vlkcz+NDIbyjw+7dq1nRt
 oDNfG7j280QsYL2W4cwv0NKdGFhJ+ZkDKFpIqsXp8P8sMHjnya8x6rMyvmAmNNXys5CFcopnlklT
 fOwFxoYRYn4pKXIsl3W6RA0Cra3MQ7FD1NgCwpWV7tXUallyhEvi3LKkjUvONK92YmULnAXVwd+V
 jYlaW40jMwM7q/+masZUlDs0Q1p1TW2jVF+935mPGWItRaVHc+XDuHzBxSzoGJyF+r5qTGK+XIYy
 j5blXKrFOnNptZFAJ6kF8ys8ehPKFmixeZqorg220rIK0BanSIFfbowcoOzLWeY5IIZ1H+8Y7rDt
 HSaGC68chxafh01JK/B76ho0e7WtDudng8NjS9FcXiyf1+mp98pdclq0gcdxOLywgXorzO282lwZ
 09bCUk0Oj2ozeOVuIeEoxJszdxwKLFoohXJHc8c5PIpNcDUcJVhDunP6QWBIzStCYyia5hXZUnBy
 66//YUg2mgCGoZnOjMmIQYT8MSY6zp8OjWrLAQ10FNTnnzXAczpFoA8w2Nt/P05VrkVwMTAEk9zO
 IjmHzAwV3oFik6ZinnpK7mKiQxOlDo+z3ul14hxylXrk5si11ve3pMIpv17Vdzt4llSeE1F5NpVp
 IqWk0sOB/OZJK0zX91Vuqx5P1OMzYdF5xcVcjPuOKPX76zqEIVWeyrYORTcheZd5tWnpXqdWk+5M
 kePMzOgwiaiUyuo8XL2FuHM6C31Oh8VR6Pd1drfV+DtcLv/SgurGMbgu/M7iOr+zwjMOm6vfCFpt
 a+VYYkSJUlKZi65UkdvhVLaVdbiUbRVVngMWIRzbKj0BFd81V+d6O/qhzHPAIYRLz6oyK5OyikMG
 sqdyBCa9vu2AS4g2vdSoJ/S4tlMReo4qIaeI2k6Vcha9XkeafiAX/t+J2k4jlbi4ByNyJsq1Ue0B
 wdomlFhkyUGBBwm+/MOY6UXfBLoiQlwmV7grSjWrWFK5JQFkDqJuuCL2RilmxdaBPjEDpPEn6Y5w
 l+2A3hOlDiptqClzbeg9WE0VstpZHeGQNHE3JDgDd5Vnb5RA//o7auTKF24hiY04x/CgKXDUyfNv
 vbfRX+2Vdw8Rj3MVv4qmOMcLTXWOx4hDo7QIZ32uFunMlfkcmc+hfKjMhzlzNSVewWZ34qbrr3bi
 RoxryoM/d3hx+lvk5a2mOjq7uys9Ka/aTnpTcM3PAlUeLTwdD7qQ1EmoN1FSjfREra3WJ8ch3LiX
 yVtPca0XFzt3iCrFWjh6CA/2gBqFeht5vaFRLc41nJB6+zYEWptX86bLg3rmyxE5HBZNFDnHaKFp
 1GdImjxQltcf4xwqr1xU1SJSt0oJx9hEhYcyNoQ4GJ4ockZhURh5rRNFtdUOrDrOkQpcy/SwiJDn
 ITL1uOcb0+p1ImzBQiGnZUiNNEdo4YPQIX6ljxyEDvEb5sWiyMnr0dZgBRzbokViRGlnLWWwAVYH
 RcVyLPjdisHLqk/Kbso6RblzNe79ctD6ocJQrJlTi314ulH7SGSc2dwYfZlSZUr28Qxlw+TMo7Du
 uCV0du9xrpG3OH5lZjjl00+ef8J2ABeq8PrPT2gz0zMzTOdnzXra7zeZ//sGtF4m8xmVvWAitfKx
 BpUnnH6+OQrkA9Y5qUOdihpQRVf/JCceamqqBB90DLh8Uhx1XlkLQy7V72XOP6uELs5Uko9pvXO/
 Zaz8VCIjlOsRAvz6tXnnho1nwkIUF+LDYOogoP+mYWPkfX+BTWvCmYlivYrcEYffYXGOcco3TNWA
 qwFUY5/OXBY4/XHWyYumrdbhqcHJjuUprPYX+nEQR60PzeQ5GDyStjj9nC5xXSi4DrEgchW0tlJH
 tddRjY+mSpknJcWGqxHqaPBpLqdPPgpKcXz8luKRBPH55SkuvDioTQvDg6nBV+9MwQMHOa++rvr+
 4Oh02Qib3+/0a/qNoBCV0X0aLrtiKfhdmu701cuP0Diew1evty3EcPXVkeOzFThxLddjtHLdMS/8
 31+iRr7V+p3obXZ1OlbC6o/xO0b7cQuejaeHMa12ejUeVfKJ5NC32mdDhHUtlpEXHVHF8FRZkS4B
 OZpF6R2zw1L/yMhrUVuSTpVNeq8YWblHK+VG+vUkay1L19SEbBRipJpSjjsb1l/ep7B4IanFWF4X
 Tj2bbO3QVDxeaXv09sWyKW4NtGHUDBn9IaJfYnhI8tOGn0OzbFjTP80LYw8h8HW9MHwhHjDMFg+E
 XID/2kIKP/IVhe+CYqApuEOpwBDMHxaHlRlKB/48FIJvyZYbjuEbJYMIE6PFFDFVXK9tSfc8judJ
 uYgXY5RHHonLzzdlhh1S8tCJA98Xm/Cn5DxXtFE1709KynHuHxG63WAt7lQy9+WEbcdfQnK6Puk6
 mtX1ycmY0VknlayPT3xywvL9UevorGEn3joxBH8Zj00y729C0xHO/U0jDKHbmwzWHNneFd6U41LD
 tjehk8Sc9KSj6Uez0o+mo5v0wUO8ijXFqhPbQw0Liw119h2kjuifNnLYsKHj1RHD05x9e6h6bvjI
 UeMNw4b2UQ2oSZnxqowVw7HfqwzTukLVDc6c6cNC+iRFx5pDQ9TeiTGZ41ItFTNTxw1KDjOEhRpC
 TGEDRuX2LWkq6PtBmDU5Lj45xmSKSY6PS7aGdX0Y0uPUDyE9fsszNv12rSF07KycfoYbIkyqMTS0
 s09irwvGphRPj+5pMUb2tFjjTWEx1qgB+bO6LonrLfvoHRdHfXVNwW5gtwzrsfoZ4iG56h1J/Tu7
 v9hrUaZAv9sbHVSzrr/gQ4TMf7E3UqpqdYWH93T0dOB/A03qVEwuc1uaciRNeT1NSUsL7dWpRAXM
 Zf0hHaGVIudkjtyN2cuasSFZMaNHZ2VZTuhf7Q7FhnSk6R1ENok0Jd6A1mbZfF+TuSxUdhBoQg/Y
 jxy5E/gPcbkZqXJpU/qmjbAOHzksBWsbpyes51nDemOE2dS1I2HgwAS1wWQ2hYTg7XSoEjCZw43G
 cPipqmIyRxgnxthiTPb+xk397aYYW2yMzWo6vSDc0rtnTJIl7PQQk9Umz2u5XiUhsSJJ+OR6HRBx
 tFz4lxL6cumK5YLqywXVlysOy7VPhEeXx3Uq6cEFUbJepSXACuyNLg+VRWemeu4U6fSJ02dnKMGw
 w7ueSRhoiu2b2Csl1qS8joSxJNbWMxwTeMgUFRYSEhZl+u32cGtvOebuU8YNIVZxobhHjnlv/+jo
 2OAu64pd1hXDhn4nd1mPscuxcpf79IkYNGhoIk6KoYmoOzQRFYdaUGtoIqoMlVUsok92ecSg6P7G
 Xn3LernlhufkxCSMzlGy3gpus3UYb3jWMHkN9jivQWKwBU9cXjf9cSb1d8bHx1n5QpK7La+kBKWP
 IWFYmtz+4NoYN5jjksyjkvo7nXGnGx0TequqauppT0y0x5gyksqT+9uTrcqY5JFDhyQq2PGe9l7x
 jhjTxFhcFJHJQ/urx0e3ji3aOen3H8PMcvnMYcb7B/SNSBho73pheG317Kxp7dPUQ2FR8qSJCsM9
 TcGdje5yofiGS0ybVDS9YGp6nq9pfk3z/P8D7tu3wwplbmRzdHJlYW0KZW5kb2JqCjE3IDAgb2Jq
 CjczNzEKZW5kb2JqCjE4IDAgb2JqCihNaWNyb3NvZnQgV29yZCAtIERvY3VtZW50MSkKZW5kb2Jq
 CjE5IDAgb2JqCihNYWMgT1MgWCAxMC4xMy4zIFF1YXJ0eiBQREZDb250ZXh0KQplbmRvYmoKMjAg
 MCBvYmoKKFdvcmQpCmVuZG9iagoyMSAwIG9iagooRDoyMDE4MDcyNjE2MjMzMFowMCcwMCcpCmVu
 ZG9iagoyMiAwIG9iagooKQplbmRvYmoKMjMgMCBvYmoKWyBdCmVuZG9iagoxIDAgb2JqCjw8IC9U
 aXRsZSAxOCAwIFIgL1Byb2R1Y2VyIDE5IDAgUiAvQ3JlYXRvciAyMCAwIFIgL0NyZWF0aW9uRGF0
 ZSAyMSAwIFIgL01vZERhdGUKMjEgMCBSIC9LZXl3b3JkcyAyMiAwIFIgL0FBUEw6S2V5d29yZHMg
 MjMgMCBSID4+CmVuZG9iagp4cmVmCjAgMjQKMDAwMDAwMDAwMCA2NTUzNSBmIAowMDAwMDExNzg2
 IDAwMDAwIG4gCjAwMDAwMDAyNDIgMDAwMDAgbiAKMDAwMDAwMzIxNSAwMDAwMCBuIAowMDAwMDAw
 MDIyIDAwMDAwIG4gCjAwMDAwMDAyMjMgMDAwMDAgbiAKMDAwMDAwMDM0NiAwMDAwMCBuIAowMDAw
 MDAzMTc5IDAwMDAwIG4gCjAwMDAwMDAwMDAgMDAwMDAgbiAKMDAwMDAwMzM0OCAwMDAwMCBuIAow
 MDAwMDAwNDQzIDAwMDAwIG4gCjAwMDAwMDMxNTggMDAwMDAgbiAKMDAwMDAwMzI5OCAwMDAwMCBu
 IAowMDAwMDAzODY1IDAwMDAwIG4gCjAwMDAwMDM1MjIgMDAwMDAgbiAKMDAwMDAwMzg0NSAwMDAw
 MCBuIAowMDAwMDA0MTAxIDAwMDAwIG4gCjAwMDAwMTE1NjMgMDAwMDAgbiAKMDAwMDAxMTU4NCAw
 MDAwMCBuIAowMDAwMDExNjI5IDAwMDAwIG4gCjAwMDAwMTE2ODIgMDAwMDAgbiAKMDAwMDAxMTcw
 NSAwMDAwMCBuIAowMDAwMDExNzQ3IDAwMDAwIG4gCjAwMDAwMTE3NjYgMDAwMDAgbiAKdHJhaWxl
 cgo8PCAvU2l6ZSAyNCAvUm9vdCAxMiAwIFIgL0luZm8gMSAwIFIgL0lEIFsgPDk0NDgwOGRkYzUw
 MjhlNWIzNTdhMzhiNjE4NTlhNDQ0Pgo8OTQ0ODA4ZGRjNTAyOGU1YjM1N2EzOGI2MTg1OWE0NDQ+
 IF0gPj4Kc3RhcnR4cmVmCjExOTMwCiUlRU9GCg==";
                    // Data starts out null, because pdfResult has not been assigned yet.
                    genericResponse.Data = pdfResult;
                    if (pdf != null)
                    {
                        // A JSON mock with codice "105" sets the GENPDF status and reports it.
                        // Other JSON leaves Data null.
                        if (HelperConnector.ValidateJSON(pdf.ToString()))
                        {
                            pdfResult = JsonConvert.DeserializeObject<ResponseJsonDownloadPdfError>(pdf.ToString());
                            var resultError = pdfResult as ResponseJsonDownloadPdfError;
                            if (resultError != null)
                                if (resultError?.status != null)
                                {
                                    if (resultError?.status?.codice == "105")
                                    {
                                        genericResponse.Status = new Models.Rest.Responses.Status();
                                        genericResponse.Status.result = "GENPDF";
                                        genericResponse.Status.code = "-1";
                                        ManagementError("Download Pdf", genericResponse?.Status, cts.IsCancellationRequested, typeRequest);
                                    }
                                }
                        }
                        else
                        {
                            // Non-JSON mocks take their bytes from MockPdf.GetPdfMock.
                            pdfResult = NewLoyalty.Rest.MockPdf.GetPdfMock();
                            if (pdfResult != null)
                                if (pdfResult is byte[])
                                    genericResponse.Data = pdfResult as byte[];
                        }
                    }
                    // Mock mode always returns the envelope, never null.
                    return genericResponse;
                }

                Uri baseUrl = HelperConnector.ConfigureUri(MicroservicesNames.WS, InfoServizio);
                // The values are inserted unescaped. With inputs A, B, C and D the URI becomes
                // base?numFornitura=A&numeroFattura=B&dataEm=C&tipoDocumento=D&canale=M&queryDesc=path.
                var uri = new Uri(string.Format(
                      baseUrl + "?numFornitura={0}&numeroFattura={1}&dataEm={2}&tipoDocumento={3}&canale={4}&queryDesc={5}",
                    /*Valorizzare replacements[0] con il NumeroFornitura, replacements[1] con il NumeroFattura, replacements[2] con
                    la DataEmissione, replacements[3] con TipoDocumento del fatture da stampare*/
                      numFornitura,
                      NumeroFattura,
                      DataEmissione,
                      TipoDocumento,
                      "M",
                      "path"
                        )
                    );

                // As in the other overload, the send uses a default token, so this timer only sets
                // the isTimeout flag read later by ManagementError.
                this.cts.CancelAfter(TimeSpan.FromMilliseconds(ConstantConnector.SOCKET_TIMEOUT));

                var request = new HttpRequestMessage(HttpMethod.Get, uri);

                // A new client for this download, shadowing the shared field and its default
                // headers.
                var _httpClient = new HttpClient();

                Models.AppConfig config = SessionManager.Instance.AppConfig;
                long timeout;
                // A timeoutAPI of 0 falls back to SOCKET_TIMEOUT converted to seconds.
                if (config != null && config.app != null && config.app.timeoutAPI != 0)
                {
                    timeout = config.app.timeoutAPI;
                }
                else
                {
                    timeout = ConstantConnector.SOCKET_TIMEOUT / 1000;
                }

                _httpClient.DefaultRequestHeaders.Clear();
                // Whole seconds from the chosen value become the client Timeout.
                _httpClient.Timeout = new TimeSpan(0, 0, (int)timeout);
                _httpClient.MaxResponseContentBufferSize = ConstantConnector.MaxPDFBufferSize;

                // Add validates the header value, so a malformed token throws into the catch
                // below, which returns null.
                _httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + SessionManager.Instance.Token);
                _httpClient.DefaultRequestHeaders.Add("Transaction-Id", HelperConnector.GetStringForAuthorizationHeader());



                // Only the client Timeout bounds this call.
                HttpResponseMessage response = await _httpClient.SendAsync(request, cancellationToken);
                if (response != null)
                {

                    Logger.Log("");
                    Logger.Log("Request:");
                    Logger.Log(request.ToString());
                    Logger.Log("");

                    Logger.Log("");
                    Logger.Log("Response:");
                    Logger.Log(response.ToString());
                    // Read as text for logging, and then also used for the JSON check below.
                    string json2 = await response.Content.ReadAsStringAsync();
                    Logger.Log(json2);
                    Logger.Log("");

                    // Only 200 can fill Data. Every other status, including 204, sets GENPDF and
                    // reports.
                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.OK:
                            if (json2 != null)
                            {
                                // A 200 JSON body is treated as an error payload. Only codice
                                // "105" produces a reported GENPDF status.
                                if (HelperConnector.ValidateJSON(json2.ToString()))
                                {
                                    pdfResult = JsonConvert.DeserializeObject<ResponseJsonDownloadPdfError>(json2.ToString());
                                    var resError = pdfResult as ResponseJsonDownloadPdfError;
                                    if (resError != null && resError.status != null && resError?.status?.codice == "105")
                                    {
                                        genericResponse.Status = new Models.Rest.Responses.Status();
                                        genericResponse.Status.result = "GENPDF";
                                        genericResponse.Status.code = "-1";
                                        ManagementError("Download Pdf", genericResponse?.Status, cts.IsCancellationRequested, typeRequest);
                                    }
                                }
                                else
                                {

                                    // Non-JSON 200 content is read again as bytes into Data.
                                    pdfResult = await response.Content.ReadAsByteArrayAsync();
                                    if (pdfResult != null)
                                        if (pdfResult is byte[])
                                            genericResponse.Data = pdfResult as byte[];
                                }
                            }

                            break;

                        case HttpStatusCode.NoContent:
                        default:

                            // The failure marker is result GENPDF with code -1. The envelope is
                            // returned, not null.
                            genericResponse.Status = new Models.Rest.Responses.Status();
                            genericResponse.Status.result = "GENPDF";
                            genericResponse.Status.code = "-1";
                            ManagementError("Download Pdf", genericResponse?.Status, cts.IsCancellationRequested, typeRequest);

                            break;
                    }

                }
                // Returns the envelope whether Data or Status was filled. Both stay empty when the
                // response is null.
                return genericResponse;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                ManagementError("Download Pdf", null, cts.IsCancellationRequested, typeRequest);

                // Exceptions return null after reporting with no status.
                return null;
            }
        }

        /// <summary>
        /// Sends a JSON POST, GET or PUT on the shared client and deserialises the reply as T,
        /// returning it only if it is a WebResponse. Failures show errorModel, or ErrorGeneric when
        /// none is given, unless an alert is already visible, and return null. The offline case
        /// instead shows a network alert.
        /// </summary>
        public async Task<WebResponse> WebRequestAsync<T>(HttpMethod httpMethod, string url, object payload, MicroservicesNames microServiceName, ErrorModel errorModel = null)
        {
            try
            {
                // A caller-supplied errorModel is used for every alert in this method except the
                // offline one.
                errorModel = (errorModel == null) ? ErrorModel.ErrorGeneric() : errorModel;
                // A new cts for this call. The CancelAfter below applies it to the POST, GET and
                // PUT sends.
                this.cts = new CancellationTokenSource();

                Logger.Log("####### CHIAMATA AL SERVIZIO : " + url?.ToString());
                InfoServizio = url;

                if (Constants.TYPE_SERVICE_POINTER == IsMock(url))
                {
                    // Mock calls wait a fixed 2000 ms.
                    await Task.Delay(2000);
                    string json = HelperConnector.GetMock(url, ".json");

                    if (json == string.Empty)
                    {
                        if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                        {
                            ServiceBoot.Instance.GetErrorManager.ShowAlert(errorModel);
                        }
                        return null;
                    }

                    var token = JsonConvert.DeserializeObject<T>(json);

                    // A mock whose T is not a WebResponse yields null, with no alert.
                    return (token is WebResponse) ? (token as WebResponse) : null;
                }
                else if (!HelperConnector.CheckNetwork() && Constants.TYPE_SERVICE_POINTER != BasePointerService.Mock)
                {

                    // Unlike the other methods, the network alert is shown without first checking
                    // IsAlertVisible.
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorNetwork());
                    return null;
                }

                // Adds Authorization if needed. Username is not refreshed here, so the client
                // sends whatever value a previous call set, if any.
                SecureHttpHeader(url);

                Uri newUriAddress = HelperConnector.ConfigureUri(microServiceName, url);
                // The body is built for every method, but only POST and PUT send it.
                HttpContent bodyContent = new StringContent(
                                                            JsonConvert.SerializeObject(
                                                                payload,
                                                                Formatting.None,
                                                            new JsonSerializerSettings
                                                            {
                                                                NullValueHandling = NullValueHandling.Ignore,
                                                            }),
                                                            Encoding.UTF8,
                                                            "application/json"
                                                        );

                // Replaces the StringContent type, dropping the charset parameter and leaving
                // plain application/json.
                bodyContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                // Limits the send to SOCKET_TIMEOUT milliseconds, on top of the client Timeout.
                this.cts.CancelAfter(TimeSpan.FromMilliseconds(ConstantConnector.SOCKET_TIMEOUT));

                HttpResponseMessage response = null;
                // Only POST, GET and PUT are sent. Any other HttpMethod leaves response null, so
                // control falls through to the generic alert and null.
                if (httpMethod == HttpMethod.Post) response = await _httpClient.PostAsync(newUriAddress, bodyContent, this.cts.Token);
                else if (httpMethod == HttpMethod.Get) response = await _httpClient.GetAsync(newUriAddress, this.cts.Token);
                else if (httpMethod == HttpMethod.Put) response = await _httpClient.PutAsync(newUriAddress, bodyContent, this.cts.Token);

                if (response != null)
                {
                    var json = await response.Content.ReadAsStringAsync();

                    // A non-2xx status skips parsing and ends in the errorModel alert and a null
                    // return.
                    if (response.IsSuccessStatusCode)
                    {
                        var token = JsonConvert.DeserializeObject<T>(json);

                        // T must be a WebResponse type. Otherwise the cast gives null, the call
                        // throws, and the catch turns that into the errorModel alert and a null
                        // return.
                        if (!(token as WebResponse).IsResponseWebServiceSuccess())
                        {
                            if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                            {
                                ServiceBoot.Instance.GetErrorManager.ShowAlert(errorModel);
                            }
                        }

                        // A reply that is not successful is still returned to the caller after the
                        // alert.
                        return (token is WebResponse) ? (token as WebResponse) : null;
                    }

                }
            }
            catch (Exception ex)
            {
                // Exceptions, including cancellation by the CancelAfter timer, are only logged
                // here. The alert below reports them.
                Logger.Log(ex);
            }

            // Reached after an exception, a non-2xx status, a null response or an unsupported
            // method.
            if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(errorModel);
            }
            return null;
        }

        /// <summary>
        /// Appends each pair to path, using "?" before the first and "&amp;" before the rest. Empty
        /// listParams leaves path unchanged, and keys and values are not escaped.
        /// </summary>
        public void AddParams(Dictionary<string, string> listParams, ref string path)
        {
            var i = 0;
            foreach (KeyValuePair<String, String> entry in listParams)
            {
                path = path + (i == 0 ? "?" : "&");
                path = path + entry.Key + "=" + entry.Value;
                i++;
            }
        }

        /// <summary>
        /// Builds the shared client, pinned or standard, then sets its timeout, buffer limit and
        /// fixed default headers. Any exception is only logged, which can leave the client partly
        /// configured.
        /// </summary>
        void SetHttpClient()
        {
            try
            {
                if (Constants.IsPinningSSLEnabled)
                {
                    InizializeHttpClientForPinning();
                }
                else
                {
                    InizializeStandardHttClient();
                }

                // Accept is cleared before application/json is added below, so the client ends up
                // with a single Accept value.
                this._httpClient.DefaultRequestHeaders.Accept.Clear();

                Models.AppConfig config = SessionManager.Instance.AppConfig;
                // A timeoutAPI of 0 means "not configured" and falls back to 40000 ms, in seconds.
                if (config != null && config.app != null && config.app.timeoutAPI != 0)
                {
                    // timeoutAPI is used as seconds when it is non-zero.
                    TIMEOUT = config.app.timeoutAPI;
                }
                else
                {
                    TIMEOUT = ConstantConnector.SOCKET_TIMEOUT / 1000;
                }

                // TIMEOUT is cast to int seconds, for example 40 from SOCKET_TIMEOUT 40000 / 1000.
                this._httpClient.Timeout = new TimeSpan(0, 0, (int)TIMEOUT);

                // 2147483647 is int.MaxValue bytes, the largest buffer HttpClient accepts.
                this._httpClient.MaxResponseContentBufferSize = 2147483647;

                // The value is generated once per client, so every call through this client sends
                // the same Transaction-Id until the client is rebuilt.
                this._httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Transaction-Id", HelperConnector.GetStringForAuthorizationHeader());



                this._httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                this._httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                // A freshly built client never has Authorization, so the flag starts false and
                // SecureHttpHeader adds the header on the first call that needs a token.
                this._httpClientSecureHeader = false;
                this._httpClient.DefaultRequestHeaders.TryAddWithoutValidation("SOURCECHANNEL", ConstantConnector.APP);
                this._httpClient.DefaultRequestHeaders.TryAddWithoutValidation("CHANNELKEY", Constants.ChannelKey);

                // The device's IP address is read once per client and sent on every call as
                // client_ip.
                string clientIp = ServiceBoot.Instance.GetDevice.GetIpAddress();

                this._httpClient.DefaultRequestHeaders.TryAddWithoutValidation("client_ip", clientIp);


                // DISSERVICEKEY is sent only when DisserviceProd is on or the session is
                // whitelisted. The Prod pointer uses the PROD key, and every other pointer uses
                // the default key.
                if (Constants.DisserviceProd || SessionManager.Instance.IsWhiteListed)
                {
                    String DisserviceKey = Constants.TYPE_SERVICE_POINTER.Equals(BasePointerService.Prod) ? Constants.DISSERVICE_KEY_PROD : Constants.DISSERVICE_KEY_DEFAULT;
                    this._httpClient.DefaultRequestHeaders.TryAddWithoutValidation("DISSERVICEKEY", DisserviceKey);
                }



            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Uses a NativeMessageHandler that pins the public keys from CertificateValidation and
        /// does not accept arbitrary server certificates. Response caching is disabled.
        /// </summary>
        private void InizializeHttpClientForPinning()
        {

            var handler = new NativeMessageHandler(false, new TLSConfig()
            {
                Pins = CertificateValidation.GetListPublicKeysForPinningRest(),
                DangerousAcceptAnyServerCertificateValidator = false,
            });

            handler.DisableCaching = true;

            this._httpClient = new HttpClient(handler);

        }

        /// <summary>
        /// On iOS the native handler uses cookies, gzip/deflate decompression and redirects, with
        /// caching off, and is wrapped in HttpLoggingHandler. Every other OS gets a default
        /// HttpClient.
        /// </summary>
        private void InizializeStandardHttClient()
        {
            if (ServiceBoot.Instance.GetDevice.OS == Constants.iOS)
            {
                this._handler = new NativeMessageHandler();
                this._handler.UseCookies = true;
                this._handler.DisableCaching = true;
                this._handler.AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate;

                this._handler.AllowAutoRedirect = true;

                this._httpClient = new HttpClient(new HttpLoggingHandler(this._handler));
            }
            else
            {
                this._httpClient = new HttpClient();
            }
        }



        /// <summary>
        /// Drops only the singleton reference, without disposing this client. The next Instance
        /// access builds a new client with fresh default headers.
        /// </summary>
        public void ResetTokenForSuperUser()
        {
            instance = null;
        }

        /// <summary>
        /// Removes Authorization and clears the flag, so the next SecureHttpHeader call adds the
        /// header again with the current session token.
        /// </summary>
        public void SetDefaultRequestHeader()
        {
            this._httpClientSecureHeader = false;
            this._httpClient.DefaultRequestHeaders.Remove("Authorization");
        }


        /// <summary>
        /// On v3/loginstrong it clears the stored token and the header. Otherwise it adds "Bearer "
        /// plus the token once per client, and only for urls that NeedsToken accepts. Because of
        /// the flag, a token changed later is not sent until SetDefaultRequestHeader or a client
        /// rebuild clears it.
        /// </summary>
        void SecureHttpHeader(string url)
        {

            try
            {
                // url.Equals throws on a null url. The catch only logs it, and the NeedsToken
                // check below still runs.
                if (url.Equals("v3/loginstrong"))
                {
                    this._httpClientSecureHeader = false;
                    // Clearing the token here also blocks the condition below, so the login call
                    // itself goes out without Authorization.
                    SessionManager.Instance.Token = string.Empty;
                    this._httpClient.DefaultRequestHeaders.Remove("Authorization");
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }

            // All three conditions must hold. For example, with the flag false, a url that needs a
            // token and a non-empty token, the header is added and the flag becomes true.
            if (!this._httpClientSecureHeader && HelperConnector.NeedsToken(url) && !string.IsNullOrEmpty(SessionManager.Instance.Token))
            {
                this._httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "Bearer " + SessionManager.Instance.Token);

                this._httpClientSecureHeader = true;
            }
        }

        /// <summary>
        /// Removes any earlier Username value before adding the current one, so the client never
        /// carries two values. When no username is set, a fixed placeholder text is sent.
        /// </summary>
        private void AddUsernameHttpHeader()
        {
            try
            {
                this._httpClient.DefaultRequestHeaders.Remove("Username");
                this._httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Username", SessionManager.Instance.Username != null ? SessionManager.Instance.Username : "Username ancora non valorizzato.");
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Each call adds one more callback to the current cts, which cancels every pending request
        /// on the shared client when that token fires. It returns whether cancellation has already
        /// been requested, and returns false when there is no cts.
        /// </summary>
        public bool CancellationTask()
        {
            if (this.cts != null)
            {
                this.cts.Token.Register(delegate
                {
                    Logger.Log("TimeOut");
                    this._httpClient.CancelPendingRequests();
                });
                return this.cts.IsCancellationRequested;
            }
            return false;
        }

        /// <summary>
        /// Turns a failed call into an ErrorModel through ErrorModel.ManagementResponse and decides
        /// whether to show it. It skips log endpoints and status codes "0" or "000", and on a
        /// session-expired code it resets the session and the connector.
        /// </summary>
        public void ManagementError(string nameService, NewLoyalty.Models.Rest.Responses.Status Status = null, bool isTimeout = false, TypeRequest typeRequest = TypeRequest.AutomaticShowAlert, HttpResponseMessage response = null)
        {
            // Case-insensitive suffix match: a service name such as "api/V1/LOG" becomes
            // "api/v1/log", ends with "v1/log" and produces no alert.
            if (nameService != null && nameService.ToLower().EndsWith("v1/log".ToLower()))
            {
                return;
            }

            if (Status != null && Status.code != null)
            {
                // Codes "0" and "000" count as success, so a call with either code never shows an
                // error.
                if (Status.code == "0" || Status.code == "000")
                {
                    return;
                }
            }
            ErrorModel errorModel = ErrorModel.ManagementResponse(nameService, Status, isTimeout);
            // Manual request types stay silent, except for session expiry, which is always shown.
            if (typeRequest == TypeRequest.AutomaticShowAlert || errorModel.cod == CodServiceError.ERROR_SESSION_EXPIRED)
            {

                // When an alert is already visible, the error is only logged, so at most one alert
                // is on screen at a time.
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(errorModel);

                    GWLogInteractor.TragetLogging("Popup Errore " + errorModel.cod.ToString() + " " + nameService);
                }
                else
                {
                    GWLogInteractor.TragetLogging("Errore Servizio " + errorModel.cod.ToString() + " " + nameService);
                }
            }
            // The HTTP status code and reason are logged whenever a response is passed, whether or
            // not an alert was shown.
            if (response != null)
            {
                GWLogInteractor.TragetLogging("Status code del servizio " + nameService + ": " + response.StatusCode.ToString() + " - " + response.ReasonPhrase);
            }

            // After session expiry the session is reset and the client disposed, so the next
            // Instance access starts with a new client that has no Authorization header.
            if (errorModel.cod == CodServiceError.ERROR_SESSION_EXPIRED)
            {
                SessionManager.Instance.ResetSession();
                InvalidateConnector();
            }
        }
    }
}
