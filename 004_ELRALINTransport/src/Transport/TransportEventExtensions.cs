/*
 * Turns a TransportState value's name into display text by replacing each underscore with a space.
 */
using ELRALIN.Transport.Transport.Exceptions;

namespace ELRALIN.Transport.Transport
{
	public static class TransportEventExtensions
	{
		public static string Format(this TransportState state)
		{
			return state.ToString().Replace('_', ' ');
		}
	}
}
