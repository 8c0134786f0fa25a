/*
 * Holds one entry record read from an EDI file. It covers candidate identity and status, centre
 * and candidate numbers, optional alternative numbers and a documentation group. Twelve numbered
 * pairs of option entry code and indicator follow. Every field is kept as raw text, including the
 * date of birth, so no parsing or validation happens at this level.
 */
namespace ELRALIN.Model
{
    public class EntryEdiSYVIFENDataModel
    {
        public string DataType { get; set; }

        public string RecordType { get; set; }

        public string CandidateStatus { get; set; }

        public string CentreNumber { get; set; }

        public string CandidateNumber { get; set; }

        public string CandidateName { get; set; }

        public string Sex { get; set; }

        /// <summary>
        /// The date of birth stays a string, so it keeps whatever format the source record used.
        /// </summary>
        public string DateOfBirth { get; set; }

        public string CandidateIdentifier { get; set; }

        public string PupilNumber { get; set; }

        public string UniqueLearnerNumber { get; set; }

        public string Qualifier { get; set; }

        public string OptionalCentreNumber { get; set; }

        public string OptionalCandidateNumber { get; set; }

        public string DocumentationGroup { get; set; }

        /// <summary>
        /// The twelve pairs are separate numbered properties rather than a collection, so code that
        /// walks them has to name each one, from 1 to 12.
        /// </summary>
        public string OptionEntryCode1 { get; set; }

        public string OptionEntryIndicator1 { get; set; }

        public string OptionEntryCode2 { get; set; }

        public string OptionEntryIndicator2 { get; set; }

        public string OptionEntryCode3 { get; set; }

        public string OptionEntryIndicator3 { get; set; }

        public string OptionEntryCode4 { get; set; }

        public string OptionEntryIndicator4 { get; set; }

        public string OptionEntryCode5 { get; set; }

        public string OptionEntryIndicator5 { get; set; }

        public string OptionEntryCode6 { get; set; }

        public string OptionEntryIndicator6 { get; set; }

        public string OptionEntryCode7 { get; set; }

        public string OptionEntryIndicator7 { get; set; }

        public string OptionEntryCode8 { get; set; }

        public string OptionEntryIndicator8 { get; set; }

        public string OptionEntryCode9 { get; set; }

        public string OptionEntryIndicator9 { get; set; }

        public string OptionEntryCode10 { get; set; }

        public string OptionEntryIndicator10 { get; set; }

        public string OptionEntryCode11 { get; set; }

        public string OptionEntryIndicator11 { get; set; }

        public string OptionEntryCode12 { get; set; }

        public string OptionEntryIndicator12 { get; set; }
    }
}
