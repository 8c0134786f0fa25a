/*
 * Pairs an awarding-organisation centre identifier with a school identifier.
 */
namespace ELRALIN.Model.SubmitRequest
{
    public class AwardingOrganisationRequest
    {
        public int AwardingOrganisationCentreId { get; set; }
        
        public int ELRALINSchoolId { get; set; }
    }
}
