/*
 * Grid row for submitted requests: centre and awarding-organisation numbers, a name, an identifier
 * type and value, feedback text, the transaction type and a last-modified time.
 */
using ELRALIN.Global;
using System;

namespace ELRALIN.Model.SubmitRequest
{
    public class ELRALINRequestSubmitGridModel
    {
        private DateTime lastModifiedDate;
        public DateTime LastModifiedDate
        {
            get
            {
                // The value is stored as set, and each read passes it through ToUKDateTime before
                // returning it.
                return lastModifiedDate.ToUKDateTime();
            }

            set
            {
                lastModifiedDate = value;
            }
        }

        public string CentreNumber { get; set; }

        public string Name { get; set; }

        public string AONumber { get; set; }

        public string IdentifierType { get; set; }

        public string IdentifierValue { get; set; }

        public string Feedback { get; set; }

        public string TransactionType { get; set; }
    }
}
