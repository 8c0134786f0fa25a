/*
 * General exception whose message is formatted from a composite format and arguments with the
 * invariant culture. It has no GetError and maps to no ebMS error.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace ELRALIN.Transport.Transport.Exceptions
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class IllegalStateException : Exception
    {
		public IllegalStateException(string format, params object[] args)
			: base(string.Format(CultureInfo.InvariantCulture, format, args))
		{
		}
    }
}
