/*
 * Stores and deletes EDI file records through the data layer and turns stored EDI text into grid
 * rows. Received result files are read from the stored response bytes; entry, forecast grade and
 * coursework mark files are read from the request envelope's message stream. Each converter splits
 * the text into lines, keeps only lines whose second character is "5", cuts and trims fixed-width
 * fields, and the public methods wrap the list with its count in a SmartGridResult. A missing
 * envelope or blank text gives an empty grid with a count of zero.
 */
#region using...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ELRALIN.DataLayer;
using ELRALIN.Model;
using ELRALIN.Resources;
using ELRALIN.Global;

#endregion

namespace ELRALIN.Business
{
    public static class EdiFileInformations
    {
        #region Public Method

        /// <summary>
        /// Insert EDI file information
        /// </summary>
        /// <param name="ediFileInformation">A model of EDI with information and EDI file</param>
        /// <returns>Identity column value</returns>
        public static int InsertEdiFileInformation(EdiFileInformation ediFileInformation)
        {
            // Null is rejected here. The data layer's return value, the new identity, is passed
            // back unchanged.
            if (ediFileInformation == null)
            {
                throw new ArgumentNullException("ediFileInformation");
            }

            return DataLayer.EdiFileInformations.InsertEdiFileInformation(ediFileInformation);
        }

        /// <summary>
        /// Delete the requested EDI file information along with EDI file
        /// </summary>
        /// <param name="ediFileInformationId">Identity column value</param>
        public static void DeleteEdiFileInformation(int ediFileInformationId, bool endPointIssue)
        {
            // Both arguments, including the endPointIssue flag, go to the data layer as they are.
            DataLayer.EdiFileInformations.DeleteEdiFileInformation(ediFileInformationId, endPointIssue);
        }

        /// <summary>
        /// Deleting the old EdiFileInformation entries
        /// </summary>        
        public static void DeleteEdiFileInformationLongTime()
        {
            // No cutoff is passed, so which entries count as old is decided entirely by the data
            // layer.
            DataLayer.EdiFileInformations.DeleteEdiFileInformationLongTime();
        }

        /// <summary>
        /// By default it will extract the result info
        /// </summary>
        public static SmartGridResult<ResultEdiSYVIFENDataModel> GetReceivedEdiFileDetails(int schoolId, int transactionResponseEnvelopeEdiId)
        {
            // Starts as an empty list, so a missing record still yields an empty grid rather than
            // null.
            IEnumerable<ResultEdiSYVIFENDataModel> resultEdiFileContents = new List<ResultEdiSYVIFENDataModel>();
            var transactionResponseEnvelopeEdi = DataLayer.ELRALINTransactionLogs.GetReceivedEdiFileDetails(schoolId, transactionResponseEnvelopeEdiId);
            if (transactionResponseEnvelopeEdi != null)
            {
                // StreamReader decodes the stored bytes with its default UTF-8 reading, which also
                // honours a byte order mark.
                using (MemoryStream ms = new MemoryStream(transactionResponseEnvelopeEdi.Data))
                {
                    StreamReader ediFileReader = new StreamReader(ms);
                    resultEdiFileContents = ConvertEdiResultFileContentIntoSyvifenEdiResultDataModel(ediFileReader.ReadToEnd());
                }
            }

            // The grid total is the number of parsed type-5 lines, not the number of lines in the
            // file.
            return new SmartGridResult<ResultEdiSYVIFENDataModel>(resultEdiFileContents.AsQueryable(),
                resultEdiFileContents.Count());
        }

