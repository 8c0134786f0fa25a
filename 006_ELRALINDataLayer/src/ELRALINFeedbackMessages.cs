using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ELRALIN.DataLayer.Common;
using ELRALIN.Model;

namespace ELRALIN.DataLayer
{
    /// <summary>
    ///  ELRALINFeedbackMessages :contains all the methods related to ELRALIN feedback message
    /// </summary>
    public static class ELRALINFeedbackMessages
    {
        /// <summary>
        /// Inserts the feedback messages.
        /// </summary>
        /// <param name="feedbackMessage">The feedback message.</param>
        /// <returns>returns ELRALIN feedback message id</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when feedbackMessage is null</exception>
        public static int InsertFeedbackMessages(ELRALINFeedbackMessage feedbackMessage)
        {
            // Validated before the context is created, so a null message never opens a connection.
            if (feedbackMessage == null) throw new ArgumentNullException("feedbackMessage");

            using (var entities = new ELRALINEntities())
            {
                var parameterList = new List<SqlParameter>
                    {
                        new SqlParameter("@ELRALINTransactionResponseEnvelopeMessageId", feedbackMessage.ELRALINTransactionResponseEnvelopeMessageId), 
                        new SqlParameter("@SchoolId", feedbackMessage.SchoolId), 
                        new SqlParameter("@AwardingOrganisationCentreId", feedbackMessage.AwardingOrganisationCentreId), 
                        new SqlParameter("@Code", feedbackMessage.Code), 
                        new SqlParameter("@Severity", feedbackMessage.Severity), 
                        new SqlParameter("@FeedbackMessage", feedbackMessage.FeedbackMessage),
                        new SqlParameter("@FeedbackLevel", feedbackMessage.FeedbackLevel)
                    };

                // The value the insert procedure returns is handed back as the new feedback
                // message id.
                return BaseDataAccess.Insert<int>(entities, "usp_Insert_ELRALINFeedbackMessages", parameterList);
            }
        }

        /// <summary> 
        /// Gets the feedback message.
        /// </summary> 
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param> 
        /// <param name="elraLinFeedbackMessageId">The ELRALIN feedback message id.</param> 
        /// <returns>Returns the feedback message object</returns>
        public static ELRALINFeedbackMessage GetFeedbackMessage(int awardingOrganisationCentreId, int elraLinFeedbackMessageId)
        {
            using (var entities = new ELRALINEntities())
            {
                var parameterList = new List<SqlParameter>
                    {
                        new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId), 
                        new SqlParameter("@ELRALINFeedbackMessageId", elraLinFeedbackMessageId)
                    };

                // FirstOrDefault yields null when no row matches both the centre id and the
                // message id, so callers must handle a null result.
                return BaseDataAccess.Select<ELRALINFeedbackMessage>(entities, "usp_GetELRALINFeedbackMessages", parameterList).FirstOrDefault();
            }
        }

        /// <summary>
        /// Checks whether the incoming sequence has already been used
        /// </summary>
        /// <param name="sequence">The incoming sequence.</param>
        /// <param name="schoolId">The school identifier.</param>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre identifier.</param>
        /// <returns>The result of the check</returns>
        public static int CheckIncomingSequenceAlreadyUsed(long sequence, int schoolId, int awardingOrganisationCentreId)
        {
            using (var entities = new ELRALINEntities())
            {
                // The sequence is checked together with the school and the centre, so the same
                // number under another school or centre is looked up separately.
                var parameterList = new List<SqlParameter>
                    {
                        new SqlParameter("@Sequence", sequence), 
                        new SqlParameter("@SchoolId", schoolId), 
                        new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId)
                    };

                // FirstOrDefault on int gives 0 when the procedure returns no row, so an empty
                // result cannot be told apart from a returned 0. The value is passed through
                // unchanged for the caller to interpret.
                return BaseDataAccess.Select<int>(entities, "usp_CheckIncomingSequenceAlreadyUsed", parameterList).FirstOrDefault();
            }
        }
    }
}
