/*
 * Describes one row in a list of awarding organisation centres, with certificate expiry, last
 * change, status and message.
 */
using System;
using ELRALIN.Global;

namespace ELRALIN.Model
{
    public class AwardingOrganisationCentresSelectModel
    {
        public string AONumber { set; get; }
        public string Name { set; get; }
        public string CentreNumber { set; get; }
        public DateTime CertificateExpiredDate { set; get; }
        private DateTime lastModifiedDate;
        /// <summary>
        /// Each read passes the stored value through the ToUKDateTime extension, while the setter
        /// stores the value unchanged, so what is read back is the converted value.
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
        public string Status { set; get; }
        public string Message { set; get; }       
    }
}
