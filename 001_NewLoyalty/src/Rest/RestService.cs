/*
 * Lazily creates one shared service and forwards card requests to BackgroundRequest, passing the
 * caller's success and error handlers through unchanged. Any object type other than CARD only
 * writes a log line and sends nothing.
 */
using System;
using NewLoyalty.Enumerators;
using NewLoyalty.Forniture.Model;
using System.Threading.Tasks;
using NewLoyalty.Proxy;

namespace NewLoyalty.Rest
{
    public sealed class RestService
    {
        /// <summary>
        /// The _ instance.
        /// </summary>
        private static RestService _Instance;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static RestService Instance
        {
            get
            {
                // The instance is built on the first read of this property, and every later read
                // returns that same object.
                if (null == _Instance)
                {
                    _Instance = new NewLoyalty.Rest.RestService();
                }

                return _Instance;
            }
        }

        /// <summary>
        /// Requests the card.
        /// </summary>
        public void GetRequest(EnumObjectType type, TypeRequest typeRequest, EventHandler eventHandler, EventHandler errorHandler)
        {
            if (type == EnumObjectType.CARD)
            {
				// The continuation body is empty, so the returned CardResponse is not used here
				// and results can reach the caller only through the handlers.
				BackgroundRequest.Instance.RequestCard(typeRequest, eventHandler, errorHandler).ContinueWith((Task<CardResponse> arg) =>
				{
					
				});
            }
            else
            {
                NewLoyalty.Utils.Logger.Log("can't create request, unknown type " + type.ToString());
            }
        }
	}
}
