using System;
using ELRALIN.Global;
using ELRALIN.Resources;

namespace ELRALIN.Model
{
    /// <summary>
    /// One row of the transaction log, with its feedback text and flags for display.
    /// </summary>
    public class ELRALINTransactionLog
    {
        /// <summary>
        /// Held exactly as assigned; the conversion to UK time happens on every read.
        /// </summary>
        private DateTime transactionDate;

        public int SchoolId { get; set; }

        public int ELRALINTransactionId { get; set; }

        public int? ELRALINTransactionRequestId { get; set; }

        public int? ELRALINTransactionMessageId { get; set; }

        public string CentreNumber { get; set; }

        public string AwardingOrganisation { get; set; }

        public DateTime TransactionDate
        {
            get
            {
                // Reading and then writing this property back converts the value again, so copy
                // the backing value, not this property.
                return transactionDate.ToUKDateTime();

            }
            set
            {
                transactionDate = value;
            }
        }

        public string TransactionName { get; set; }

        public string MessageGuid { get; set; }

        public string FileName { get; set; }

        public long? Sequence { get; set; }

        public string Feedback { get; set; }

        /// <summary>
        /// Gets the feedback details.
        /// Special handling for product catalogue 
        /// as there will be no feedback message in case of success.
        /// </summary>
        /// <value>The feedback details.</value>
        public string FeedbackDetails
        {
            get
            {
                // Special handling for product catalogue
                if (this.TransactionName == "ProcessRequestProductCatalogue" && this.Feedback == "Receipt")
                {
                    return Resource.RPCSuccessful;
                }
                else if (this.TransactionName == "ProcessRequestProductCatalogue")
                {
                    return string.Empty;
                }
                else
                {
                    // For other transactions a null or false IsFeedbackMessage gives null rather
                    // than empty, so views must accept both.
                    if (this.IsFeedbackMessage!=null && this.IsFeedbackMessage.Value == true)
                    {
                        return Feedback;
                    }
                }

                return null;
            }
        }

        public bool? IsFeedbackMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is red code feedback.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is red code feedback; otherwise, <c>false</c>.
        /// </value>
        public bool? IsRedCodeFeedback { get; set; }

    }
}
