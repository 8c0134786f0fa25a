/*
 * Holds three nullable ids; any of them may be absent when no matching record exists.
 */
namespace ELRALIN.Model
{
    public class AwardingOrganisationCentresIdByNameWithAOCentre
    {
        public int? AwardingOrganisationDetailId { set; get; }
        public int? CentreId { set; get; }        
        public int? ELRALINSchoolId { set; get; }        
    }
}
