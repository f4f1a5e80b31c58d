/*
 * A WebClient that sets a fixed timeout on each request it creates.
 */
using System;
using System.Net;

namespace Dorrano.CustomLayouts
{
    internal class HelperWebClient: WebClient
    {
        protected override WebRequest GetWebRequest(Uri uri)
        {
            var lWebRequest = base.GetWebRequest(uri);
            // The timeout is in milliseconds, so a request gives up after 15 seconds.
            lWebRequest.Timeout = 15000; 
            return lWebRequest;
        }
    }
}