        /// <summary>
        /// For Converting EDI file to SYVIFEN edi result datamodel
        /// </summary>
        private static IEnumerable<ResultEdiSYVIFENDataModel> ConvertEdiResultFileContentIntoSyvifenEdiResultDataModel(string ediResultFileContect)
        {
            var ediResultDetails = new List<ResultEdiSYVIFENDataModel>();
            if (!string.IsNullOrWhiteSpace(ediResultFileContect))
            {
                ResultEdiSYVIFENDataModel ediResultDetail;
                // Splitting on both separators handles LF and CRLF endings, and RemoveEmptyEntries
                // drops blank lines. Any remaining line shorter than two characters makes the
                // record-type check throw ArgumentOutOfRangeException.
                string[] ediFileRecords = ediResultFileContect.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                const int len = 1;
                foreach (string record in ediFileRecords)
                {
                    // Only type-5 lines are parsed; lines of other record types are skipped. A
                    // type-5 line needs at least 62 characters, because the last field, grades,
                    // spans offsets 47 to 61; a shorter line throws.
                    if (record.Substring(1, len).Trim() == "5")
                    {
                        ediResultDetail = new ResultEdiSYVIFENDataModel();

                        // Field offsets are: data type 0, record type 1, centre 2-6, candidate
                        // 7-10, unique candidate identifier 11-23, learner number 24-33, entry
                        // code 34-39, results code 40-45, result type 46, grades 47-61. Each slice
                        // is trimmed, so space-padded fields come back without padding.
                        ediResultDetail.DataType = record.Substring(0, 1).Trim();
                        ediResultDetail.RecordType = record.Substring(1, 1).Trim();
                        ediResultDetail.CentreNumber = record.Substring(2, 5).Trim();
                        ediResultDetail.CandidateNumber = record.Substring(7, 4).Trim();
                        ediResultDetail.UniqueCandidateIdentifier = record.Substring(11, 13).Trim();
                        ediResultDetail.UniqueLearnerNumber = record.Substring(24, 10).Trim();
                        ediResultDetail.EntryCode = record.Substring(34, 6).Trim();
                        ediResultDetail.ResultsCode = record.Substring(40, 6).Trim();
                        ediResultDetail.ResultType = record.Substring(46, 1).Trim();
                        ediResultDetail.Grades = record.Substring(47, 15).Trim();
                        ediResultDetails.Add(ediResultDetail);
                    }
                }
            }
            // Blank input returns an empty list, never null, so callers can use Count() and
            // AsQueryable() without a null check.
            return ediResultDetails;
        }

        /// <summary>
        /// Download edi file by passing the request id
        /// </summary>
        public static ELRALINTransactionResponseEnvelopeEdi DownloadReceivedEdiFile(int schoolId, int transactionResponseEnvelopeEdiId)
        {
            return DataLayer.ELRALINTransactionLogs.GetReceivedEdiFileDetails(schoolId, transactionResponseEnvelopeEdiId);
        }
        #endregion

        #region Entry

        /// <summary>
        /// Returns the message stream from the request envelope, or null when no envelope matches
        /// the school and request ids.
        /// </summary>
        public static Stream DownloadEntryEdiFile(int schoolId, int transactionRequestId)
        {
            var transactionRequestEnvelope = DataLayer.ELRALINTransactionRequests.GetTransactionRequestEnvelope(schoolId, transactionRequestId);
            if (transactionRequestEnvelope != null)
            {
                return ELRALINTransactionRequests.GetMessageFromEnvelope(transactionRequestEnvelope);
            }
            return null;
        }

        public static SmartGridResult<EntryEdiSYVIFENDataModel> GetEntryEdiFileDetails(int schoolId, int transactionRequestId)
        {


            // Same flow as the received-file grid, except the text comes from the request envelope
            // rather than stored bytes.
            IEnumerable<EntryEdiSYVIFENDataModel> ediFileEntryDetails = new List<EntryEdiSYVIFENDataModel>();
            StreamReader ediEntryFileReader = null;
            var transactionRequestEnvelope = DataLayer.ELRALINTransactionRequests.GetTransactionRequestEnvelope(schoolId, transactionRequestId);
            if (transactionRequestEnvelope != null)
            {
                // The reader consumes the whole message before parsing, using default UTF-8
                // decoding.
                ediEntryFileReader = new StreamReader(ELRALINTransactionRequests.GetMessageFromEnvelope(transactionRequestEnvelope));
                ediFileEntryDetails = ConvertEdiEntryFileContentIntoSyvifenEdiEntryDataModel(ediEntryFileReader.ReadToEnd());
            }

            return new SmartGridResult<EntryEdiSYVIFENDataModel>(ediFileEntryDetails.AsQueryable(),
                ediFileEntryDetails.Count());
        }

