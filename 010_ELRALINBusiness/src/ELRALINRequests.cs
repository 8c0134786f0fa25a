namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ELRALIN.DataLayer;
    using ELRALIN.Model;
    using ELRALIN.Model.SubmitRequest;

    #region ELRALINRequests

    /// <summary>
    /// ELRALINRequests.
    /// </summary>
    public static class ELRALINRequests
    {
        #region InsertELRALINRequest

        /// <summary>
        /// Insert a new request to AwardingOrganisation.
        /// </summary>
        /// <param name="elraLinRequestSubmit">ELRALINRequestSubmit</param>
        /// <exception cref="System.ArgumentNullException">Thrown when Arguments are null.</exception>
        /// <returns>Returns ELRALINRequestId</returns>
        public static int InsertELRALINRequest(ELRALINRequestSubmit elraLinRequestSubmit)
        {
            // Null is rejected before the data layer is called, so no half-built request is ever
            // inserted.
            if (elraLinRequestSubmit == null)
            {
                throw new System.ArgumentNullException("elraLinRequestSubmit");
            }

            // The returned value is the new request id produced by the data layer.
            return ELRALIN.DataLayer.ELRALINRequests.InsertELRALINRequest(elraLinRequestSubmit);
        }
        #endregion InsertELRALINRequest

        #region GetRequestList

        /// <summary>
        /// Get Request List
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="gridOption">gridOption</param>
        /// <exception cref="System.ArgumentNullException">Thrown when Arguments are null.</exception>
        /// <returns>Returns request</returns>
        public static SmartGridResult<ELRALINRequestSubmitGridModel> GetRequestList(int schoolId, SmartGridProperties gridOption)
        {
            if (gridOption == null)
            {
                throw new System.ArgumentNullException("gridOption");
            }

            // With no sort given, the grid defaults to the newest edits first.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                // This replaces the caller's Sort list on the shared gridOption object, so the
                // caller sees the default afterwards.
                gridOption.Sort = new List<GridSort>() { new GridSort { Field = "LastModifiedDate", Dir = "desc" } };
            }

            return ELRALIN.DataLayer.ELRALINRequests.GetRequestList(schoolId, gridOption);

        }

        #endregion GetRequestList

        #region GetRequestListToSend
        /// <summary>
        /// Get request which are to be sent in next time interval
        /// </summary>
        /// <returns>get all request which are to be sent in next time interval</returns>
        public static IList<AwardingOrganisationRequest> GetRequestListToSend()
        {
            // This passes straight through with no filtering here; which requests are due to be
            // sent is decided entirely in the data layer.
            return ELRALIN.DataLayer.ELRALINRequests.GetRequestListToSend();
        }
        #endregion GetRequestListToSend

        #region Delete Data from ELRALINSentQueue

        /// <summary>
        /// Insert and Check request is a new request or old request which already exist
        /// </summary>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <returns>ELRALINSendRequest</returns>
        public static ELRALINRequestSend InsertCheckELRALINSentQueue(int awardingOrganisationCentreId)
        {
            // The data layer either adds a queue entry for this centre or returns the one already
            // there, so repeated calls do not create duplicates.
            return ELRALIN.DataLayer.ELRALINRequests.InsertCheckELRALINSentQueue(awardingOrganisationCentreId);
        }

        /// <summary>
        /// Delete from elralin sent queue
        /// </summary>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <param name="elraLinSendRequestId">elraLinSendRequestId</param>
        /// <param name="feedback">feedback</param>
        /// <param name="isSuccessful">isSuccessful</param>
        /// <param name="outgoingSequence">outgoingSequence</param>
        public static void DeleteELRALINSentQueue(int awardingOrganisationCentreId, int elraLinSendRequestId, string feedback, bool isSuccessful, long outgoingSequence)
        {
            // The feedback text, the success flag and the outgoing sequence are passed along with
            // the delete so the data layer can record how the send ended.
            ELRALIN.DataLayer.ELRALINRequests.DeleteELRALINSentQueue(awardingOrganisationCentreId, elraLinSendRequestId, feedback, isSuccessful, outgoingSequence);
        }
        #endregion Delete Data from ELRALINSentQueue

        #region DeleteSentQueueInformationLongTime
        /// <summary>
        /// delete records from sent queue which are stored in queue for a long time
        /// </summary>
        public static void DeleteSentQueueInformationLongTime()
        {
            // This takes no age argument; what counts as "a long time" is decided entirely in the
            // data layer.
            ELRALIN.DataLayer.ELRALINRequests.DeleteSentQueueInformationLongTime();
        }
        #endregion DeleteSentQueueInformationLongTime
    }
    #endregion ELRALINRequests
}
