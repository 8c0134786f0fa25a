/*
 * Wraps stored procedures that register awarding organisation centres with their certificates,
 * read centre records back by key, school or id list, and read or change the outgoing and incoming
 * sequence numbers kept for each centre. Every method builds its own SqlParameter list, opens a
 * fresh ELRALINEntities context in a using block, and hands the procedure name and parameters to
 * the context's Select extension, so no state is shared between calls. Only the insert runs inside
 * an explicit transaction. Reads that expect a single row take the first row, so callers get null,
 * or 0 for numeric results, when nothing matches.
 */
namespace ELRALIN.DataLayer
{
    using ELRALIN.DataLayer.Common;
    using ELRALIN.Model;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.SqlClient;
    using System.Data;
    using System.Linq;
    using ELRALIN.Model.Ping;

    /// <summary>
    ///     Class Awarding Organisation Centres.
    /// </summary>
    public static class AwardingOrganisationCentres
    {
        /// <summary>
        /// Inserts the awarding organisation centre certificate.
        /// </summary>
        /// <param name="awardingOrganisationCentreCertificate">The awarding organisation centre certificate.</param>
        /// <returns>Inserted Row ID List</returns>
        /// <exception cref="System.ArgumentNullException">awardingOrganisationCentreCertificate</exception>
        public static IList<InsertedAwardingOrganisationCentre> InsertAwardingOrganisationCentreCertificate(AwardingOrganisationCentreCertificate awardingOrganisationCentreCertificate)
        {
            // Stays null only if Select throws; in that case the exception propagates, so the
            // method never returns this initial value.
            IList<InsertedAwardingOrganisationCentre> rowIdList = null;
            
            // Check the parameter
            if (awardingOrganisationCentreCertificate == null)
            {
                // Checked before any context or connection is opened, so a null argument costs no
                // database round trip.
                throw new ArgumentNullException("awardingOrganisationCentreCertificate");
            }

            // Specify the parameters
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // The centre's school id is sent under @ELRALINSchoolID, while the sequence-number
            // methods further down send theirs as @SchoolID; each name must match its own
            // procedure's parameter exactly.
            sqlParameters.Add(new SqlParameter("@ELRALINSchoolID", awardingOrganisationCentreCertificate.ELRALINSchoolId));

            var idListParameter = new SqlParameter("@AwardingBodyIdList", awardingOrganisationCentreCertificate.AwardingBodyIdList);
            // A Structured parameter needs TypeName set to an existing user-defined table type, or
            // SQL Server rejects the call; both lists use dbo.ListNVarchar.
            idListParameter.TypeName = "dbo.ListNVarchar";
            idListParameter.SqlDbType = SqlDbType.Structured;
            sqlParameters.Add(idListParameter);

            // Goes to the procedure as a second table-valued parameter of the same type, separate
            // from the awarding body id list.
            var centreNumberListParameter = new SqlParameter("@CentreNumberList", awardingOrganisationCentreCertificate.CentreNumberList);
            centreNumberListParameter.TypeName = "dbo.ListNVarchar";
            centreNumberListParameter.SqlDbType = SqlDbType.Structured;
            sqlParameters.Add(centreNumberListParameter);

            SqlParameter aoCentreCertificate;
            // ADO.NET treats a parameter whose Value is a CLR null as not supplied, so a missing
            // certificate is sent as DBNull.Value to pass an explicit SQL NULL.
            if (awardingOrganisationCentreCertificate.AOCentreCertificate == null)
            {
                aoCentreCertificate = new SqlParameter("@AOCentreCertificate", DBNull.Value);
            }
            else
            {
                aoCentreCertificate = new SqlParameter("@AOCentreCertificate", awardingOrganisationCentreCertificate.AOCentreCertificate);
            }

            // DbType and SqlDbType are linked, so whichever is set last wins; here VarBinary is
            // the type sent, for both the null and the byte content case.
            aoCentreCertificate.DbType = DbType.Binary;
            aoCentreCertificate.SqlDbType = SqlDbType.VarBinary;
            sqlParameters.Add(aoCentreCertificate);

            // Unlike the certificate, the password, expiry date and file name go into their
            // parameters exactly as held on the model.
            sqlParameters.Add(new SqlParameter("@CertificatePassword", awardingOrganisationCentreCertificate.CertificatePassword));
            sqlParameters.Add(new SqlParameter("@CertificateExpiredDate", awardingOrganisationCentreCertificate.CertificateExpiryDate));
            sqlParameters.Add(new SqlParameter("@CertificateFileName", awardingOrganisationCentreCertificate.CertificateFileName));

            using (var ctx = new ELRALINEntities())
            {
                // The transaction belongs to this context's connection and ends with the using
                // block; disposing it without a commit also rolls back.
                using (var dbContextTransaction = ctx.Database.BeginTransaction())
                {
                    try
                    {
                        // Runs usp_InsertUpdate_AwardingOrganisationCentres inside the transaction
                        // and maps each returned row to an InsertedAwardingOrganisationCentre.
                        rowIdList = ctx.Select<InsertedAwardingOrganisationCentre>("usp_InsertUpdate_AwardingOrganisationCentres", sqlParameters);

                        // Commit only after Select has returned, so a failure while reading the
                        // result rows still reaches the rollback below.
                        dbContextTransaction.Commit();
                    }
                    catch
                    {
                        // Rolls back whatever the procedure wrote before the failure; the bare
                        // throw then rethrows the original exception with its stack trace.
                        dbContextTransaction.Rollback();
                        throw;
                    }
                }
            }

            return rowIdList;
        }
        /// <summary>Selects the awarding organisation centres by unique key.</summary>
        /// <param name="elraLinSchoolId">The elralin school identifier.</param>
        /// <param name="centreId">The centre identifier.</param>
        /// <param name="awardingOrganisationDetailId">The awarding organisation detail identifier.</param>
        /// <returns></returns>
        public static AwardingOrganisationCentresByUniqueKeyWithAOCentre SelectByUniqueWithAOCentre(int elraLinSchoolId, int centreId, int awardingOrganisationDetailId)
        {
            // Three int keys that together select one row; if the procedure returns several,
            // FirstOrDefault keeps only the first, and with none the result is null.
            using (var ctx = new ELRALINEntities())
            {
                // Specify the parameters
                var sqlParameters = new List<SqlParameter>();
                sqlParameters.Add(new SqlParameter("@ELRALINSchoolID", elraLinSchoolId));
                sqlParameters.Add(new SqlParameter("@AwardingOrganisationDetailId", awardingOrganisationDetailId));
                sqlParameters.Add(new SqlParameter("@CentreID", centreId));

                return ctx.Select<AwardingOrganisationCentresByUniqueKeyWithAOCentre>("usp_SELECT_AwardingOrganisationCentresByUniqueKeyWithAOCentre", sqlParameters).FirstOrDefault();
            }            
        }

