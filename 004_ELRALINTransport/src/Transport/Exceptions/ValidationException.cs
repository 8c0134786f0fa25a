/*
 * Signals that the security of a message, or of one named part, could not be verified. GetError
 * reports it as an EBMS:0101 FailedAuthentication error that carries this exception's message as
 * detail.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ELRALIN.Transport.Transport.Exceptions;
using ELRALIN.Transport.Transport.Messages;
using ELRALIN.Transport.Utility;

namespace ELRALIN.Transport.Transport.Exceptions
{
	[Serializable]
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class ValidationException : As4Exception
	{
		/// <summary>
		/// Adds Part to the serialized data after the base fields; the null check on info skips
		/// only this step.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			if (info != null)
			{
				info.AddValue("Part", Part);
			}
		}

		public string Part { get; private set; }

		public ValidationException(string messageId, string part)
			: base(messageId, "Unable to verify security of message")
		{
			Part = part;
		}

		/// <summary>
		/// Example: part "body" with expected bytes {1,2,3} and actual {4,5,6} gives "Hash values
		/// for body did not match - Expected: 'AQID',Actual: 'BAUG'". Null arrays make
		/// Convert.ToBase64String throw.
		/// </summary>
		public ValidationException(string messageId, string part, byte[] expected, byte[] actual)
			: base(
				messageId, 
				string.Format(CultureInfo.InvariantCulture,
					 "Hash values for {2} did not match - Expected: '{0}',Actual: '{1}'",
					 Convert.ToBase64String(expected), 
					 Convert.ToBase64String(actual),
					 part))
		{
			Part = part;
		}

		public override Error GetError()
		{
			Error error = ErrorFactory.FailedAuthentication(RefToMessageInError);
			error.ErrorDetail = Message;
			return error;
		}
	}
}
