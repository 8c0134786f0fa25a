/*
 * Carries feedback text for a school's awarding-organisation centre request.
 */
namespace ELRALIN.Model.SubmitRequest
{
    public class ELRALINRequestSubmit
    {
        public int AwardingOrganisationCentreId { get; set; }

        public string Feedback { get; set; }
        
        public int ELRALINSchoolId { get; set; }
    }
}