        /// <summary>
        /// Selects the by awarding organisation centre identifier.
        /// </summary>
        /// <param name="elraLinSchoolId">The elralin school identifier.</param>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre identifier.</param>
        /// <returns></returns>
        public static AwardingOrganisationCentresWithCentreAODetail SelectByAwardingOrganisationCentreId(int elraLinSchoolId, int awardingOrganisationCentreId)
        {
            // The procedure name comes from the BaseDataAccess constant rather than a literal
            // string.
            using (var ctx = new ELRALINEntities())
            {
                var sqlParameters = new List<SqlParameter>();

                sqlParameters.Add(new SqlParameter("@ELRALINSchoolID", elraLinSchoolId));
                sqlParameters.Add(new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId));

                // Returns null when nothing matches.
                return
                    ctx.Select<AwardingOrganisationCentresWithCentreAODetail>(BaseDataAccess.UspSelectAwardingOrganisationCentresByAwardingOrganisationCentreId,
                        sqlParameters).FirstOrDefault();
            }
        }

        /// <summary>
        /// Selects the by awarding organisation centre identifier list.
        /// </summary>
        /// <param name="awardingOrganisationCentreIdList">The awarding organisation centre identifier list.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">awardingOrganisationCentreIdList</exception>
        public static IList<AwardingOrganisationCentresWithCentreAODetail> SelectByAwardingOrganisationCentreIdList(IList<int> awardingOrganisationCentreIdList, int schoolId)
        {
            // Only null is rejected; an empty list still builds a zero-row table and calls the
            // procedure.
            if (awardingOrganisationCentreIdList == null)
            {
                throw new ArgumentNullException("awardingOrganisationCentreIdList");
            }

            // Declared outside the try so the finally block can dispose it; it stays null if the
            // DataTable constructor itself throws.
            DataTable dataTable = null;
            IList<AwardingOrganisationCentresWithCentreAODetail> awardingOrganisationCentresList;

            using (var ctx = new ELRALINEntities())
            {
                try
                {
                    dataTable = new DataTable("AwardingOrganisationCentreIdList");
                    dataTable.Locale = System.Globalization.CultureInfo.InvariantCulture;
                    // The single int column must match the shape of dbo.ListInt, because SQL
                    // Server maps DataTable columns to table-type columns by position.
                    dataTable.Columns.Add("ID", typeof(int));

                    // Ids are added in list order with no de-duplication, so repeated ids become
                    // repeated rows in the table-valued parameter.
                    foreach (int id in awardingOrganisationCentreIdList)
                    {
                        dataTable.Rows.Add(id);
                    }

                    var sqlParameters = new List<SqlParameter>();

                    // Passing the DataTable as the value, with SqlDbType.Structured, sends all ids
                    // in one call instead of one query per id.
                    var parameter = new SqlParameter("@AwardingOrganisationCentreIdList", dataTable);
                    parameter.TypeName = "dbo.ListInt";
                    parameter.SqlDbType = SqlDbType.Structured;
                    sqlParameters.Add(parameter);
                    sqlParameters.Add(new SqlParameter("@SchoolId", schoolId));

                    // ToList copies the rows into a new List while the context is still open, so
                    // the returned list stays usable after disposal.
                    awardingOrganisationCentresList = ctx.Select<AwardingOrganisationCentresWithCentreAODetail>(                        
                        "usp_Select_AwardingOrganisationCentresByIdList",
                        sqlParameters).ToList();
                }
                catch
                {
                    // Bare rethrow keeps the original stack; the block adds nothing beyond letting
                    // the finally clause run.
                    throw;
                }
                finally
                {
                    // Runs on success and on failure alike, releasing the DataTable once the
                    // parameter has been sent.
                    if (dataTable != null)
                    {
                        dataTable.Dispose();
                    }
                }
            }

            return awardingOrganisationCentresList;
        }

