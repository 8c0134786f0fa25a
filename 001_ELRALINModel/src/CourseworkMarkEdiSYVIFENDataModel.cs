/*
 * Holds one coursework mark record read from an EDI file. Every field, including the mark or grade
 * and its status, is kept as raw text, and the previous centre, candidate and series fields tie
 * the record to earlier data.
 */
namespace ELRALIN.Model
{
    public class CourseworkMarkEdiSYVIFENDataModel
    {
        public string DataType { get; set; }
        public string RecordType { get; set; }
        public string CentreNumber { get; set; }
        public string CandidateNumber { get; set; }
        public string ComponentCode { get; set; }
        public string MarkGradeStatus { get; set; }
        public string MarkGrade { get; set; }
        public string PreviousCentreNumber { get; set; }
        public string PreviousCandidateNumber { get; set; }
        public string PreviousSeries { get; set; }
    }
}
