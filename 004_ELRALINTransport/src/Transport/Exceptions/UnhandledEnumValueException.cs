/*
 * Plain exception whose message is formatted from a composite format and arguments with the
 * invariant culture. It derives from Exception and has no GetError.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace ELRALIN.Transport.Transport.Exceptions
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public sealed class UnhandledEnumValueException : Exception
    {
		public UnhandledEnumValueException(string format, params object[] args)
			: base(string.Format(CultureInfo.InvariantCulture, format, args))
		{
		}
    }
}