        /// <summary>
        /// Selects an awarding organisation centre list.
        /// </summary>
        /// <param name="awardingOrganisationCentresModel">The awarding organisation centres model.</param>
        /// <returns>An awarding organisation centre list.</returns>
        /// <exception cref="System.ArgumentNullException">awardingOrganisationCentresModel</exception>
        public static IList<AwardingOrganisationCentresSelectModel> SelectAwardingOrganisationCentreList(
            AwardingOrganisationCentresModel awardingOrganisationCentresModel)
        {
            // Check the parameter
            if (awardingOrganisationCentresModel == null)
            {
                throw new ArgumentNullException("awardingOrganisationCentresModel");
            }

            using (var ctx = new ELRALINEntities())
            {
                // Specify the parameters
                var sqlParameters = new List<SqlParameter>();

                // All five model values are sent, including the two message values, in the order
                // the procedure receives them.
                sqlParameters.Add(new SqlParameter("@ELRALINSchoolID", awardingOrganisationCentresModel.ELRALINSchoolId));
                sqlParameters.Add(new SqlParameter("@ActiveStatus", awardingOrganisationCentresModel.ActiveStatus));
                sqlParameters.Add(new SqlParameter("@ExpireStatus", awardingOrganisationCentresModel.ExpireStatus));
                sqlParameters.Add(new SqlParameter("@ExpireMessage",awardingOrganisationCentresModel.ExpireMessage));
                sqlParameters.Add(new SqlParameter("@ToExpireMessage",awardingOrganisationCentresModel.ToExpireMessage));

                // Passes every status and message filter straight through; Select sends null model
                // properties as NULL.
                return ctx.Select<AwardingOrganisationCentresSelectModel>(
                    "usp_Select_AwardingOrganisationCentres",
                    sqlParameters);
            }
        }

        /// <summary>
        /// Selects the last used sequence number for given centre id.
        /// </summary>
        /// <param name="elraLinSchoolId">The elralin school identifier.</param>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre identifier.</param>
        /// <returns>The last used sequence number for given centre id</returns>
        public static Int64 SelectAwardingOrganisationCentreLastSequenceNumber(int elraLinSchoolId, int awardingOrganisationCentreId)
        {
            using (var ctx = new ELRALINEntities())
            {
                var sqlParameters = new List<SqlParameter>();

                // The procedure's first parameter is named @SchoolID even though the value is the
                // ELRALIN school id.
                sqlParameters.Add(new SqlParameter("@SchoolID", elraLinSchoolId));
                sqlParameters.Add(new SqlParameter("@awardingOrganisationCentreId", awardingOrganisationCentreId));

                // FirstOrDefault on Int64 gives 0 when no row comes back, so callers cannot tell
                // "no row" from a stored value of 0.
                return ctx.Select<Int64>("usp_SelectAwardingOrganisationCentreLastSequenceNumber", sqlParameters).FirstOrDefault();
            }
        }

