namespace ELRALIN.DataLayer
{
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Data.Entity;
    using ELRALIN.Model;
    using System.Linq;
    using ELRALIN.Model.Ping;
    using ELRALIN.DataLayer.Common;
    using System.Data;
    
    /// <summary>
    ///     Class Awarding Organisations.
    /// </summary>
    public static class AwardingOrganisations
    {
        /// <summary>
        ///     Inserts an awarding organisation.
        /// </summary>
        /// <param name="awardingOrganisation"></param>
        /// <returns>The awarding organisation.</returns>
        public static int InsertAwardingOrganisation(AwardingOrganisation awardingOrganisation)
        {
            if (awardingOrganisation == null)
            {
                throw new System.ArgumentNullException("awardingOrganisation");
            }

            using (var ctx = new ELRALINEntities())
            {
                // Specify the parameters
                var sqlParameters = new List<SqlParameter>();

                sqlParameters.Add(new SqlParameter("@AONumber", awardingOrganisation.AONumber));
                sqlParameters.Add(new SqlParameter("@Name", awardingOrganisation.Name));
                sqlParameters.Add(new SqlParameter("@EndPoint", awardingOrganisation.EndPoint));
                // Only DbType is set here, so SqlClient works out the SQL type from Binary; a NULL
                // certificate is still sent as a typed binary NULL.
                SqlParameter misCertificate;
                if (awardingOrganisation.MisCertificate == null)
                {
                    // A null reference value would leave the parameter out of the call, so an
                    // explicit DBNull is sent instead.
                    misCertificate = new SqlParameter("@MISCertificate", System.DBNull.Value);
                }
                else
                {
                    misCertificate = new SqlParameter("@MISCertificate", awardingOrganisation.MisCertificate);
                }

                misCertificate.DbType = DbType.Binary;
                sqlParameters.Add(misCertificate);
                sqlParameters.Add(new SqlParameter("@ContactEmail", awardingOrganisation.ContactEmail));
                sqlParameters.Add(new SqlParameter("@Description", awardingOrganisation.Description));
                sqlParameters.Add(new SqlParameter("@PhoneNumber", awardingOrganisation.PhoneNumber));

                // The int result comes from the Insert helper for this procedure.
                return ctx.Insert<int>("usp_Insert_AwardingOrganisationDetails", sqlParameters);
            }
        }

        /// <summary>
        /// Selects the awarding organisations by centre identifier.
        /// </summary>
        /// <param name="elraLinSchoolId">The elralin school identifier.</param>
        /// <param name="centreId">The centre identifier.</param>
        /// <param name="awardingOrganisationsByCentreId">The awarding organisations by centre identifier.</param>
        /// <returns></returns>
        public static IList<PingAwardingOrganizationModel> SelectAwardingOrganisationsByCentreId(int elraLinSchoolId, int centreId, int awardingOrganisationsByCentreId)
        {
            using (var ctx = new ELRALINEntities())
            {
                var sqlParameters = new List<SqlParameter>();
                sqlParameters.Add(new SqlParameter("@ELRALINSchoolId", elraLinSchoolId));
                sqlParameters.Add(new SqlParameter("@CentreId", centreId));
                // The third argument is passed to the procedure as its own parameter alongside the
                // school and centre ids.
                sqlParameters.Add(new SqlParameter("@AwardingOrganisationsByCentreId", awardingOrganisationsByCentreId));
                return ctx.Select<PingAwardingOrganizationModel>("usp_Select_AwardingOrganisationsByCentreId", sqlParameters);
            }
        }
        /// <summary>
        ///     Selects a list of awarding organisations.
        /// </summary>
        /// <returns>A list of awarding organisations.</returns>
        public static IList<AwardingOrganisation> SelectAwardingOrganisationList(int? awardingOrganisationDetailId)
        {
            using (var ctx = new ELRALINEntities())
            {
                // Specify the parameters
                var sqlParameters = new List<SqlParameter>();
                // A null id is sent as DBNull by BaseDataAccess; the procedure then returns all
                // organisations.
                sqlParameters.Add(new SqlParameter("@AwardingOrganisationDetailId", awardingOrganisationDetailId));

                return ctx.Select<AwardingOrganisation>("usp_Select_AwardingOrganisationByUniqueKey", sqlParameters);

            }
        }
        /// <summary>
        /// Gets the awarding organisations heaving product catalogue by center identifier.
        /// </summary>
        /// <param name="elraLinSchoolId">The elralin school identifier.</param>
        /// <param name="centreId">The centre identifier.</param>
        /// <returns></returns>
        public static IList<AwardingOrganisation> GetAwardingOrganisationsHeavingProductCatalogueByCentreId(int elraLinSchoolId,int centreId)
        {
            using (var ctx = new ELRALINEntities())
            {
                var sqlParameters = new List<SqlParameter>();

                sqlParameters.Add(new SqlParameter("@ELRALINSchoolId", elraLinSchoolId));
                sqlParameters.Add(new SqlParameter("@CentreId", centreId));

                // The procedure name keeps the spelling used in the database and must match it
                // exactly.
                return
                    ctx.Select<AwardingOrganisation>("usp_GetAwardingOrganisationsHeavingProductCatalogueByCenterId",
                                                     sqlParameters);
            }
        }
    }
}
