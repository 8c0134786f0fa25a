/*
 * Carries one centre certificate, with its password, expiry and file name, together with tables of
 * centre numbers and awarding body ids for a school.
 */
using System;

namespace ELRALIN.Model
{
    public class AwardingOrganisationCentreCertificate
    {
        public int ELRALINSchoolId { set; get; }        
        public System.Data.DataTable CentreNumberList { set; get; }
        public System.Data.DataTable AwardingBodyIdList { set; get; }        
        public byte[] AOCentreCertificate { set; get; }
        public string CertificatePassword { set; get; }
        public DateTime? CertificateExpiryDate { set; get; }
        public string CertificateFileName { set; get; }
    }
}
