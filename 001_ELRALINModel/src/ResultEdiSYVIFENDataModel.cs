namespace ELRALIN.Model
{
    /// <summary>
    /// One results record read from a SYVIFEN EDI file; all fields are kept as raw strings.
    /// </summary>
    public class ResultEdiSYVIFENDataModel
    {
        public string DataType { get; set; }

        public string RecordType { get; set; }

        public string CentreNumber { get; set; }

        public string CandidateNumber { get; set; }

        public string UniqueCandidateIdentifier { get; set; }

        public string UniqueLearnerNumber { get; set; }

        public string EntryCode { get; set; }

        public string ResultsCode { get; set; }

        public string ResultType { get; set; }

        /// <summary>
        /// The raw grades text of the record, unsplit.
        /// </summary>
        public string Grades { get; set; }
    }
}
