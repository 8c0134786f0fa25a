/*
 * Describes one EDI transaction for a school: its identifiers, centre, awarding organisation,
 * timestamp and file name, plus the error texts from the transaction, response and signal steps.
 * FeedbackDetails joins those texts into one message.
 */
using System;
using System.Resources;
using ELRALIN.Global;
using ELRALIN.Resources;

namespace ELRALIN.Model
{
    public class EdiNotifications
    {
        private DateTime transactionDate;

        public int SchoolId { get; set; }

        public int ELRALINTransactionId { get; set; }

        public string CentreNumber { get; set; }

        public string AwardingOrganisation { get; set; }

        public DateTime TransactionDate
        {
            get
            {
                // The value is stored as it was set and is passed through ToUKDateTime on every
                // read, not on write.
                return transactionDate.ToUKDateTime();
            }

            set
            {
                transactionDate = value;
            }
        }

        public string TransactionName { get; set; }

        public string FileName { get; set; }

        public int? ELRALINTransactionRequestId { get; set; }

        public int? ELRALINTransactionResponseEnvelopeEdiId { get; set; }

        public string TransactionError { get; set; }

        public string ResponseError { get; set; }
        
        public string SignalError { get; set; }

        public string TransactionResponseStatus { get; set; }

        public string FeedbackDetails
        {
            get
            {
                // Null error strings join as empty. The redirect text is added only when the
                // status is exactly "TemporaryRedirect", with case counting. RemovedEdiFile is
                // appended last only when both ids are null. For example, TransactionError "X"
                // with that status and both ids null gives "X", then TemporaryRedirect, then
                // RemovedEdiFile.
                return ELRALINTransactionRequestId == null && ELRALINTransactionResponseEnvelopeEdiId == null ? TransactionError + ResponseError + SignalError + (this.TransactionResponseStatus == "TemporaryRedirect" ? Resource.TemporaryRedirect : string.Empty) + Resource.RemovedEdiFile : TransactionError + ResponseError + SignalError + (this.TransactionResponseStatus == "TemporaryRedirect" ? Resource.TemporaryRedirect : string.Empty);
            }
        }
    }
}
