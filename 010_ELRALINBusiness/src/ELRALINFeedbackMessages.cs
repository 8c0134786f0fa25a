namespace ELRALIN.Business
{
    using System;
    using DataLayer;
    using Model;

    #region ELRALINFeedbackMessages

    /// <summary>
    /// ELRALINFeedbackMessages.
    /// </summary>
    public static class ELRALINFeedbackMessages
    {
        #region InsertFeedbackMessages
        /// <summary>
        /// Insert ELRALIN feedback messages
        /// </summary>
        /// <param name="feedbackMessage">ELRALINFeedbackMessage</param>
        /// <exception cref="System.ArgumentNullException">Thrown when Arguments are null.</exception>
        /// <returns>elraLinFeedbackMessageId</returns>
        public static int InsertFeedbackMessages(ELRALINFeedbackMessage feedbackMessage)
        {
            // A null message is rejected here so the data layer is never asked to store an empty
            // feedback record.
            if (feedbackMessage == null)
            {
                throw new System.ArgumentNullException("feedbackMessage");
            }

            // The returned id is whatever the data layer assigns to the new feedback row.
            return ELRALIN.DataLayer.ELRALINFeedbackMessages.InsertFeedbackMessages(feedbackMessage);
        }
        #endregion InsertFeedbackMessages

        #region GetFeedbackMessage
        /// <summary>
        /// Get Feedback message
        /// </summary>
        /// <param name="awardingOrganisationCentreId">Awarding Organisation CentreId</param>
        /// <param name="elraLinFeedbackMessageId">ELRALIN FeedbackMessageId</param>
        /// <returns>ELRALINFeedbackMessages</returns>
        public static ELRALINFeedbackMessage GetFeedbackMessage(int awardingOrganisationCentreId, int elraLinFeedbackMessageId)
        {
            return ELRALIN.DataLayer.ELRALINFeedbackMessages.GetFeedbackMessage(awardingOrganisationCentreId, elraLinFeedbackMessageId);
        }
        
        #endregion

        #region CheckIncomingSequenceAlreadyUsed
        /// <summary>
        /// check if incoming sequence is already in use
        /// </summary>
        /// <param name="sequence">sequence</param>
        /// <param name="schoolId">school Id</param>
        /// <param name="awardingOrganisationCentreId">Awarding Org. Centre Id</param>
        /// <returns>returns true if incoming sequence is already in use</returns>
        public static bool CheckIncomingSequenceAlreadyUsed(long sequence, int schoolId, int awardingOrganisationCentreId)
        {
            // The data layer returns how many stored feedback messages already carry this sequence
            // for the school and centre.
            int count = ELRALIN.DataLayer.ELRALINFeedbackMessages.CheckIncomingSequenceAlreadyUsed(sequence, schoolId, awardingOrganisationCentreId);

            // Only a count of exactly one means "in use"; zero, or any count above one, falls
            // through to false.
            if (count == 1)
            {
                return true;
            }

            return false;
        }
        #endregion CheckIncomingSequenceAlreadyUsed
    }
    #endregion ELRALINFeedbackMessages
}
