/*
 * Reads one outgoing sequence request through the data layer. It adds no validation and no changes
 * of its own.
 */
namespace ELRALIN.Business
{
    using DataLayer;
    using Model;

    #region ELRALINOutSequenceRequests

    /// <summary>
    /// ELRALINOutSequenceRequests.
    /// </summary>
    public static class ELRALINOutSequenceRequests
    {
        #region GetOutSequenceRequest
        /// <summary>
        /// Get OutSequence
        /// </summary>
        /// <param name="awardingOrganisationCentreId">Awarding Organisation CentreId</param>
        /// <param name="elraLinOutSequenceRequestId">ELRALIN OutSequenceRequestId</param>
        /// <returns>ELRALINOutSequenceRequest</returns>
        public static ELRALINOutSequenceRequest GetOutSequenceRequest(int awardingOrganisationCentreId, int elraLinOutSequenceRequestId)
        {
            // Both ids go to the data layer unchanged, and its result is returned as is.
            return ELRALIN.DataLayer.ELRALINOutSequenceRequests.GetOutSequenceRequest(awardingOrganisationCentreId, elraLinOutSequenceRequestId);
        }

        #endregion
    }
    #endregion ELRALINOutSequenceRequests
}
