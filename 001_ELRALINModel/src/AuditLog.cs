/*
 * Serializable audit entry recording the screen, description, school, user name and role. The
 * stored timestamp is converted by ToUKDateTime each time LastModifiedDate is read.
 */
using System;
using ELRALIN.Global;


namespace ELRALIN.Model
{
    [Serializable]
    public class AuditLog
    {
        private DateTime lastModifiedDate;

        public int InformationLogId { get; set; }

        /// <summary>
        /// The setter keeps the value unchanged in the backing field; only the getter applies
        /// ToUKDateTime.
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
        public string SchoolName { get; set; }
        public string UserName { get; set; }
        public string ELRALINRoleType { get; set; }
    }

}
