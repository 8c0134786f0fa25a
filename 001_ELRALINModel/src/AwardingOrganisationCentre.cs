/*
 * Links a school and a centre to one awarding organisation detail record. It carries nullable
 * outgoing and incoming sequence counters and the centre's certificate bytes, password, expiry and
 * file name.
 */
using System;

namespace ELRALIN.Model
{
    public class AwardingOrganisationCentre
    {
        public int ELRALINSchoolId { set; get; }
        public int AwardingOrganisationDetailId { set; get; }
        public int CentreId { set; get; }
        public int? OutgoingSequence { set; get; }
        public int? IncomingSequence { set; get; }
        public byte[] AOCentreCertificate { set; get; }
        public string CertificatePassword { set; get; }
        public DateTime? CertificateExpiryDate { set; get; }
        public string CertificateFileName { set; get; }
    }
}
