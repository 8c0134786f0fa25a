/*
 * Serializable error entry naming the centre, awarding organisation, screen and description. Its
 * timestamp is shown through ToUKDateTime.
 */
using System;
using ELRALIN.Global;

namespace ELRALIN.Model
{
    [Serializable]
    public class ErrorLog
    {
        private DateTime lastModifiedDate;

        public int ErrorLogId { get; set; }

        public string Centre { get; set; }

        public string AwardingOrganization { get; set; }

        /// <summary>
        /// The raw value is stored as set; the getter converts it with ToUKDateTime on every read.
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

        public string Screen { get; set; }

        public string Description { get; set; }
    }
}
