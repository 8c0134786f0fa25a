/*
 * Plain record tying a transaction id and file name to a centre id and a school id.
 */
namespace ELRALIN.Model
{
    public class ELRALINTransactionEdi
    {
        public int ELRALINTransactionId { get; set; }

        public string FileName { get; set; }

        public int AwardingOrganisationCentreId { get; set; }

        public int SchoolId { get; set; }
    }
}
