/*
 * Carries a school id with status and expiry message strings for that school's awarding
 * organisation centres.
 */
using ELRALIN.Global;

namespace ELRALIN.Model
{
    public class AwardingOrganisationCentresModel
    {
        public int ELRALINSchoolId { set; get; }
        public string ActiveStatus { set; get; }
        public string ExpireStatus { set; get; }
        public string ExpireMessage { set; get; }
        public string ToExpireMessage { set; get; }
    }
}
