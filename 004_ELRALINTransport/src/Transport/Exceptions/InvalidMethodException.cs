/*
 * Exception for a request whose method is not supported. It keeps the request's method, address
 * and MIME headers for handlers, but builds its message from the method alone.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using ELRALIN.Transport.Utility;

namespace ELRALIN.Transport.Transport.Exceptions
{
	[Serializable]
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class InvalidMethodException : Exception
	{
		public InvalidMethodException(string method, string address, CanonMime canonMime)
			: base(string.Format(CultureInfo.InvariantCulture, "The requested method ({0}) is not supported", method))
		{
			Method = method;
			Address = address;
			MimeHeaders = canonMime;
		}

		/// <summary>
		/// Leaves Address and MimeHeaders null.
		/// </summary>
		public InvalidMethodException(string method)
            : this(method, null, null)
		{
		}

		public string Method { get; private set; }
		public string Address { get; private set; }
		public CanonMime MimeHeaders { get; private set; }

		#region Overrides of Exception

		/// <summary>
		/// Only non-null Method and Address are written. MimeHeaders is never added to the
		/// serialized data.
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			if(Method != null)
			{
				info.AddValue("Method", Method);
			}
			if(Address != null)
			{
				info.AddValue("Address", Address);
			}
		}

		#endregion
	}
}
