/*
 * Exception types for awarding body setup errors. Each one builds its message in the constructor
 * call: a missing endpoint for a set of ids, an id that is already registered, an id that is not
 * configured, and a centre number that is not allowed. The two list-based messages are built by
 * static helpers, because base constructor arguments must be computed before the instance exists.
 */
namespace ELRALIN.ClientFramework.Exceptions
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Text;
	using System.Linq;

	[Serializable]
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class NoEndpointException : Exception
	{
		///<summary>
		///Constructor foR no endpoint exception
		///</summary>
		public NoEndpointException(ICollection<int> ids)
          : base(mkmsg(ids))
        {
        }

        private static string mkmsg(ICollection<int> ids)
        {
            StringBuilder sb = new StringBuilder("No awarding body was found for this access key; please configure a custom awarding body with ");
            // The wording depends on how many ids there are. With none, the message asks
            // generically for the relevant IDs; with one, it names it; with more, it lists them
            // all.
            switch (ids.Count)
            {
                case 0: sb.Append("the relevent IDs"); break;
                case 1: sb.AppendFormat("the following ID: {0}", ids.First()); break;
                default:
                    string tmp = "";
                    foreach (int id in ids) tmp += id + ", ";
                    // Each id is followed by ", " and the last two characters are then cut off, so
                    // ids 3 and 7 give "3, 7".
                    tmp = tmp.Substring(0, tmp.Length - 2);
                    sb.AppendFormat("one or all of the following IDs: {0}", tmp); break;
            }
            return sb.ToString();
        }
	}

	[Serializable]
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class AwardingBodyRegisteredException : Exception
	{
		///<summary>
		///awarding body registration
		///</summary>
		public AwardingBodyRegisteredException(int id)
          : base(string.Format(System.Globalization.CultureInfo.InvariantCulture, "The awarding body for ID={0} is already registered", id))
        {
        }
	}

	[Serializable]
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class ABRegistrationException : Exception
	{
		///<summary>
		///Awarding body registration
		///</summary>
		public ABRegistrationException(int awardingBody)
          : base(string.Format(System.Globalization.CultureInfo.InvariantCulture, "The awarding body with ID {0} is not configured", awardingBody))
        {
        }
	}

    /// <summary>
    /// Exception to be thrown if centre is not registered to ab
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class CentreRegException : Exception
    {
        /// <summary>
        /// centre reg exception
        /// </summary>
        public CentreRegException(string centreNumber, ICollection<string> allowedCentreNumbers)
            : base(mkmsg(centreNumber, allowedCentreNumbers))
        {
        }

        private static string mkmsg(string centreNumber, ICollection<string> allowedCentreNumbers)
        {
            // The cast requires the collection to actually be an IList<string>. The message also
            // needs at least one allowed centre number, since l[0] is read unconditionally.
            IList<string> l = (IList<string>)allowedCentreNumbers;

            var sb = new StringBuilder();

            // The first allowed number is written here; the loop then appends the rest with ", ",
            // so ["A","B"] gives "A, B.".
            sb.AppendFormat("Centre {0} is not configured to this awarding body. Allowed centre numbers are: {1}", centreNumber, l[0]);

            for (int i = 1; i < l.Count; i++)
                sb.AppendFormat(", {0}", l[i]);

            sb.Append(".");

            return sb.ToString();
        }
    }
}
