/*
 * Links a school identifier to an awarding-organisation detail identifier.
 */
namespace ELRALIN.Model
{
    public class SchoolAwardingOrganizationDetail
    {
        public int ELRALINSchoolId { get; set; }

        public int AwardingOrganisationDetailId { get; set; }
    }
}
