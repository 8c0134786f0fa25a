/*
 * Holds one forecast grade record read from an EDI file: a centre, candidate and entry code with
 * two grades, all as raw text.
 */
namespace ELRALIN.Model
{
    public class ForecastGradeEdiSYVIFENDataModel
    {
        public string DataType { get; set; }
        public string RecordType { get; set; }
        public string CentreNumber { get; set; }
        public string CandidateNumber { get; set; }
        public string EntryCode { get; set; }
        public string FirstGrade { get; set; }
        public string SecondGrade { get; set; }
    }
}
