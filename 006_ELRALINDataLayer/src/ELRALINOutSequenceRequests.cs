using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ELRALIN.DataLayer.Common;
using ELRALIN.Model;

namespace ELRALIN.DataLayer
{
    /// <summary>
    ///  ELRALINOutSequenceRequests :contains all the methods related to ELRALIN out sequence requests
    /// </summary>
    public static class ELRALINOutSequenceRequests
    {
        /// <summary>
        /// Gets the out sequence request.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre identifier.</param>
        /// <param name="elraLinOutSequenceRequestId">The ELRALIN out sequence request identifier.</param>
        /// <returns>ELRALINOutSequenceRequest</returns>
        public static ELRALINOutSequenceRequest GetOutSequenceRequest(int awardingOrganisationCentreId, int elraLinOutSequenceRequestId)
        {
            using (var entities = new ELRALINEntities())
            {
                var parameterList = new List<SqlParameter>
                    {
                        new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId), 
                        new SqlParameter("@ELRALINOutSequenceRequestId", elraLinOutSequenceRequestId)
                    };
                // The request is matched on both the centre id and the request id. When no row
                // matches both, FirstOrDefault returns null rather than throwing.
                return BaseDataAccess.Select<ELRALINOutSequenceRequest>(entities, "usp_Select_ELRALINOutSequenceRequests", parameterList).FirstOrDefault();
            }
        }
    }
}