        /// <summary>
        /// For Converting EDI file to SYVIFEN edi entry datamodel
        /// </summary>
        private static IEnumerable<EntryEdiSYVIFENDataModel> ConvertEdiEntryFileContentIntoSyvifenEdiEntryDataModel(string ediEntryFileContect)
        {
            var ediEntryDetails = new List<EntryEdiSYVIFENDataModel>();
            if (!string.IsNullOrWhiteSpace(ediEntryFileContect))
            {
                EntryEdiSYVIFENDataModel ediEntryDetail;
                // Same line splitting as the results parser, so LF and CRLF files both work and
                // blank lines are dropped.
                string[] ediFileRecords = ediEntryFileContect.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                // index walks each record from left to right and is reset to 0 for every type-5
                // line. Each read is followed by advancing index by that field's width, so
                // changing one width shifts every later field.
                int index = 0;
                const int len = 1;
                foreach (string record in ediFileRecords)
                {
                    // len is 1, so this tests the single character at offset 1, the record type. A
                    // type-5 entry line needs at least 192 characters: fields through the
                    // documentation group end at offset 107, and twelve 7-character option pairs
                    // follow (108 + 12 × 7 = 192).
                    if (record.Substring(len, len).Trim() == "5")
                    {
                        ediEntryDetail = new EntryEdiSYVIFENDataModel();
                        index = 0;
                        ediEntryDetail.DataType = record.Substring(index, len).Trim();
                        index += len;
                        ediEntryDetail.RecordType = record.Substring(index, len).Trim();
                        index += len;
                        ediEntryDetail.CandidateStatus = record.Substring(index, len).Trim();
                        index += len;
                        ediEntryDetail.CentreNumber = record.Substring(index, 5).Trim();
                        index += 5;
                        ediEntryDetail.CandidateNumber = record.Substring(index, 4).Trim();
                        index += 4;
                        ediEntryDetail.CandidateName = record.Substring(index, 40).Trim();
                        index += 40;
                        ediEntryDetail.Sex = record.Substring(index, len).Trim();
                        index += len;

                        // The six-character date is split into pairs joined by slashes, so 010203
                        // becomes 01/02/03. Because the slice is trimmed first, a blank or partly
                        // blank date leaves fewer than six characters and the pair Substring calls
                        // throw.
                        ediEntryDetail.DateOfBirth = record.Substring(index, 6).Trim();
                        ediEntryDetail.DateOfBirth = ediEntryDetail.DateOfBirth.Substring(0, 2) + "/" + ediEntryDetail.DateOfBirth.Substring(2, 2) + "/" + ediEntryDetail.DateOfBirth.Substring(4, 2);

                        index += 6;
                        ediEntryDetail.CandidateIdentifier = record.Substring(index, 13).Trim();
                        index += 13;
                        ediEntryDetail.PupilNumber = record.Substring(index, 13).Trim();
                        index += 13;
                        ediEntryDetail.UniqueLearnerNumber = record.Substring(index, 10).Trim();
                        index += 10;
                        ediEntryDetail.Qualifier = record.Substring(index, len).Trim();
                        index += len;
                        ediEntryDetail.OptionalCentreNumber = record.Substring(index, 5).Trim();
                        index += 5;
                        ediEntryDetail.OptionalCandidateNumber = record.Substring(index, 4).Trim();
                        index += 4;


                        // The documentation group sits at offsets 105-107. Option pair n then
                        // starts at 108 + 7 × (n - 1), with a six-character entry code followed by
                        // a one-character indicator; pair 12 begins at 185, with its indicator at
                        // 191.
                        ediEntryDetail.DocumentationGroup = record.Substring(index, 3).Trim();
                        index += 3;
                        ediEntryDetail.OptionEntryCode1 = record.Substring(index, 6).Trim();
                        index += 6;
                        ediEntryDetail.OptionEntryIndicator1 = record.Substring(index, len).Trim();
                        index += len;
                        ediEntryDetail.OptionEntryCode2 = record.Substring(index, 6).Trim();
                        index += 6;
                        ediEntryDetail.OptionEntryIndicator2 = record.Substring(index, len).Trim();
                        index += len;
                        ediEntryDetail.OptionEntryCode3 = record.Substring(index, 6).Trim();
                        index += 6;
                        ediEntryDetail.OptionEntryIndicator3 = record.Substring(index, len).Trim();
                        index += len;
                        ediEntryDetail.OptionEntryCode4 = record.Substring(index, 6).Trim();
                        index += 6;
                        ediEntryDetail.OptionEntryIndicator4 = record.Substring(index, len).Trim();
                        index += len;
                        ediEntryDetail.OptionEntryCode5 = record.Substring(index, 6).Trim();
                        index += 6;
                        ediEntryDetail.OptionEntryIndicator5 = record.Substring(index, len).Trim();
                        index += len;
                        ediEntryDetail.OptionEntryCode6 = record.Substring(index, 6).Trim();
                        index += 6;
                        ediEntryDetail.OptionEntryIndicator6 = record.Substring(index, len).Trim();
                        index += len;
                        ediEntryDetail.OptionEntryCode7 = record.Substring(index, 6).Trim();
                        index += 6;
                        ediEntryDetail.OptionEntryIndicator7 = record.Substring(index, len).Trim();
                        index += len;
                        ediEntryDetail.OptionEntryCode8 = record.Substring(index, 6).Trim();
                        index += 6;
                        ediEntryDetail.OptionEntryIndicator8 = record.Substring(index, len).Trim();
                        index += len;
                        ediEntryDetail.OptionEntryCode9 = record.Substring(index, 6).Trim();
                        index += 6;
                        ediEntryDetail.OptionEntryIndicator9 = record.Substring(index, len).Trim();
                        index += len;

                        ediEntryDetail.OptionEntryCode10 = record.Substring(index, 6).Trim();
                        index += 6;
                        ediEntryDetail.OptionEntryIndicator10 = record.Substring(index, len).Trim();
                        index += len;
                        ediEntryDetail.OptionEntryCode11 = record.Substring(index, 6).Trim();
                        index += 6;
                        ediEntryDetail.OptionEntryIndicator11 = record.Substring(index, len).Trim();
                        index += len;
                        ediEntryDetail.OptionEntryCode12 = record.Substring(index, 6).Trim();
                        index += 6;
                        ediEntryDetail.OptionEntryIndicator12 = record.Substring(index, len).Trim();
                        index += len;
                        // A line too short for any slice throws out of the converter and the
                        // calling grid method, so one short type-5 line stops the whole file from
                        // being shown.
                        ediEntryDetails.Add(ediEntryDetail);
                    }
                }
            }
            return ediEntryDetails;
        }

