/*
 * Joins a centre, its awarding organisation and its endpoint with the centre certificate, its
 * password and the link id.
 */
namespace ELRALIN.Model
{
    public class AwardingOrganisationCentresWithCentreAODetail
    {
        public string AONumber { set; get; }
        public string AOName { set; get; }
        public string CentreNumber { set; get; }
        public string EndPoint { set; get; }
        public byte[] AOCentreCertificate { set; get; }
        public string CertificatePassword { set; get; }
        public string AOAssignCentreNumber { set; get; }
        public int AwardingOrganisationCentreId { set; get; }
    }
}
