/*
 * Plain record pairing a school's id, establishment id and name with its LA id and name.
 */
namespace ELRALIN.Model
{
    public class ELRALINSchool
    {
        public int ELRALINSchoolId { get; set; }

        public string EstablishmentId { get; set; }

        public string EstablishmentName { get; set; }

        public string LAId { get; set; }

        public string LAName { get; set; }
    }
}
