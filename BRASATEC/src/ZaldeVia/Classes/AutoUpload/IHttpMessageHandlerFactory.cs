/*
 * Obsolete factory whose single Create method hands back an HttpMessageHandler.
 */
using System;
using System.Net.Http;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload
{
    [Obsolete]
    public interface IHttpMessageHandlerFactory
    {
        HttpMessageHandler Create();
    }
}
