/*
 * Reads qualification element data for an awarding organisation centre through stored procedures,
 * each method using a fresh ELRALINEntities context that is disposed of before it returns. One
 * method calls a check procedure for an ELRALIN school and centre pair and returns its first
 * integer result. The five grid methods follow one pattern: they reject null grid options, turn
 * sort and filter into strings, and add a BigInt @TotalCount output parameter, the page number and
 * size, and the centre and element ids. They then wrap the returned rows and the count in a
 * SmartGridResult. The grid methods differ only in procedure, row type and which id parameters
 * they send.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using ELRALIN.DataLayer.Common;
using ELRALIN.Model;
using System.Data.Entity.Validation;

namespace ELRALIN.DataLayer
{
    /// <summary>
    ///     This class deals accessing  Qualification Element data
    /// </summary>
    public static class QualificationElement
    {
        /// <summary>
        /// This method is used to check SS Centre has qualification element or not
        /// </summary>
        /// <param name="elraLinSchoolId">ELRALIN school Id</param>
        /// <param name="awardingOrganisationCentreId">Association award school Id</param>
        /// <returns></returns>
        public static int IsProductCatalogueExists(int elraLinSchoolId, int awardingOrganisationCentreId)
        {
            // The context is scoped to this call, so the check leaves no connection or tracked
            // entities behind.
            using (ELRALINEntities context = new ELRALINEntities())
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@ELRALINSchoolId", elraLinSchoolId));
                parameters.Add(new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId));

                // The result is the first int the procedure returns, or 0 when it returns no rows;
                // a caller therefore cannot tell an empty result from a returned 0.
                return BaseDataAccess.Select<int>(context, "usp_CheckQualificationElementExistOrNotByAOCentreId", parameters).FirstOrDefault();
            }
        }
        /// <summary>
        ///     This method performs database operations and gets SmartGrid data.
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="qeParentId"></param>
        /// <param name="gridOption">This parameter is used to perform smart grid operations
        ///         Sorting, Paging and Filtering.</param>
        /// <returns>Returns an query-able list.</returns>
        public static SmartGridResult<QualificationElementRelationship> GetQualificationElementRelationships(
            int awardingOrganisationCentreId, int qeParentId, SmartGridProperties gridOption)
        {
            // Thrown before the context is created, so null grid options never reach the database.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // Both strings are built before the context opens; they carry the grid's sort and
            // filter to the procedure rather than being applied to the rows here.
            string orderBy = gridOption.Sort.OrderBy();
            string wherClause = gridOption.Filter.WhereClause<QualificationElementRelationship>();

            using (ELRALINEntities context = new ELRALINEntities())
            {
                // @TotalCount is filled by the procedure and read after Select; its initial 0 is
                // what becomes the grid total if nothing overwrites it.
                SqlParameter totalCount = new SqlParameter("@TotalCount", SqlDbType.BigInt);
                totalCount.Direction = ParameterDirection.Output;
                totalCount.Value = 0;

                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(
                    totalCount);
                parameters.Add(
                    new SqlParameter("@OrderBy", orderBy));
                parameters.Add(
                    new SqlParameter("@GridWhereClause", wherClause));
                parameters.Add(
                    new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(
                    new SqlParameter("@PageSize", gridOption.PageSize));
                // These grid queries are scoped by centre and parent element id, not by school id
                // as in the transaction log methods.
                parameters.Add(
                    new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId));
                parameters.Add(
                    new SqlParameter("@QEParentId", qeParentId));
                var info = BaseDataAccess.Select<QualificationElementRelationship>(
                    context, "usp_GetQualificationElementRelationships", parameters);

                // If the procedure writes 25 to @TotalCount, the result carries 25 as its total
                // however many rows info holds for the page; a value beyond Int32 range throws
                // OverflowException, and DBNull throws InvalidCastException.
                return new SmartGridResult<QualificationElementRelationship>(info.AsQueryable(),
                    Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        ///     This method performs database operations and gets SmartGrid data.
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="qeParentId"></param>
        /// <param name="gridOption">This parameter is used to perform smart grid operations
        ///         Sorting, Paging and Filtering.</param>
        /// <returns>Returns an query-able list.</returns>
        ///  
        public static SmartGridResult<QualificationElementPreference> GetQEPreferences(
            int awardingOrganisationCentreId, int qeParentId, SmartGridProperties gridOption)
        {
            // Same null check as the other grid methods, raised before any database work.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            string orderBy = gridOption.Sort.OrderBy();
            // The filter string is built against QualificationElementPreference, the same type the
            // procedure's rows are read as.
            string wherClause = gridOption.Filter.WhereClause<QualificationElementPreference>();

            using (ELRALINEntities context = new ELRALINEntities())
            {
                SqlParameter totalCount = new SqlParameter("@TotalCount", SqlDbType.BigInt);
                totalCount.Direction = ParameterDirection.Output;
                totalCount.Value = 0;

                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(
                    totalCount);
                parameters.Add(
                    new SqlParameter("@OrderBy", orderBy));
                parameters.Add(
                    new SqlParameter("@GridWhereClause", wherClause));
                parameters.Add(
                    new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(
                    new SqlParameter("@PageSize", gridOption.PageSize));
                parameters.Add(
                    new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId));
                parameters.Add(
                    new SqlParameter("@QEParentId", qeParentId));
                // Sends the same parameters as the relationship grid; only the procedure name and
                // the row type differ.
                var info = BaseDataAccess.Select<QualificationElementPreference>(
                    context, "usp_GetQualificationElementPreferences", parameters);

                // The count is converted and combined with the rows exactly as in the relationship
                // grid.
                return new SmartGridResult<QualificationElementPreference>(info.AsQueryable(),
                    Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        ///     This method performs database operations and gets SmartGrid data.
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="qeParentId"></param>
        /// <param name="gridOption">This parameter is used to perform smart grid operations
        ///         Sorting, Paging and Filtering.</param>
        /// <returns>Returns an query-able list.</returns>
        ///  
        public static SmartGridResult<QualificationElementLearnerIdentifier> GetQELearnerIdentifiers(
            int awardingOrganisationCentreId, int qeParentId, SmartGridProperties gridOption)
        {
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // Sort and filter are prepared for QualificationElementLearnerIdentifier before the
            // context opens, as in the other grid methods.
            string orderBy = gridOption.Sort.OrderBy();
            string wherClause = gridOption.Filter.WhereClause<QualificationElementLearnerIdentifier>();

            using (ELRALINEntities context = new ELRALINEntities())
            {
                SqlParameter totalCount = new SqlParameter("@TotalCount", SqlDbType.BigInt);
                totalCount.Direction = ParameterDirection.Output;
                totalCount.Value = 0;

                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(
                    totalCount);
                parameters.Add(
                    new SqlParameter("@OrderBy", orderBy));
                parameters.Add(
                    new SqlParameter("@GridWhereClause", wherClause));
                parameters.Add(
                    new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(
                    new SqlParameter("@PageSize", gridOption.PageSize));
                parameters.Add(
                    new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId));
                parameters.Add(
                    new SqlParameter("@QEParentId", qeParentId));
                // Again the centre and parent id pair with the shared paging parameters; only the
                // procedure name and row type change.
                var info = BaseDataAccess.Select<QualificationElementLearnerIdentifier>(
                    context, "usp_GetQualificationElementLearnerIdentifiers", parameters);

                return new SmartGridResult<QualificationElementLearnerIdentifier>(info.AsQueryable(),
                    Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        ///     This method performs database operations and gets SmartGrid data.
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="qeParentId"></param>
        /// <param name="qeAvailabilityId"></param>
        /// <param name="gridOption">This parameter is used to perform smart grid operations
        ///         Sorting, Paging and Filtering.</param>
        /// <returns>Returns an query-able list.</returns>
        ///  
        public static SmartGridResult<QualificationElementAssessmentMaterial> GetQualificationElementAssessmentMaterials(
            int awardingOrganisationCentreId, int qeParentId, int qeAvailabilityId, SmartGridProperties gridOption)
        {
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // The filter string is built for QualificationElementAssessmentMaterial, matching the
            // type Select returns for this grid.
            string orderBy = gridOption.Sort.OrderBy();
            string wherClause = gridOption.Filter.WhereClause<QualificationElementAssessmentMaterial>();

            using (ELRALINEntities context = new ELRALINEntities())
            {
                SqlParameter totalCount = new SqlParameter("@TotalCount", SqlDbType.BigInt);
                totalCount.Direction = ParameterDirection.Output;
                totalCount.Value = 0;

                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(
                    totalCount);
                parameters.Add(
                    new SqlParameter("@OrderBy", orderBy));
                parameters.Add(
                    new SqlParameter("@GridWhereClause", wherClause));
                parameters.Add(
                    new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(
                    new SqlParameter("@PageSize", gridOption.PageSize));
                parameters.Add(
                    new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId));
                parameters.Add(
                    new SqlParameter("@QEParentId", qeParentId));
                // @QEAvailabilityId is sent only by this method, alongside the centre and parent
                // ids, so callers must supply an availability id for every assessment material
                // request.
                parameters.Add(
                    new SqlParameter("@QEAvailabilityId", qeAvailabilityId));
                var info = BaseDataAccess.Select<QualificationElementAssessmentMaterial>(
                    context, "usp_GetQualificationElementAssessmentMaterial", parameters);

                // The total is read from the output parameter after Select, with the same Int32
                // conversion limits as the other grids.
                return new SmartGridResult<QualificationElementAssessmentMaterial>(info.AsQueryable(),
                    Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        ///     This method performs database operations and gets SmartGrid data.
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="qualificationElementId"></param>
        /// <param name="gridOption">This parameter is used to perform smart grid operations
        ///         Sorting, Paging and Filtering.</param>
        /// <returns>Returns an query-able list.</returns>
        ///  
        public static SmartGridResult<QualificationElementGrade> GetQEGrades(
            int awardingOrganisationCentreId, int qualificationElementId, SmartGridProperties gridOption)
        {
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // The sort and filter strings are computed before any database work, so an invalid
            // grid setting surfaces before a context is created.
            string orderBy = gridOption.Sort.OrderBy();
            string wherClause = gridOption.Filter.WhereClause<QualificationElementGrade>();

            // The context exists only for this call; the returned result holds the rows Select
            // produced and the converted count.
            using (ELRALINEntities context = new ELRALINEntities())
            {
                SqlParameter totalCount = new SqlParameter("@TotalCount", SqlDbType.BigInt);
                totalCount.Direction = ParameterDirection.Output;
                totalCount.Value = 0;

                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(
                    totalCount);
                parameters.Add(
                    new SqlParameter("@OrderBy", orderBy));
                parameters.Add(
                    new SqlParameter("@GridWhereClause", wherClause));
                parameters.Add(
                    new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(
                    new SqlParameter("@PageSize", gridOption.PageSize));
                parameters.Add(
                    new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId));
                // This method sends the element's own id as @QEQualificationElementId instead of
                // @QEParentId, so its callers pass a qualification element id rather than a parent
                // id.
                parameters.Add(
                    new SqlParameter("@QEQualificationElementId", qualificationElementId));
                var info = BaseDataAccess.Select<QualificationElementGrade>(
                    context, "usp_GetQualificationElementGrades", parameters);

                // The count from @TotalCount becomes the grid total; 0 stays if the procedure
                // never sets it.
                return new SmartGridResult<QualificationElementGrade>(info.AsQueryable(),
                    Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }
    }
}
