/*
 * Exception for an HTTP status code the caller does not handle; the message ends with the enum
 * name, for example "NotFound" for 404.
 */
using System;
using System.Net;
using System.Diagnostics.CodeAnalysis;

namespace ELRALIN.Transport.Transport.Exceptions
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class HttpStatusUnhandledException : Exception
    {
        public HttpStatusUnhandledException(HttpStatusCode stat)
            : base("the http status code was unhandled: " + stat.ToString())
        {
        }
    }
}
