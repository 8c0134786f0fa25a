/*
 * Sets up one POST HttpWebRequest to a SOAP endpoint and exposes it through thin IRequest and
 * IResponse wrappers. Callers set ContentType and ContentLength on Request and write its
 * ContentStream before reading Response, which sends the request and wraps the reply. Each
 * property access builds a new wrapper around the same underlying request.
 */
using System;
using System.Net;
using ELRALIN.Transport.Transport.Connectivity;
using System.IO;

namespace ELRALIN.Transport.Transport.LightClient
{
    public class HttpConnection
    {
        HttpWebRequest req;

        public HttpConnection(string endpoint)
        {
            // A malformed or relative endpoint makes the Uri constructor throw UriFormatException.
            Uri endpointUri = new Uri(endpoint);
            this.req = (HttpWebRequest)HttpWebRequest.Create(endpointUri);
            req.Timeout = Options.HttpTimeout;
            // With write buffering off the body is streamed, so ContentLength has to be set before
            // ContentStream is first taken.
            req.AllowWriteStreamBuffering = false;
            // Redirects are not followed; a 3xx status reaches the caller, who can read the target
            // from RedirectLocation.
            req.AllowAutoRedirect = false;
            // The body is sent at once instead of waiting for a 100 Continue reply.
            req.ServicePoint.Expect100Continue = false;
            req.Method = "POST";
            req.KeepAlive = false;
            // The SOAPAction value includes its own double quotes.
            req.Headers.Add("SOAPAction", "\"ebms\"");
            req.ProtocolVersion = HttpVersion.Version11;
        }

        public IRequest Request
        {
            get
            {
                return new HttpRequest(this.req);
            }
        }

        public IResponse Response
        {
            get
            {
                HttpWebResponse res = null;
                // GetResponse throws WebException for error statuses such as 4xx and 5xx; the
                // exception is rethrown unchanged.
                try { res = (HttpWebResponse)this.req.GetResponse(); return new HttpResponse(res); }
                catch { if (res != null) res.Dispose(); throw; }
            }
        }
    }
    public sealed class HttpRequest : IRequest, IConnection
    {
        HttpWebRequest request;

        internal HttpRequest(HttpWebRequest request)
        {
            this.request = request;
        }

        public string ContentType
        {
            get { return request.ContentType; }
            set { request.ContentType = value; }
        }

        public long ContentLength
        {
            get { return request.ContentLength; }
            set { request.ContentLength = value; }
        }

        public Stream ContentStream
        {
            // Each access calls GetRequestStream; headers can no longer change after the first
            // call.
            get { return request.GetRequestStream(); }
        }
    }
    public sealed class HttpResponse : IResponse, IConnection
    {
        HttpWebResponse hwr;
        internal HttpResponse(HttpWebResponse webResponse)
        {
            this.hwr = webResponse;
        }

        public HttpStatusCode StatusCode
        {
            get { return hwr.StatusCode; }
        }

        public Stream ContentStream
        {
            get { return hwr.GetResponseStream(); }
        }

        public long ContentLength
        {
            get { return hwr.ContentLength; }
        }
        public string ContentType
        {
            get { return hwr.ContentType; }
        }

        public string RedirectLocation
        {
            get
            {
                // Null when the response has no Location header.
                return hwr.Headers["Location"];
            }
        }
    }
}
