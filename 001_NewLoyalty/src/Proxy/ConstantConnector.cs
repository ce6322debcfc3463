/*
 * Shared string and numeric constants for the HTTP layer: content types, header names, buffer
 * limits, a timeout and the mock resource prefix.
 */
namespace NewLoyalty.Proxy
{
    public static class ConstantConnector
    {
        public const string ApplicationUrlencoded = "application/x-www-form-urlencoded";
        public const string ApplicationJson = "application/json";
        public const string ApplicationPdf = "application/pdf";
        public const int MaxBufferSize = 600000;
        public const int MaxPDFBufferSize = int.MaxValue;
        public const long SOCKET_TIMEOUT = 40000;
        public const string SOURCECHANNEL = "SOURCECHANNEL";
        public const string CHANNELKEY = "CHANNELKEY";
        public const string AUTHORIZATION = "Authorization";
        /// <summary>
        /// Ends with a space so a token can be appended directly after it.
        /// </summary>
        public const string BEARER = "Bearer ";
        public const string DISSERVICEKEY = "DISSERVICEKEY";
        public const string ID_DISPOSITIVO = "ID_DISPOSITIVO";
        public const string DEVICE = "DEVICE";
        public const string APP_VER = "APP_VER";
        public const string OS = "OS";
        public const string Transaction_Id = "Transaction-Id";
        public const string NOME_DISPOSITIVO = "nomeDispositivo";
        public const string OSMOBILE = "osmobile";
        public const string CONTENT_TYPE = "Content-Type";
        public const string ACCEPT = "Accept";
        /// <summary>
        /// Prefix of embedded mock resource names in GetMock; "v1/list" maps to
        /// "NewLoyalty.Rest.Mock.v1_list.json".
        /// </summary>
        public const string PATH_FILE_MOCK = "NewLoyalty.Rest.Mock.";
        /// <summary>
        /// Header names that PrepareRequestInGet fills with a fresh GUID and the session SID.
        /// </summary>
        public const string TID = "tid";
        public const string SID = "sid";
        public const string X_EH_TOKEN = "X-EH-TOKEN";
        public const string CLIENT_IP = "client_ip";
        public const string USERNAME_LOG = "Username";
        public const string PAGE = "PAGE";
        public const string CHANNEL_VALUE_APP = "M";
        public const string QUERY_STRING_VALUE = "path";
        /// <summary>
        /// Static readonly rather than const, so its value is read at run time instead of being
        /// copied into callers at compile time.
        /// </summary>
        public static readonly string APP = "APP";
    }
}
