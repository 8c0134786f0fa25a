namespace ELRALIN.DataLayer
{
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using ELRALIN.Model;
    using ELRALIN.DataLayer.Common;
    using System.Linq;

    /// <summary>
    ///     Class Centres.
    /// </summary>
    public static class Centres
    {
        /// <summary>
        ///     Inserts a centre.
        /// </summary>
        /// <param name="centre"></param>
        /// <returns>The centre.</returns>
        public static int InsertCentre(Centre centre)
        {
            if (centre == null)
            {
                throw new System.ArgumentNullException("centre");
            }

            using (var ctx = new ELRALINEntities())
            {
                // Specify the parameters
                var sqlParameters = new List<SqlParameter>();

                sqlParameters.Add(new SqlParameter("@ELRALINSchoolID", centre.ELRALINSchoolId));
                sqlParameters.Add(new SqlParameter("@CentreNumber", centre.CentreNumber));

                // The int result comes from the Insert helper for usp_Insert_Centres.
                return ctx.Insert<int>("usp_Insert_Centres", sqlParameters);
            }
        }

        /// <summary>
        ///     Selects the centres by school identifier linked awarding organization.
        /// </summary>
        /// <returns>The centres.</returns>
        public static IList<Centre> SelectCentresBySchoolIdLinkedAwardingOrganization(int elraLinSchoolId)
        {
            using (var ctx = new ELRALINEntities())
            {
                // Specify the parameters
                var sqlParameters = new List<SqlParameter>();

                sqlParameters.Add(new SqlParameter("@ELRALINSchoolId", elraLinSchoolId));

                return ctx.Select<Centre>(
                    "usp_Select_CentresBySchoolIdLinkedAwardingOrganisation",
                    sqlParameters);
            }

        }

        /// <summary>
        /// Despite the method name, this looks up by centre number; returns null when no centre
        /// matches.
        /// </summary>
        public static Centre SelectCentreByCentreName(string centreNumber)
        {
            using (var ctx = new ELRALINEntities())
            {
                var sqlParameters = new List<SqlParameter>();
                // A null centreNumber is sent as NULL: Select maps null values to DBNull.
                sqlParameters.Add(new SqlParameter("@centreNumber", centreNumber));

                return ctx.Select<Centre>(
                    "usp_Select_CentreByName",
                    sqlParameters).FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the centres by school identifier.
        /// </summary>
        /// <param name="schoolId">The school identifier.</param>
        /// <returns></returns>
        public static IList<Centre> GetCentresBySchoolId(int schoolId)
        {
            using (var ctx = new ELRALINEntities())
            {
                // Specify the parameters
                var sqlParameters = new List<SqlParameter>();

                sqlParameters.Add(new SqlParameter("@schoolID", schoolId));

                // Lists every centre for the school, unlike
                // SelectCentresBySchoolIdLinkedAwardingOrganization, which calls a separate
                // procedure.
                return ctx.Select<Centre>("usp_GetCentresBySchoolID", sqlParameters);
            }
        }
    }
}
