/*
 * Each Create call returns a new HttpClientHandler whose proxy is the process-wide
 * WebRequest.DefaultWebProxy.
 */
using System.Net;
using System.Net.Http;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload
{
    [System.Obsolete]
    public class ProxyHttpClientHandlerFactory : IHttpMessageHandlerFactory
    {
        public HttpMessageHandler Create()
        {
            return new HttpClientHandler
            {
                Proxy = WebRequest.DefaultWebProxy
            };
        }
    }
}
