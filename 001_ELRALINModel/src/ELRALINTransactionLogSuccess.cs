/*
 * Serializable row for one successful transaction. It holds the centre number, awarding
 * organisation, outgoing sequence, transaction and file names, and message guid, with the request,
 * school and centre ids. OutgoingSequence is nullable, so a row may have no sequence.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ELRALIN.Global;

namespace ELRALIN.Model
{
    [Serializable]
    public class ELRALINTransactionLogSuccess
    {
        private DateTime lastModifiedDate;

        public string CentreNumber { get; set; }

        public string AwardingOrganisation { get; set; }

        public long? OutgoingSequence { get; set; }

        /// <summary>
        /// The backing field keeps the value exactly as set; ToUKDateTime is applied on each read.
        /// </summary>
        public DateTime LastModifiedDate
        {
            get
            {
                return lastModifiedDate.ToUKDateTime();
            }
            set
            {
                lastModifiedDate = value;
            }
        }

        public string TransactionName { get; set; }

        public string FileName { get; set; }

        public string ELRALINMessageGuid { get; set; }

        public int ELRALINTransactionRequestId { get; set; }

        public int SchoolId { get; set; }

        public int AwardingOrganisationCentreId { get; set; }
    }
}