        /// <summary>
        /// Selects the pending sequence number of incoming messages for a centre id used by SM service.
        /// </summary>
        /// <param name="elraLinSchoolId">The elralin school identifier.</param>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre identifier.</param>
        /// <returns>A pending sequence number</returns>
        public static Tuple<Int64, string> SelectExpectedAndPendingIncomingSequenceNumbers(int elraLinSchoolId, int awardingOrganisationCentreId)
        {
            using (var ctx = new ELRALINEntities())
            {
                var sqlParameters = new List<SqlParameter>();

                sqlParameters.Add(new SqlParameter("@SchoolID", elraLinSchoolId));
                sqlParameters.Add(new SqlParameter("@awardingOrganisationCentreId", awardingOrganisationCentreId));
                // Output parameter declared as BigInt so its value converts to Int64 below.
                var outputParam = new SqlParameter("@IncomingSequence", SqlDbType.BigInt);
                outputParam.Direction = ParameterDirection.Output;
                // Preset to 0, so 0 is what is read back if the procedure leaves the output
                // unchanged.
                outputParam.Value = 0;
                sqlParameters.Add(outputParam);

                // The result row carries the pending list as a single string, null when no row is
                // returned; the expected sequence comes back separately through the output
                // parameter.
                string pendingList = ctx.Select<string>("usp_SelectExpectedAndPendingIncomingSequenceNumbers", sqlParameters).FirstOrDefault();
                // Read only after Select, because ADO.NET fills output parameters only once the
                // command's results have been read.
                var sequence = Convert.ToInt64(outputParam.Value, System.Globalization.CultureInfo.InvariantCulture);

                // Item1 is the expected incoming sequence from the output parameter and Item2 is
                // the pending list string.
                return new Tuple<Int64, string>(sequence, pendingList);
            }
        }

        /// <summary>
        /// Selects the updated sequence number for given centre id after successfully processed outgoing message in SM service.
        /// </summary>
        /// <param name="elraLinSchoolId">The elralin school identifier.</param>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre identifier.</param>
        /// <param name="outgoingSequence">The outgoing sequence.</param>
        /// <returns>A new sequence number result</returns>
        public static long UpdateAwardingOrganisationCentreSequenceNumber(int elraLinSchoolId, int awardingOrganisationCentreId, long outgoingSequence)
        {
            using (var ctx = new ELRALINEntities())
            {
                var sqlParameters = new List<SqlParameter>();

                sqlParameters.Add(new SqlParameter("@SchoolID", elraLinSchoolId));
                sqlParameters.Add(new SqlParameter("@awardingOrganisationCentreId", awardingOrganisationCentreId));
                // The long value is sent as a BigInt parameter; the procedure's first row result
                // is returned as the new sequence number, or 0 when no row is returned.
                sqlParameters.Add(new SqlParameter("@outgoingSequence", outgoingSequence));

                return ctx.Select<long>("usp_UpdateSelectAwardingOrganisationCentreLastSequenceNumber", sqlParameters).FirstOrDefault();
            }
        }

        /// <summary>
        /// UpdateIncomingSequenceNumber(Overwrite Incoming Sequence)
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="awardingOrganisationCentreId">Centre Id</param>
        /// <param name="resetSequenceNumber">Overwrite Sequence Number</param>
        /// <param name="ignorePendingMessages">Ignore Pending Messages</param>
        public static void UpdateIncomingSequenceNumber(int schoolId, int awardingOrganisationCentreId, long resetSequenceNumber, bool ignorePendingMessages)
        {
            using (var ctx = new ELRALINEntities())
            {
                var sqlParameters = new List<SqlParameter>();

                sqlParameters.Add(new SqlParameter("@SchoolID", schoolId));
                sqlParameters.Add(new SqlParameter("@awardingOrganisationCentreId", awardingOrganisationCentreId));
                sqlParameters.Add(new SqlParameter("@NewSequence", resetSequenceNumber));
                // The bool is sent as the integer 1 or 0 instead of a bit-typed parameter.
                sqlParameters.Add(new SqlParameter("@IgnorePendingMessages", ignorePendingMessages ? 1 : 0));

                // The int result is discarded; the call is made only for the procedure's effect,
                // and unlike the insert it runs without an explicit transaction.
                ctx.Select<int>("usp_ProcessEditIncomingSequenceNumber", sqlParameters).FirstOrDefault();
            }
        }        
    }
}
