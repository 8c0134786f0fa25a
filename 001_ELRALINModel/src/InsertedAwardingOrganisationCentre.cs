/*
 * Reports one inserted record by name, whether it is a centre, and its assigned number.
 */
namespace ELRALIN.Model
{
    public class InsertedAwardingOrganisationCentre
    {
        public string Name { set; get; }
        public bool IsCentre { set; get; }
        public string AOAssignNumber { set; get; }
    }
}