        #endregion

        #region Forecast Grade

        /// <summary>
        /// Same flow as the entry grid, but the text is parsed with the forecast grade layout.
        /// </summary>
        public static SmartGridResult<ForecastGradeEdiSYVIFENDataModel> GetForecastGradeEdiFileDetails(int schoolId, int transactionRequestId)
        {
            IEnumerable<ForecastGradeEdiSYVIFENDataModel> ediForecastGradeDetails = new List<ForecastGradeEdiSYVIFENDataModel>();
            StreamReader ediForecastGradeFileReader = null;
            var transactionRequestEnvelope = DataLayer.ELRALINTransactionRequests.GetTransactionRequestEnvelope(schoolId, transactionRequestId);
            if (transactionRequestEnvelope != null)
            {
                ediForecastGradeFileReader = new StreamReader(ELRALINTransactionRequests.GetMessageFromEnvelope(transactionRequestEnvelope));
                ediForecastGradeDetails = ConvertEdiForecastGradeFileContentIntoSyvifenEdiForecastGradeDataModel(ediForecastGradeFileReader.ReadToEnd());
            }

            return new SmartGridResult<ForecastGradeEdiSYVIFENDataModel>(ediForecastGradeDetails.AsQueryable(),
                ediForecastGradeDetails.Count());
        }

        /// <summary>
        /// For Converting EDI file to SYVIFEN edi forecast grade datamodel
        /// </summary>
        private static IEnumerable<ForecastGradeEdiSYVIFENDataModel> ConvertEdiForecastGradeFileContentIntoSyvifenEdiForecastGradeDataModel(string ediForecastGradeFileContect)
        {
            var ediForecastGradeDetails = new List<ForecastGradeEdiSYVIFENDataModel>();
            if (!string.IsNullOrWhiteSpace(ediForecastGradeFileContect))
            {
                ForecastGradeEdiSYVIFENDataModel ediForecastGradeDetail;
                // Line splitting and the type-5 filter match the entry parser.
                string[] ediFileRecords = ediForecastGradeFileContect.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                int index = 0;
                const int len = 1;
                foreach (string record in ediFileRecords)
                {
                    // A type-5 forecast line needs 21 characters: data type 0, record type 1,
                    // centre 2-6, candidate 7-10, entry code 11-16, first grade 17-18, second
                    // grade 19-20.
                    if (record.Substring(len, len).Trim() == "5")
                    {
                        ediForecastGradeDetail = new ForecastGradeEdiSYVIFENDataModel();
                        index = 0;
                        ediForecastGradeDetail.DataType = record.Substring(index, len).Trim();
                        index += len;
                        ediForecastGradeDetail.RecordType = record.Substring(index, len).Trim();
                        index += len;
                        ediForecastGradeDetail.CentreNumber = record.Substring(index, 5).Trim();
                        index += 5;
                        ediForecastGradeDetail.CandidateNumber = record.Substring(index, 4).Trim();
                        index += 4;
                        ediForecastGradeDetail.EntryCode = record.Substring(index, 6).Trim();
                        index += 6;
                        ediForecastGradeDetail.FirstGrade = record.Substring(index, 2).Trim();
                        index += 2;
                        ediForecastGradeDetail.SecondGrade = record.Substring(index, 2).Trim();
                        index += 2;
                        ediForecastGradeDetails.Add(ediForecastGradeDetail);
                    }
                }
            }
            return ediForecastGradeDetails;
        }
        #endregion

