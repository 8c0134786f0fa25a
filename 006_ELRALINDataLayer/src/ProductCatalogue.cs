/*
 * Wraps stored procedure calls behind static methods, each of which opens its own ELRALINEntities
 * context, builds a list of SqlParameter objects and passes it with a procedure name to
 * BaseDataAccess.Select. The grid methods share one path: reject a null gridOption, turn its Sort
 * and Filter into @OrderBy and @GridWhereClause strings, send page number and size, register a
 * BigInt @TotalCount output parameter, and after the call wrap the returned rows and the converted
 * count in a SmartGridResult. The lookup methods return the selected list directly or, for the
 * pathway root, its first element. The pull message check and release methods instead run their
 * procedure inside an explicit transaction that is committed on success and rolled back on any
 * exception before it is rethrown. No state is kept between calls; every context lives only for
 * the one method that creates it.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using ELRALIN.DataLayer.Common;
using ELRALIN.Model;
using ELRALIN.Global;

namespace ELRALIN.DataLayer
{

    /// <summary>
    /// Contains stored procedure call for Learning Units
    /// </summary>
    public static class ProductCatalogueLearningUnit
    {
        /// <summary>
        /// Gets series labels for the qualification element type
        /// </summary>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <param name="qualificationElementType">qualificationElementType</param>
        /// <returns>IList<string></returns>
        public static IList<string> GetSeriesLabels(int awardingOrganisationCentreId, QualificationElementType qualificationElementType)
        {
            // The context is disposed when the using block ends, so the list handed back from
            // inside the block is used by the caller after the context is gone.
            using (var db = new ELRALINEntities())
            {
                // Build parameters
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@AwardingOrganisationCentreID", awardingOrganisationCentreId));
                // GetDisplayName turns the enum into its display name string, so changing that
                // display text changes the value sent to @QualificationElementType, not just what
                // a user sees.
                parameters.Add(new SqlParameter("@QualificationElementType", qualificationElementType.GetDisplayName()));
                // The pathway and scheme classes make this same call with the same two parameters,
                // so all three GetSeriesLabels methods send identical requests for identical
                // inputs.
                return BaseDataAccess.Select<string>(db, "usp_GetSeriesByAwardingOrganisationCentreID", parameters);
            }
        }

        /// <summary>
        /// Get learning units for aowarding organization id
        /// </summary>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <param name="seriesLabel">seriesLabel</param>
        /// <param name="searchTextValue">searchTextValue</param>
        /// <param name="searchPCDetailsForColumn">searchPCDetailsForColumn</param>
        /// <param name="gridOption">gridOption</param>
        /// <returns>SmartGridResult<LearningUnit></returns>
        public static SmartGridResult<LearningUnit> GetLearningUnits(int awardingOrganisationCentreId, string seriesLabel, string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
        {
            // Validation
            if (gridOption == null)
            {
                // Checked first because Sort, Filter, Page and PageSize are all read from
                // gridOption; with a null value no context is ever created.
                throw new ArgumentNullException("gridOption");
            }

            // Build sort order
            string orderBy = gridOption.Sort.OrderBy();

            // Build where clause
            string whereClause = gridOption.Filter.WhereClause<LearningUnit>();

            // The sort and filter strings are built before the context opens, so an exception
            // while building them never creates a context.
            using (var db = new ELRALINEntities())
            {
                // Build parameters
                SqlParameter totalCount = new SqlParameter("@TotalCount", System.Data.SqlDbType.BigInt);
                // Output direction makes the procedure write its value back into this same
                // SqlParameter object, which is why the object itself is kept in totalCount and
                // added to the list rather than a copy of its value.
                totalCount.Direction = ParameterDirection.Output;
                // Seeded with 0; totalCount.Value is read only after Select returns, so reading it
                // any earlier would just give back this seed.
                totalCount.Value = 0;
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(totalCount);
                parameters.Add(new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId));
                // The series label is sent as given, with no blank check, trimming or quote
                // conversion, unlike the search text below.
                parameters.Add(new SqlParameter("@SeriesLabel", seriesLabel));       
                parameters.Add(new SqlParameter("@OrderBy", orderBy));
                parameters.Add(new SqlParameter("@GridWhereClause", whereClause));
                parameters.Add(new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(new SqlParameter("@PageSize", gridOption.PageSize));
                // Column and text travel together: when the search text is null, empty or only
                // whitespace, both are sent as null, so a column name without search text is
                // dropped. Example: searchTextValue "   " with a column name sends null for both
                // parameters.
                parameters.Add(new SqlParameter("@SearchPCDetialForColumn", string.IsNullOrWhiteSpace(searchTextValue) ? null : searchPCDetailsForColumn));
                // If the search string has single quote then it should be replaced with ''(2 single quotes)
                parameters.Add(new SqlParameter("@SearchTextValue", string.IsNullOrWhiteSpace(searchTextValue) ? null : searchTextValue.Trim().ConvertSingleQuoteToSqlString()));
                // Call stored procedure
                var learningUnits = BaseDataAccess.Select<LearningUnit>(db, "usp_GetProductCatalogueLearningUnits", parameters);
                // Convert.ToInt32 narrows the BigInt output: a returned 137 becomes 137, a value
                // above 2147483647 throws OverflowException and a DBNull value throws
                // InvalidCastException. AsQueryable wraps the in-memory list, so any further query
                // over the grid result runs in memory over the rows already returned, not in the
                // database.
                return new SmartGridResult<LearningUnit>(learningUnits.AsQueryable(), Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }


    }

    /// <summary>
    /// Contains stored procedure call for Pathway
    /// </summary>
    public static class ProductCataloguePathway
    {
        /// <summary>
        /// Gets series labels for the qualification element type
        /// </summary>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <param name="qualificationElementType">qualificationElementType</param>
        /// <returns>IList<string></returns>
        public static IList<string> GetSeriesLabels(int awardingOrganisationCentreId, QualificationElementType qualificationElementType)
        {
            // Identical to the learning unit version; only the enum value the caller passes
            // decides which labels are requested.
            using (var db = new ELRALINEntities())
            {
                // Build parameters
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@AwardingOrganisationCentreID", awardingOrganisationCentreId));
                parameters.Add(new SqlParameter("@QualificationElementType", qualificationElementType.GetDisplayName()));
                return BaseDataAccess.Select<string>(db, "usp_GetSeriesByAwardingOrganisationCentreID", parameters);
            }
        }

        /// <summary>
        /// Get pathway child nodes for qualification id passed 
        /// </summary>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <param name="qualificationElementId">qualificationElementId</param>
        /// <returns>IList<PathwayNodeModel></returns>
        public static IList<PathwayNodeModel> GetPathwayNodes(int awardingOrganisationCentreId, int qualificationElementId)
        {
            // Both ids are passed unchanged; the list is returned as the procedure gives it, with
            // no ordering or filtering added here.
            using (var db = new ELRALINEntities())
            {
                // Build parameters
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId));
                parameters.Add(new SqlParameter("@QualificationElementId", qualificationElementId));
                return BaseDataAccess.Select<PathwayNodeModel>(db, "usp_GetProductCataloguePathwayChildNodes", parameters);
            }
        }

        /// <summary>
        /// Get pathway root node for qualification id passed 
        /// </summary>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <param name="qualificationElementId">qualificationElementId</param>
        /// <returns>PathwayNodeModel</returns>
        public static PathwayNodeModel GetPathwayRootNode(int awardingOrganisationCentreId, int qualificationElementId)
        {
            // Uses the same two parameters as GetPathwayNodes but a different procedure, so the
            // root and its children are fetched by separate calls and separate contexts.
            using (var db = new ELRALINEntities())
            {
                // Build parameters
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId));
                parameters.Add(new SqlParameter("@QualificationElementId", qualificationElementId));
                var rootNodes = BaseDataAccess.Select<PathwayNodeModel>(db, "usp_GetProductCataloguePathwayRootNode", parameters);
                // FirstOrDefault keeps only the first row: any further rows are ignored, and when
                // no row comes back the method returns null, which callers must handle.
                return rootNodes.FirstOrDefault();
            }
        }

        /// <summary>
        /// Get pathways for awarding organization id
        /// </summary>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <param name="seriesLabel">seriesLabel</param>
        /// <param name="searchTextValue">searchTextValue</param>
        /// <param name="searchPCDetailsForColumn">searchPCDetailsForColumn</param>
        /// <param name="gridOption">gridOption</param>
        /// <returns>SmartGridResult<Pathway></returns>
        public static SmartGridResult<Pathway> GetPathways(int awardingOrganisationCentreId, string seriesLabel, string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
        {
            // Validation
            if (gridOption == null)
            {
                // Same guard as GetLearningUnits; all later steps read from gridOption.
                throw new ArgumentNullException("gridOption");
            }

            // Build sort order
            string orderBy = gridOption.Sort.OrderBy();

            // Build where clause
            string whereClause = gridOption.Filter.WhereClause<Pathway>();

            // The sort and filter strings were built outside the context, so only the procedure
            // call itself runs while the context is open.
            using (var db = new ELRALINEntities())
            {
                // Build parameters
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId));
                parameters.Add(new SqlParameter("@SeriesLabel", seriesLabel));
                parameters.Add(new SqlParameter("@OrderBy", orderBy));
                parameters.Add(new SqlParameter("@GridWhereClause", whereClause));
                parameters.Add(new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(new SqlParameter("@PageSize", gridOption.PageSize));
                // Here the output parameter is created after the paging inputs rather than first;
                // it is still this same object that is read once the call returns.
                SqlParameter totalCount = new SqlParameter("@TotalCount", System.Data.SqlDbType.BigInt);
                totalCount.Direction = ParameterDirection.Output;
                totalCount.Value = 0;
                parameters.Add(totalCount);
                // As in GetLearningUnits, a blank search text sends null for both the column and
                // the text, so a column choice alone has no effect.
                parameters.Add(new SqlParameter("@SearchPCDetialForColumn", string.IsNullOrWhiteSpace(searchTextValue) ? null : searchPCDetailsForColumn));
                // If the search string has single quote then it should be replaced with ''(2 single quotes)
                parameters.Add(new SqlParameter("@SearchTextValue", string.IsNullOrWhiteSpace(searchTextValue) ? null : searchTextValue.Trim().ConvertSingleQuoteToSqlString()));
                // Call stored procedure
                var pathways = BaseDataAccess.Select<Pathway>(db, "usp_GetProductCataloguePathways", parameters);
                // The count goes through the same narrowing conversion: a BigInt value above int
                // range throws OverflowException and DBNull throws InvalidCastException.
                return new SmartGridResult<Pathway>(pathways.AsQueryable(), Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }

    }

    /// <summary>
    /// Contains stored procedure call for PullMessages
    /// </summary>
    public static class PullMessages
    {
        /// <summary>
        /// Get the Active Awarding bodies from stored procedure
        /// </summary>
        /// <returns>List of active awarding organisations</returns>
        public static IList<ActiveAwardingOrganization> GetActiveAwardingOrganisation()
        {
            using (var db = new ELRALINEntities())
            {
                // Select is called with only the context and procedure name, since this procedure
                // takes no parameters.
                var activeAwardingBodies = BaseDataAccess.Select<ActiveAwardingOrganization>(db, "usp_GetActiveAwardingOrganisation");

                // The list is returned after leaving nothing else open; the context is disposed as
                // the using block exits.
                return activeAwardingBodies;
            }
        }

        /// <summary>
        /// Check the pull message sync status
        /// </summary>
        /// <param name="schoolId">Current schoolId</param>
        /// <param name="awardingOrganizationId">awardingOrganizationId</param>
        /// <returns>Status</returns>
        public static bool CheckPullMessageSync(int schoolId, int awardingOrganizationId)
        {
            // Stays false unless the procedure call, the cast of @Status and the commit all
            // succeed; on any failure the method throws instead of returning it.
            bool status = false;
            // Declared outside the outer try so the outer catch can see it; the inner catch sets
            // it to null after rolling back so the outer catch does not roll back a second time.
            System.Data.Entity.DbContextTransaction dbContextTransaction = null;

            try
            {
                // Parameters are built inside the outer try, so an exception here reaches the
                // outer catch while the transaction is still null and only rethrows.
                List<SqlParameter> param = new List<SqlParameter>();
                param.Add(new SqlParameter("@ELRALINSchoolId", schoolId));
                param.Add(new SqlParameter("@AwardingOrganisationId", awardingOrganizationId));

                // Created as BigInt but retyped to Bit a few lines below; the last assignment
                // wins, so the value comes back as a bool, which the cast after the call relies
                // on.
                SqlParameter output = new SqlParameter("@Status", SqlDbType.BigInt);
                output.Direction = ParameterDirection.Output;
                output.Value = 0;
                output.SqlDbType = SqlDbType.Bit;
                param.Add(output);

                using (var db = new ELRALINEntities())
                {
                    // Assigning in the using header keeps the transaction reachable through
                    // dbContextTransaction for the catch blocks; if BeginTransaction throws, the
                    // variable stays null.
                    using (dbContextTransaction = db.Database.BeginTransaction())
                    {
                        try
                        {
                            // Rows returned by Select are discarded; only the @Status value
                            // written back into the output parameter is used.
                            BaseDataAccess.Select<Model.SchoolUser>(db, "usp_CheckPullMessageSync", param);
                            // The cast unboxes directly, so a DBNull or any non-bool value throws
                            // InvalidCastException, which the inner catch turns into a rollback
                            // and rethrow.
                            status = (bool)output.Value;
                            // Commit comes after reading the status, so a failed cast never
                            // commits the transaction.
                            dbContextTransaction.Commit();
                        }
                        catch
                        {
                            // Undoes whatever the procedure did inside this transaction before the
                            // exception leaves the method.
                            dbContextTransaction.Rollback();
                            // Cleared so the outer catch sees null and skips its own Rollback for
                            // an exception already handled here.
                            dbContextTransaction = null;
                            // A bare throw keeps the original exception and stack trace for the
                            // caller.
                            throw;
                        }
                    }
                }
            }
            catch
            {
                // Only rolls back when the inner catch has not already handled the exception and
                // cleared the variable.
                if (dbContextTransaction != null)
                {
                    dbContextTransaction.Rollback();
                }

                // Every exception is rethrown, so callers never get a false status in place of a
                // failure.
                throw;
            }

            // Reached only after the procedure ran, the status was read and the transaction
            // committed.
            return status;
        }

        /// <summary>
        /// Release pull message sync lock
        /// </summary>
        /// <param name="schoolId">Current schoolId</param>
        /// <param name="awardingOrganizationId">awardingOrganizationId</param>
        public static void ReleasePullMessageSyncLock(int schoolId, int awardingOrganizationId)
        {
            // Follows the same transaction pattern as CheckPullMessageSync but sends no output
            // parameter and returns nothing; success is signalled only by not throwing.
            System.Data.Entity.DbContextTransaction dbContextTransaction = null;

            try
            {
                // Takes the same school and awarding organisation pair as CheckPullMessageSync,
                // under the same parameter names.
                List<SqlParameter> param = new List<SqlParameter>();
                param.Add(new SqlParameter("@ELRALINSchoolId", schoolId));
                param.Add(new SqlParameter("@AwardingOrganisationId", awardingOrganizationId));

                using (var db = new ELRALINEntities())
                {
                    using (dbContextTransaction = db.Database.BeginTransaction())
                    {
                        try
                        {
                            // Returned rows are ignored; the procedure is run only for its effect
                            // inside the transaction.
                            BaseDataAccess.Select<Model.SchoolUser>(db, "usp_ReleasePullMessageSyncLock", param);
                            // Commit happens only when the call returned without an exception.
                            dbContextTransaction.Commit();
                        }
                        catch
                        {
                            // Rolls back and clears the variable so the outer catch does not
                            // attempt a second rollback.
                            dbContextTransaction.Rollback();
                            dbContextTransaction = null;
                            // Rethrown unchanged so the caller sees the original failure.
                            throw;
                        }
                    }
                }
            }
            catch
            {
                // Non-null here only when the exception did not pass through the inner catch.
                if (dbContextTransaction != null)
                {
                    dbContextTransaction.Rollback();
                }

                // Every failure reaches the caller; nothing is swallowed.
                throw;
            }
        }

        /// <summary>
        /// Get list of centres from store procedure based on awarding organization id
        /// </summary>
        /// <param name="schoolId">Current schoolId</param>
        /// <param name="awardingOrganisationDetailId">awardingOrganisationDetailId</param>
        /// <returns>List of Centres</returns>
        public static IList<Centre> GetCentresByAwardingOrganizationId(int schoolId, int awardingOrganisationDetailId)
        {
            // Unlike the release and check methods, no transaction is opened; the parameters are
            // built before the context and both ids are passed unchanged.
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@ELRALINSchoolId", schoolId));
            param.Add(new SqlParameter("@AwardingOrganisationDetailId", awardingOrganisationDetailId));

            using (var db = new ELRALINEntities())
            {
                // The list is returned straight from the call, as built by Select, while the
                // context is disposed on exit.
                return BaseDataAccess.Select<Centre>(db, "usp_GetCentresByAwardingOrganization", param);
            }
        }

        /// <summary>
        /// Get list of schools from store procedure based on awarding organization id
        /// </summary>
        /// <param name="awardingOrganizationId">awardingOrganizationId</param>
        /// <returns>List of Schools</returns>
        public static IList<SchoolAwardingOrganizationDetail> GetSchoolsByAwardingOrganizationId(int awardingOrganizationId)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            // This parameter name uses the "Organization" spelling, while the centre lookup above
            // uses "Organisation" in its parameter name.
            param.Add(new SqlParameter("@AwardingOrganizationId", awardingOrganizationId));

            using (var db = new ELRALINEntities())
            {
                // Returned as given by the procedure, with no filtering or ordering here.
                return BaseDataAccess.Select<SchoolAwardingOrganizationDetail>(db, "usp_GetSchoolsByAwardingOrganization", param);
            }
        }
    }

    /// <summary>
    /// This class provides database methods on Product Catalogue Scheme
    /// </summary>
    public static class ProductCatalogueScheme
    {
        /// <summary>
        /// Get Organizations Qualification types
        /// </summary>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <returns>IList<string></returns>
        public static IList<string> GetQualificationTypes(int awardingOrganisationCentreId)
        {
            // Only the centre id is sent; the strings come back as the procedure returns them,
            // with no trimming or de-duplication done here.
            using (var db = new ELRALINEntities())
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@AwardingOrganisationCentreID", awardingOrganisationCentreId));
                return BaseDataAccess.Select<string>(db, "usp_GetQualificationTypesByAwardingOrganisationCentreID", parameters);
            }
        }

        /// <summary>
        /// Get seriese lables for dropdown
        /// </summary>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <param name="qualificationElementType">qualificationElementType</param>
        /// <returns>IList<string></returns>
        public static IList<string> GetSeriesLabels(int awardingOrganisationCentreId, QualificationElementType qualificationElementType)
        {
            // The third copy of the series label lookup; all three send the same procedure name
            // and parameter names.
            using (var db = new ELRALINEntities())
            {
                // Build parameters
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@AwardingOrganisationCentreID", awardingOrganisationCentreId));
                parameters.Add(new SqlParameter("@QualificationElementType", qualificationElementType.GetDisplayName()));
                return BaseDataAccess.Select<string>(db, "usp_GetSeriesByAwardingOrganisationCentreID", parameters);
            }
        }

        /// <summary>
        /// Get Product Catalogue Scheme values
        /// </summary>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <param name="qualificationType">qualificationType</param>
        /// <param name="seriesLabel">seriesLabel</param>
        /// <param name="searchTextValue">searchTextValue</param>
        /// <param name="searchPCDetailsForColumn">searchPCDetailsForColumn</param>
        /// <param name="gridOption">gridOption</param>
        /// <returns>SmartGridResult<Scheme></returns>
        public static SmartGridResult<Scheme> GetSchemes(int awardingOrganisationCentreId, string qualificationType, string seriesLabel, string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
        {
            // Validation
            if (gridOption == null)
            {
                // Same guard as the other grid methods; Sort, Filter, Page and PageSize all come
                // from gridOption.
                throw new ArgumentNullException("gridOption");
            }

            // Build sort order
            string orderBy = gridOption.Sort.OrderBy();

            // Build where clause
            string whereClause = gridOption.Filter.WhereClause<Scheme>();

            // The sort and filter strings are ready before the context opens.
            using (var db = new ELRALINEntities())
            {
                // Build parameters
                SqlParameter totalCount = new SqlParameter("@TotalCount", System.Data.SqlDbType.BigInt);
                totalCount.Direction = ParameterDirection.Output;
                totalCount.Value = 0;
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId));
                // Unlike the other grid methods, blank filters are sent as DBNull.Value, an
                // explicit SQL NULL, rather than as the caller's string. Example:
                // qualificationType " " sends NULL, while a non-blank value is sent untrimmed.
                if (!string.IsNullOrWhiteSpace(qualificationType))
                {
                    parameters.Add(new SqlParameter("@QualificationType", qualificationType));
                }
                else
                {
                    parameters.Add(new SqlParameter("@QualificationType", DBNull.Value));
                }
                // Same rule for the series label: null, empty or whitespace becomes DBNull.Value,
                // anything else is passed through unchanged.
                if (!string.IsNullOrWhiteSpace(seriesLabel))
                {
                    parameters.Add(new SqlParameter("@SeriesLabel", seriesLabel));
                }
                else
                {
                    parameters.Add(new SqlParameter("@SeriesLabel", DBNull.Value));
                }
                // The output count is added after the two filters here; its value is read only
                // after Select returns.
                parameters.Add(totalCount);
                parameters.Add(new SqlParameter("@OrderBy", orderBy));
                parameters.Add(new SqlParameter("@GridWhereClause", whereClause));
                parameters.Add(new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(new SqlParameter("@PageSize", gridOption.PageSize));
                // A blank search text sends null for both the column name and the text, as in the
                // learning unit and pathway searches.
                parameters.Add(new SqlParameter("@SearchPCDetialForColumn", string.IsNullOrWhiteSpace(searchTextValue) ? null : searchPCDetailsForColumn));
                // If the search string has single quote then it should be replaced with ''(2 single quotes)
                parameters.Add(new SqlParameter("@SearchTextValue", string.IsNullOrWhiteSpace(searchTextValue) ? null : searchTextValue.Trim().ConvertSingleQuoteToSqlString()));
                // Call stored procedure
                var scheme = BaseDataAccess.Select<Scheme>(db, "usp_GetProductCatalogueSchemes", parameters);
                // The count is narrowed with Convert.ToInt32, so a BigInt value above 2147483647
                // throws OverflowException and DBNull throws InvalidCastException.
                return new SmartGridResult<Scheme>(scheme.AsQueryable(), Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }


    }

    /// <summary>
    /// This class provides database methods on Product Catalogue QE Additional Key Event Fees
    /// </summary>
    public static class QEAdditionalDataKeyEventFees
    {

        /// <summary>
        /// Get Product Catalogue QE Additional Key Event Fees
        /// </summary>
        /// <param name="qualificationElementId">qualificationElementId</param>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <param name="availabilityId">availabilityId</param>
        /// <param name="gridOption">gridOption</param>
        /// <returns>SmartGridResult<QEAdditionalDataKeyEventFee></returns>
        public static SmartGridResult<QEAdditionalDataKeyEventFee> GetQEAdditionalDataKeyEventsFee(int qualificationElementId, int awardingOrganisationCentreId, int availabilityId, SmartGridProperties gridOption)
        {
            // Validation
            if (gridOption == null)
            {
                // Checked before any grid string is built or any context is created.
                throw new ArgumentNullException("gridOption");
            }

            // Build sort order
            string orderBy = gridOption.Sort.OrderBy();

            // Build where clause
            string whereClause = gridOption.Filter.WhereClause<QEAdditionalDataKeyEventFee>();

            // These grid methods take no search text; rows are narrowed only by the ids,
            // availabilityId and the grid filter.
            using (var db = new ELRALINEntities())
            {
                // Build parameters
                SqlParameter totalCount = new SqlParameter("@TotalCount", System.Data.SqlDbType.BigInt);
                totalCount.Direction = ParameterDirection.Output;
                totalCount.Value = 0;
                List<SqlParameter> parameters = new List<SqlParameter>();
                // The id parameter names here start with a lowercase letter, unlike the other grid
                // methods, and are sent as written.
                parameters.Add(new SqlParameter("@qualificationElementId", qualificationElementId));
                parameters.Add(new SqlParameter("@awardingOrganisationCentreId", awardingOrganisationCentreId));
                parameters.Add(totalCount);
                parameters.Add(new SqlParameter("@OrderBy", orderBy));
                parameters.Add(new SqlParameter("@GridWhereClause", whereClause));
                parameters.Add(new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(new SqlParameter("@PageSize", gridOption.PageSize));
                // AvailabilityId is added after the paging values; the output count was registered
                // earlier in the list.
                parameters.Add(new SqlParameter("@AvailabilityId", availabilityId));
                // Call stored procedure
                var qeAdditionalDataKeyEventFeesList = BaseDataAccess.Select<QEAdditionalDataKeyEventFee>(db, "usp_SelectQEAdditionalDataKeyEventFeeList", parameters);
                // The count read back after the call is narrowed to int; a value beyond int range
                // throws rather than being cut.
                return new SmartGridResult<QEAdditionalDataKeyEventFee>(qeAdditionalDataKeyEventFeesList.AsQueryable(), Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }

    }

    /// <summary>
    /// This class provides database methods on Product Catalogue QE Additional Key Event
    /// </summary>
    public static class QEAdditionalDataKeyEvents
    {

        /// <summary>
        /// Get Product Catalogue QE Additional Key Event
        /// </summary>
        /// <param name="qualificationElementId">qualificationElementId</param>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <param name="availabilityId">availabilityId</param>
        /// <param name="gridOption">gridOption</param>
        /// <returns>SmartGridResult<QEAdditionalDataKeyEvent></returns>
        public static SmartGridResult<QEAdditionalDataKeyEvent> GetQEAdditionalDataKeyEvents(int qualificationElementId, int awardingOrganisationCentreId, int availabilityId, SmartGridProperties gridOption)
        {
            // Validation
            if (gridOption == null)
            {
                // Same guard as the fee method; gridOption supplies sort, filter and paging.
                throw new ArgumentNullException("gridOption");
            }

            // Build sort order
            string orderBy = gridOption.Sort.OrderBy();

            // Build where clause
            string whereClause = gridOption.Filter.WhereClause<QEAdditionalDataKeyEvent>();

            // Built like GetQEAdditionalDataKeyEventsFee, with the same parameters in the same
            // order but a different procedure and row type.
            using (var db = new ELRALINEntities())
            {
                // Build parameters
                SqlParameter totalCount = new SqlParameter("@TotalCount", System.Data.SqlDbType.BigInt);
                totalCount.Direction = ParameterDirection.Output;
                totalCount.Value = 0;
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@qualificationElementId", qualificationElementId));
                parameters.Add(new SqlParameter("@awardingOrganisationCentreId", awardingOrganisationCentreId));
                parameters.Add(totalCount);
                parameters.Add(new SqlParameter("@OrderBy", orderBy));
                parameters.Add(new SqlParameter("@GridWhereClause", whereClause));
                parameters.Add(new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(new SqlParameter("@PageSize", gridOption.PageSize));
                // The availability id is the only parameter beyond the ids and grid options; there
                // is no search text here.
                parameters.Add(new SqlParameter("@AvailabilityId", availabilityId));

                // Call stored procedure
                var qeAdditionalDataKeyEventList = BaseDataAccess.Select<QEAdditionalDataKeyEvent>(db, "usp_SelectQEAdditionalDataKeyEventList", parameters);
                // Wraps the rows returned for this page with the narrowed total so the grid can
                // show the full count while holding only these rows.
                return new SmartGridResult<QEAdditionalDataKeyEvent>(qeAdditionalDataKeyEventList.AsQueryable(), Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }

    }

    /// <summary>
    /// This class provides database methods on Product Catalogue QE Availability
    /// </summary>
    public static class QEAvailability
    {

        /// <summary>
        /// Get Product Catalogue QE Availability
        /// </summary>
        /// <param name="qualificationElementId">qualificationElementId</param>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <param name="seriesLabel">seriesLabel</param>
        /// <param name="gridOption">gridOption</param>
        /// <returns>SmartGridResult<QEAdditionalData></returns>
        public static SmartGridResult<QEAdditionalData> GetQEAvailability(int qualificationElementId, int awardingOrganisationCentreId, string seriesLabel, SmartGridProperties gridOption)
        {
            // Validation
            if (gridOption == null)
            {
                // Rejects a null gridOption before anything else reads from it.
                throw new ArgumentNullException("gridOption");
            }

            // Build sort order
            string orderBy = gridOption.Sort.OrderBy();

            // Build where clause
            string whereClause = gridOption.Filter.WhereClause<QEAdditionalData>();

            // The context is opened only after the sort and filter strings exist.
            using (var db = new ELRALINEntities())
            {
                // Build parameters
                SqlParameter totalCount = new SqlParameter("@TotalCount", System.Data.SqlDbType.BigInt);
                totalCount.Direction = ParameterDirection.Output;
                totalCount.Value = 0;
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@qualificationElementId", qualificationElementId));
                parameters.Add(new SqlParameter("@awardingOrganisationCentreId", awardingOrganisationCentreId));
                parameters.Add(totalCount);
                parameters.Add(new SqlParameter("@OrderBy", orderBy));
                parameters.Add(new SqlParameter("@GridWhereClause", whereClause));
                parameters.Add(new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(new SqlParameter("@PageSize", gridOption.PageSize));
                // Unlike the search text in other methods, the series label is neither trimmed nor
                // checked for blank here; only its single quotes are converted before it is sent.
                parameters.Add(new SqlParameter("@SeriesLabel", seriesLabel.ConvertSingleQuoteToSqlString()));
                // Call stored procedure
                var additionalDataList = BaseDataAccess.Select<QEAdditionalData>(db, "usp_SelectQEAdditionalDataList", parameters);
                // The total comes back through the BigInt output and is narrowed with
                // Convert.ToInt32 before wrapping the in-memory rows.
                return new SmartGridResult<QEAdditionalData>(additionalDataList.AsQueryable(), Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }
    }

    /// <summary>
    /// This class provides database methods on Product Catalogue QE Grade Boundary
    /// </summary>
    public static class QEGradeBoundary
    {

        /// <summary>
        /// Get Product Catalogue QE Grade Boundary
        /// </summary>
        /// <param name="qualificationElementId">qualificationElementId</param>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <param name="availabilityId">availabilityId</param>
        /// <param name="gridOption">gridOption</param>
        /// <returns>SmartGridResult<GradeBoundary></returns>
        public static SmartGridResult<GradeBoundary> GetQEGradeBoundary(int qualificationElementId, int awardingOrganisationCentreId, int availabilityId, SmartGridProperties gridOption)
        {
            // Validation
            if (gridOption == null)
            {
                // Same guard as every grid method; without gridOption there is no sort, filter or
                // page to send.
                throw new ArgumentNullException("gridOption");
            }

            // Build sort order
            string orderBy = gridOption.Sort.OrderBy();

            // Build where clause
            string whereClause = gridOption.Filter.WhereClause<GradeBoundary>();

            // The inputs are added first and the output count last, the reverse of the fee and
            // event methods.
            using (var db = new ELRALINEntities())
            {
                // Build parameters
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@qualificationElementId", qualificationElementId));
                parameters.Add(new SqlParameter("@awardingOrganisationCentreId", awardingOrganisationCentreId));
                parameters.Add(new SqlParameter("@AvailabilityId", availabilityId));
                parameters.Add(new SqlParameter("@OrderBy", orderBy));
                parameters.Add(new SqlParameter("@GridWhereClause", whereClause));
                parameters.Add(new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(new SqlParameter("@PageSize", gridOption.PageSize));
                // The output parameter is built after all inputs; the object added to the list is
                // the same one read after the call.
                SqlParameter totalCount = new SqlParameter("@TotalCount", System.Data.SqlDbType.BigInt);
                totalCount.Direction = ParameterDirection.Output;
                totalCount.Value = 0;
                parameters.Add(totalCount);
                // Call stored procedure
                var gradeBoundaries = BaseDataAccess.Select<GradeBoundary>(db, "usp_SelectQEGradeBoundaryList", parameters);
                // Reads the count only after Select returns, so the value is the one the procedure
                // wrote back rather than the seeded 0.
                return new SmartGridResult<GradeBoundary>(gradeBoundaries.AsQueryable(), Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }
    }

    /// <summary>
    /// This class provides database methods on Product Catalogue QE Maximum Marks
    /// </summary>
    public static class QEMaximumMarks
    {

        /// <summary>
        /// Get Product Catalogue QE Maximum Marks
        /// </summary>
        /// <param name="qualificationElementId">qualificationElementId</param>
        /// <param name="awardingOrganisationCentreId">awardingOrganisationCentreId</param>
        /// <param name="availabilityId">availabilityId</param>
        /// <param name="gridOption">gridOption</param>
        /// <returns>SmartGridResult<MaximumMarks></returns>
        public static SmartGridResult<MaximumMarks> GetQEMaximumMarks(int qualificationElementId, int awardingOrganisationCentreId, int availabilityId, SmartGridProperties gridOption)
        {
            // Validation
            if (gridOption == null)
            {
                // Rejects a null gridOption before sort, filter or paging are read.
                throw new ArgumentNullException("gridOption");
            }

            // Build sort order
            string orderBy = gridOption.Sort.OrderBy();

            // Build where clause
            string whereClause = gridOption.Filter.WhereClause<MaximumMarks>();

            // Same layout as GetQEGradeBoundary, differing only in the procedure name and row
            // type.
            using (var db = new ELRALINEntities())
            {
                // Build parameters
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@qualificationElementId", qualificationElementId));
                parameters.Add(new SqlParameter("@awardingOrganisationCentreId", awardingOrganisationCentreId));
                parameters.Add(new SqlParameter("@AvailabilityId", availabilityId));
                parameters.Add(new SqlParameter("@OrderBy", orderBy));
                parameters.Add(new SqlParameter("@GridWhereClause", whereClause));
                parameters.Add(new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(new SqlParameter("@PageSize", gridOption.PageSize));
                // Registered last, as in the grade boundary method; its Output direction lets the
                // procedure write the total back into this object.
                SqlParameter totalCount = new SqlParameter("@TotalCount", System.Data.SqlDbType.BigInt);
                totalCount.Direction = ParameterDirection.Output;
                totalCount.Value = 0;
                parameters.Add(totalCount);
                // Call stored procedure
                var maximumMarks = BaseDataAccess.Select<MaximumMarks>(db, "usp_SelectQEMaximumMarksList", parameters);
                // Narrows the BigInt total to int, so an out-of-range value throws
                // OverflowException and DBNull throws InvalidCastException.
                return new SmartGridResult<MaximumMarks>(maximumMarks.AsQueryable(), Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }
    }
}
