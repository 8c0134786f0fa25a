/*
 * Parses an exam data file name into a type letter, a five-character centre number, a two-digit
 * awarding body id and a two-digit sequence after ".X", e.g. "a1234501.x07". A name that doesn't
 * match leaves every part unset rather than throwing. Only data types named in
 * ElectronicDataInterchangeFileType are upper-cased and marked IsAllowedToSend. Equality and
 * hashing depend on the file name alone. FileType is a separate XML-serializable settings shape
 * not used by this parsing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using ELRALIN.Framework.TransactionInformation;

namespace ELRALIN.Framework.Data
{
    public class ExamFile
    {
        public override int GetHashCode()
        {
            // FileName is set only when the name matched, so hashing expects a parsed name; equal
            // file names give equal hashes, consistent with Equals.
            return FileName.GetHashCode();
        }

        [Serializable]
        public class InvalidExamFileFileNameException : Exception
        {
            public InvalidExamFileFileNameException(string fileName) :
                base( "The filename '" + fileName + "' is not a valid exam filename")
            {
            }
        }

        public string FileName { get; private set; }
        public string DataType { get; private set; }
        public string AwardingBodyId { get; private set; }
        public string CentreNumber { get; private set; }
        public int SequenceNumber { get; private set; }
        public string EdiService { get; private set; }
        public bool ShouldHoldFiles { get; private set; }
        public bool IsAllowedToSend { get; private set; }

        public ExamFile(string fileName)
        {
            // Directories are dropped, e.g. "out/A1234501.X02" is parsed as "A1234501.X02"; a null
            // path or one ending in a separator throws below.
            string justFileName = Path.GetFileName(fileName);

            if (string.IsNullOrEmpty(justFileName))
            {
                throw new InvalidExamFileFileNameException(justFileName);
            }

            var r1 = new Regex(@"^(?<DataType>[ACDEFLMORSUXZacdeflmorsuxz]{1})(?<CentreNumber>[0-9A-Za-z]{5})(?<AwardingBodyID>[0-9]{2})\." +
                                          @"[Xx](?<SequenceNumber>[0-9]{2})$", RegexOptions.IgnoreCase);
            Match m = r1.Match(justFileName);
            
            // A failed match has length 0; then no exception is thrown and every property keeps
            // its default, with IsAllowedToSend false.
            if (m.Length != 0)
            {
                FileName = justFileName;
                var groups = m.Groups;
                if (!String.IsNullOrEmpty(groups["CentreNumber"].ToString()))
                {
                    // Upper-cased, so "9094b" is stored as "9094B".
                    CentreNumber = groups["CentreNumber"].ToString().ToUpperInvariant();
                }

                if (!String.IsNullOrEmpty(groups["AwardingBodyID"].ToString()))
                {
                    AwardingBodyId = groups["AwardingBodyID"].ToString();
                }
                else
                {
                    AwardingBodyId = "0";
                }

                if (!String.IsNullOrEmpty(groups["SequenceNumber"].ToString()))
                {
                    // The two digits are read as a number, so "07" becomes 7.
                    SequenceNumber = Convert.ToInt32(groups["SequenceNumber"].ToString(), CultureInfo.InvariantCulture);
                }

                if (!String.IsNullOrEmpty(groups["DataType"].ToString()))
                {
                    DataType = groups["DataType"].ToString();
                    // Enum.IsDefined on a string compares member names case-sensitively, hence the
                    // upper-casing. "a" becomes "A" and is allowed, while "c" stays lowercase and
                    // IsAllowedToSend stays false.
                    if (Enum.IsDefined(typeof(ElectronicDataInterchangeFileType), DataType.ToUpperInvariant()))
                    {
                        DataType = DataType.ToUpperInvariant();                        
                        IsAllowedToSend = true;
                    }
                }
                else
                {
                    DataType = null;
                }
                ShouldHoldFiles = false;
                EdiService = EdiActions.EdiService;
            }
        }

        /// <summary>
        /// Uses the same pattern as the constructor without building an instance; Regex.IsMatch
        /// throws ArgumentNullException when the path is null.
        /// </summary>
        public static bool IsValidExamDataFileName(string fileName)
        {
            string justFileName = Path.GetFileName(fileName);

            var r1 = new Regex(@"^(?<DataType>[ACDEFLMORSUXZacdeflmorsuxz]{1})(?<CentreNumber>[0-9A-Za-z]{5})(?<AwardingBodyID>[0-9]{2})\." +
                                          @"[Xx](?<SequenceNumber>[0-9]{2})$", RegexOptions.IgnoreCase);

            return r1.IsMatch(justFileName);
        }

        /// <summary>
        /// Settings shape for XML serialization: Expression holds a compiled Regex that is excluded
        /// from XML, while the pattern text travels in Regex.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class FileType
        {
            public FileType()
            {
            }
            
            [XmlIgnore]
            public Regex Expression { get; set; }
            
            [XmlElement(ElementName = "Name")]
            public string Name { get; set; }
            
            public string Regex { get; set; }
            
            public string EdiService { get; set; }
            
            public string AwardingBodyId { get; set; }
            
            public string DataType { get; set; }
            
            public bool ShouldHoldFiles { get; set; }

            [XmlElement(ElementName = "AllowedFileType")]
            public string[] AllowedFileType { get; set; }
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            var rhs = obj as ExamFile;

            if(rhs == null)
            {
                return false;
            }

            // Compares file names ordinally, so two instances built from non-matching names both
            // have a null FileName and are equal.
            return rhs.FileName == FileName;
        }
    }
}
