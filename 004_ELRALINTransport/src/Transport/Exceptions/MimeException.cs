/*
 * Exception for MIME problems, with its message formatted from a composite format and arguments
 * using the invariant culture. It has no GetError.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace ELRALIN.Transport.Transport.Exceptions
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public sealed class MimeException : Exception
    {
		public MimeException(string format, params object[] args)
			: base(string.Format(CultureInfo.InvariantCulture, format, args))
		{
		}
    }
}
