/*
 * Returns a centre's certificate bytes and password, its centre number, the number its awarding
 * organisation assigned, and the centre link id.
 */
namespace ELRALIN.Model
{
    public class AwardingOrganisationCentresByUniqueKeyWithAOCentre
    {        
        public byte[] AOCentreCertificate { set; get; }
        public string CertificatePassword { set; get; }        
        public string AOAssignCentreNumber { set; get; }
        public string CentreNumber { set; get; }
        public int AwardingOrganisationCentreId { set; get; }
    }
}
