using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using ELRALIN.DataLayer.Common;
using ELRALIN.Model;
using ELRALIN.Model.SubmitRequest;

namespace ELRALIN.DataLayer
{
    /// <summary>
    ///  ELRALINRequests :contains all the methods related to ELRALINRequests
    /// </summary>
    public static class ELRALINRequests
    {
        /// <summary>
        /// Inserts the ELRALIN request submit.
        /// </summary>
        /// <param name="elraLinRequestSubmit">The ELRALIN request submit.</param>
        /// <returns>ELRALIN request id</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when elraLinRequestSubmit is null</exception>
        public static int InsertELRALINRequest(ELRALINRequestSubmit elraLinRequestSubmit)
        {
            // Validated before the context is created, so a null request never opens a connection.
            if (elraLinRequestSubmit == null) throw new ArgumentNullException("elraLinRequestSubmit");

            using (var entities = new ELRALINEntities())
            {
                var parameterList = new List<SqlParameter>
                    {
                        new SqlParameter("@AwardingOrganisationCentreId", elraLinRequestSubmit.AwardingOrganisationCentreId), 
                        new SqlParameter("@Feedback", elraLinRequestSubmit.Feedback), 
                        new SqlParameter("@ELRALINSchoolId", elraLinRequestSubmit.ELRALINSchoolId)
                    };
                // The value the insert procedure returns is handed back as the new request id.
                return BaseDataAccess.Insert<int>(entities, "usp_InsertELRALINRequest", parameterList);
            }
        }

        /// <summary>
        /// Gets the request list.
        /// </summary>
        /// <param name="schoolId">The school identifier.</param>
        /// <param name="gridOption">The grid option.</param>
        /// <returns>Returns the request list</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when gridOption is null</exception>
        public static SmartGridResult<ELRALINRequestSubmitGridModel> GetRequestList(int schoolId, SmartGridProperties gridOption)
        {
            if (gridOption == null) throw new ArgumentNullException("gridOption");
            var orderBy = gridOption.Sort.OrderBy();
            var whereCause = gridOption.Filter.WhereClause<ELRALINRequestSubmitGridModel>();

            using (ELRALINEntities entities = new ELRALINEntities())
            {
                //// out pram for total count
                var totalCount = new SqlParameter("@TotalCount", System.Data.SqlDbType.BigInt) { Direction = System.Data.ParameterDirection.Output, Value = 0 };
                // totalCount goes into the list as the same object that is read afterwards, so the
                // value the procedure writes comes back through this reference.
                var parameterList = new List<SqlParameter>
                    {
                        new SqlParameter("@ELRALINSchoolId", schoolId), 
                        totalCount, 
                        new SqlParameter("@OrderBy", orderBy), 
                        new SqlParameter("@GridWhereClause", whereCause), 
                        new SqlParameter("@PageNumber", gridOption.Page), 
                        new SqlParameter("@PageSize", gridOption.PageSize)
                    };

                var generalResult = BaseDataAccess.Select<ELRALINRequestSubmitGridModel>(entities, "usp_SelectELRALINRequestList", parameterList);
                // The output value is only available once Select has consumed the result set. The
                // BigInt is narrowed to int, so a count above 2,147,483,647 throws
                // OverflowException.
                return new SmartGridResult<ELRALINRequestSubmitGridModel>(generalResult.AsQueryable(), Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets the request list to send.
        /// </summary>
        /// <returns>Returns the request list to send methods</returns>
        public static IList<AwardingOrganisationRequest> GetRequestListToSend()
        {
            using (var entities = new ELRALINEntities())
            {
                // No parameters are sent, so which requests count as ready to send is decided
                // entirely inside the procedure.
                return BaseDataAccess.Select<AwardingOrganisationRequest>(entities, "usp_SelectELRALINRequestListToSend");
            }
        }

        /// <summary>
        /// Inserts the check elralin sent queue.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre identifier.</param>
        /// <returns>Returns the ELRALIN request send object</returns>
        public static ELRALINRequestSend InsertCheckELRALINSentQueue(int awardingOrganisationCentreId)
        {
            using (var entities = new ELRALINEntities())
            {
                var parameterList = new List<SqlParameter>
                    {
                        new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId)
                    };
                // The procedure both inserts and returns a row, so it is run through Select.
                // FirstOrDefault gives null when no row comes back, and callers must handle that.
                return BaseDataAccess.Select<ELRALINRequestSend>(entities, "usp_InsertCheckELRALINSentQueues", parameterList).FirstOrDefault();
            }
        }

        /// <summary>
        /// Deletes the ELRALIN sent queue.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre identifier.</param>
        /// <param name="elraLinSendRequestId">The ELRALIN send request identifier.</param>
        /// <param name="feedback">The feedback.</param>
        /// <param name="isSuccessful">if set to <c>true</c> [is successful].</param>
        /// <param name="outgoingSequence">The outgoing sequence.</param>
        public static void DeleteELRALINSentQueue(int awardingOrganisationCentreId, int elraLinSendRequestId, string feedback, bool isSuccessful, long outgoingSequence)
        {
            using (ELRALINEntities entities = new ELRALINEntities())
            {
                var parameterList = new List<SqlParameter>
                    {
                        new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId), 
                        new SqlParameter("@ELRALINSendRequestId", elraLinSendRequestId), 
                        new SqlParameter("@Feedback", feedback), 
                        new SqlParameter("@IsSuccessful", isSuccessful),
                        new SqlParameter("@OutgoingSequence", outgoingSequence),
                    };
                // The feedback, the success flag and the outgoing sequence travel in the same call
                // as the delete, so the procedure receives the outcome together with the queue
                // entry it removes.
                BaseDataAccess.Update(entities, "usp_DeleteELRALINSentQueues", parameterList);
            }
        }

        /// <summary>
        /// Deletes the sent queue information kept for a long time.
        /// </summary>
        public static void DeleteSentQueueInformationLongTime()
        {
            using (ELRALINEntities entities = new ELRALINEntities())
            {
                // An empty list is passed, so what counts as kept for a long time is decided
                // inside the procedure.
                var parameterList = new List<SqlParameter>();
                BaseDataAccess.Delete(entities, "usp_DeleteELRALINSentQueuesLongTime", parameterList);
            }
        }
    }
}
