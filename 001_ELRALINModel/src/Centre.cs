/*
 * Holds a centre's id, its school, its link to an awarding organisation, and both of its centre
 * numbers.
 */
namespace ELRALIN.Model
{
    public class Centre
    {
        public int CentreId { set; get; }
        public int ELRALINSchoolId { set; get; }
        public int AwardingOrganisationCentreId { set; get; }
        public string CentreNumber { set; get; }
        public string AOAssignCentreNumber { set; get; }
    }
}