        #region Course work mark

        /// <summary>
        /// Same flow as the entry grid, but the text is parsed with the coursework mark layout.
        /// </summary>
        public static SmartGridResult<CourseworkMarkEdiSYVIFENDataModel> GetCourseworkMarkEdiFileDetails(int schoolId, int transactionRequestId)
        {
            IEnumerable<CourseworkMarkEdiSYVIFENDataModel> ediCourseworkMarkDetails = new List<CourseworkMarkEdiSYVIFENDataModel>();
            StreamReader ediCourseworkMarkFileReader = null;
            var transactionRequestEnvelope = DataLayer.ELRALINTransactionRequests.GetTransactionRequestEnvelope(schoolId, transactionRequestId);
            if (transactionRequestEnvelope != null)
            {
                ediCourseworkMarkFileReader = new StreamReader(ELRALINTransactionRequests.GetMessageFromEnvelope(transactionRequestEnvelope));
                ediCourseworkMarkDetails = ConvertEdiCourseworkMarkFileContentIntoSyvifenEdiCourseworkMarkDataModel(ediCourseworkMarkFileReader.ReadToEnd());
            }

            return new SmartGridResult<CourseworkMarkEdiSYVIFENDataModel>(ediCourseworkMarkDetails.AsQueryable(),
                ediCourseworkMarkDetails.Count());
        }

        /// <summary>
        /// For Converting EDI file to SYVIFEN edi coursework mark datamodel
        /// </summary>
        private static IEnumerable<CourseworkMarkEdiSYVIFENDataModel> ConvertEdiCourseworkMarkFileContentIntoSyvifenEdiCourseworkMarkDataModel(string ediCourseworkMarkFileContect)
        {
            var ediCoursworkMarkDetails = new List<CourseworkMarkEdiSYVIFENDataModel>();
            if (!string.IsNullOrWhiteSpace(ediCourseworkMarkFileContect))
            {
                CourseworkMarkEdiSYVIFENDataModel ediCourseWorkMarksDetail;
                string[] ediFileRecords = ediCourseworkMarkFileContect.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                int index = 0;
                const int len = 1;
                foreach (string record in ediFileRecords)
                {
                    // A type-5 coursework line needs at least 42 characters, since the last field,
                    // previous series, occupies offsets 40-41.
                    if (record.Substring(len, len).Trim() == "5")
                    {
                        ediCourseWorkMarksDetail = new CourseworkMarkEdiSYVIFENDataModel();
                        index = 0;
                        ediCourseWorkMarksDetail.DataType = record.Substring(index, len).Trim();
                        index += len;
                        ediCourseWorkMarksDetail.RecordType = record.Substring(index, len).Trim();
                        index += len;
                        ediCourseWorkMarksDetail.CentreNumber = record.Substring(index, 5).Trim();
                        index += 5;
                        ediCourseWorkMarksDetail.CandidateNumber = record.Substring(index, 4).Trim();
                        index += 4;
                        // The component code spans offsets 11-22.
                        ediCourseWorkMarksDetail.ComponentCode = record.Substring(index, 12).Trim();
                        index += 12;
                        // Four characters at offsets 23-26 are skipped without being read into any
                        // field. After them, the mark/grade status sits at 27, the mark or grade
                        // at 28-30, the previous centre at 31-35 and the previous candidate at
                        // 36-39.
                        index += 4;
                        ediCourseWorkMarksDetail.MarkGradeStatus = record.Substring(index, len).Trim();
                        index += len;
                        ediCourseWorkMarksDetail.MarkGrade = record.Substring(index, 3).Trim();
                        index += 3;
                        ediCourseWorkMarksDetail.PreviousCentreNumber = record.Substring(index, 5).Trim();
                        index += 5;
                        ediCourseWorkMarksDetail.PreviousCandidateNumber = record.Substring(index, 4).Trim();
                        index += 4;
                        ediCourseWorkMarksDetail.PreviousSeries = record.Substring(index, 2).Trim();
                        index += 2;
                        ediCoursworkMarkDetails.Add(ediCourseWorkMarksDetail);
                    }
                }
            }
            return ediCoursworkMarkDetails;
        }
        #endregion
    }
}
