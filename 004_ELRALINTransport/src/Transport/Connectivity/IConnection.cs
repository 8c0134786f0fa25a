/*
 * IResponse adds the status code and redirect location to the read-only body and headers of
 * IConnection. IRequest instead leaves the content type and length settable for the body being
 * written.
 */
using System.IO;
using System.Net;

namespace ELRALIN.Transport.Transport.Connectivity
{
    /// <summary>
    /// One side of an HTTP exchange: its body and headers.
    /// </summary>
    public interface IConnection
    {
        Stream ContentStream { get; }

        long ContentLength { get; }

        string ContentType { get; }
    }
}

namespace ELRALIN.Transport.Transport
{
    public interface IRequest
    {
        string ContentType { get; set; }

        long ContentLength { get; set; }

        Stream ContentStream { get; }
    }

    public interface IResponse : Connectivity.IConnection
    {
        HttpStatusCode StatusCode { get; }

        string RedirectLocation { get; }
    }
}
