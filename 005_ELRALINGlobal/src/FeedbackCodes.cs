/*
 * Holds the fixed rules incoming product catalogue messages are checked against: which data blocks
 * each transaction may carry, which of those it must carry, and which feedback codes must be
 * accompanied by the rejection code. Each property builds a new collection on every read, so no
 * state is shared between calls and a caller's edits never reach later readers. The three
 * dictionary keys match three names in ValidIncomingTransactionType, and both dictionaries use the
 * same keys.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace ELRALIN.Global
{
    /// <summary>
    /// Class containing feedback code related constants and collections
    /// </summary>
    public static class FeedbackCodes
    {
        /// <summary>
        /// Xml schema path
        /// </summary>
        public const string SchemaPath = @"XSD\ELRALINEntityBlocksSchema_Ver_7.02.xsd";

        /// <summary>
        /// Gets dictionary containing possible data blocks for each transaction
        /// </summary>
        public static Dictionary<string, List<string>> PossibleDataBlocks
        {
            get
            {
                // A new dictionary is made on each get, so callers may add to or remove from the
                // result freely; caching one instance would make every caller share those changes.
                var dictionary = new Dictionary<string, List<string>>();
                // The full transaction allows exactly the union of the static and instance lists
                // below: 11 static plus 4 instance blocks, with no overlap, gives these 15.
                dictionary.Add("ProcessProductCatalogue", new List<string>
                                                      {
                                                          "AOQEPreference_DS",
                                                          "QEAvailability_DS",
                                                          "QEAvailabilityAssessmentMaterial_DS",
                                                          "QEAvailabilityGradeBoundary_DS",
                                                          "QEFeeCategory_DS",
                                                          "QELearnerIdentifier_DS",
                                                          "QEObjectiveStatement_DS",
                                                          "QEPreference_DS",
                                                          "QESectorSubjectArea_DS",
                                                          "QualificationElement_DS",
                                                          "QualificationElementAgeRange_DS",
                                                          "QualificationElementFramework_DS",
                                                          "QualificationElementGrade_DS",
                                                          "QualificationFramework_DS",
                                                          "SectorSubjectArea_DS"
                                                      });
                // The static and instance lists share no block, so a block accepted under one
                // split transaction is never accepted under the other.
                dictionary.Add("ProcessProductCatalogueStatic", new List<string>
                                                          {
                                                              "AOQEPreference_DS",
                                                              "QELearnerIdentifier_DS",
                                                              "QEObjectiveStatement_DS",
                                                              "QEPreference_DS",
                                                              "QESectorSubjectArea_DS",
                                                              "QualificationElement_DS",
                                                              "QualificationElementAgeRange_DS",
                                                              "QualificationElementFramework_DS",
                                                              "QualificationElementGrade_DS",
                                                              "QualificationFramework_DS",
                                                              "SectorSubjectArea_DS"
                                                          });
                dictionary.Add("ProcessProductCatalogueInstance", new List<string>
                                                             {
                                                                 "QEAvailability_DS",
                                                                 "QEAvailabilityAssessmentMaterial_DS",
                                                                 "QEAvailabilityGradeBoundary_DS",
                                                                 "QEFeeCategory_DS"
                                                             });
                // Dictionary.Add throws on a repeated key, so each transaction name may be added
                // only once; reading a name not among these three keys with the indexer throws
                // KeyNotFoundException, while TryGetValue returns false.
                return dictionary;
            }
        }

        /// <summary>
        /// Gets dictionary containing mandatory data blocks for each transaction
        /// </summary>
        public static Dictionary<string, List<string>> MandatoryDataBlocks
        {
            get
            {
                var dictionary = new Dictionary<string, List<string>>();
                // Every mandatory name here also appears in the matching possible list; keep it
                // that way so a required block is never one the same transaction disallows. For
                // the full transaction 6 of its 15 allowed blocks are required.
                dictionary.Add("ProcessProductCatalogue", new List<string>
                                                      {
                                                          "AOQEPreference_DS",
                                                          "QEAvailability_DS",
                                                          "QEFeeCategory_DS",
                                                          "QELearnerIdentifier_DS",
                                                          "QEPreference_DS",
                                                          "QualificationElement_DS"
                                                      });
                // Each split transaction requires a single block, and both of those blocks are
                // also required by the full transaction.
                dictionary.Add("ProcessProductCatalogueStatic", new List<string>
                                                          {
                                                              "QualificationElement_DS"
                                                          });
                // QEAvailability_DS is one of the four instance blocks, so an instance message
                // carrying only that block meets both lists.
                dictionary.Add("ProcessProductCatalogueInstance", new List<string>
                                                             {
                                                                 "QEAvailability_DS"
                                                             });
                return dictionary;
            }
        }

        /// <summary>
        /// Gets list of feedback codes whose presence requires presence of rejection code
        /// </summary>
        public static StringCollection FeedbackCodesWhichRequireRejectionCode
        {
            get
            {
                var collection = new StringCollection();
                // Codes are four-character strings with leading zeros and are matched as exact
                // text, so "5" or "05" will not match "0005"; callers must keep the padding when
                // comparing against this collection or RejectionFeedbackCode.
                collection.AddRange(new[] { "0005", "0006", "0007", "0008", "0009" });

                // As with the dictionaries, a fresh collection is returned each time, so adding a
                // code to it has no effect on later reads.
                return collection;
            }
        }

        /// <summary>
        /// Gets rejection feed back code
        /// </summary>
        public const string RejectionFeedbackCode = "0002";
    }
}
