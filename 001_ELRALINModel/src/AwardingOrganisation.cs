/*
 * Holds the stored details of one awarding organisation: its two identifiers, number, name,
 * service endpoint, a certificate as raw bytes, and contact details.
 */
namespace ELRALIN.Model
{
    public class AwardingOrganisation
    {        
        public int AwardingOrganisationDetailId { set; get; }
        public int AwardingOrganisationId { set; get; }
        public string AONumber { set; get; }
        public string Name { set; get; }
        public string EndPoint { set; get; }
        public byte[] MisCertificate { set; get; }
        public string ContactEmail { set; get; }
        public string Description { set; get; }
        public string PhoneNumber { set; get; }
    }
}
