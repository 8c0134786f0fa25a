namespace ELRALIN.DataLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;

    using ELRALIN.DataLayer.Common;
    using ELRALIN.Global;
    using ELRALIN.Model;

    /// <summary>
    /// Defines the <see cref="Accounts" />
    /// </summary>
    public static class Accounts
    {
        /// <summary>
        /// The GetUserDetailsByUserName
        /// </summary>
        /// <param name="userName">The <see cref="string"/></param>
        /// <returns>The <see cref="UserDetail"/></returns>
        public static UserDetail GetUserDetailsByUserName(string userName)
        {
            //do the actual call here.
            using (var context = new ELRALINEntities())
            {
                // A null userName is sent as NULL: BaseDataAccess.Select maps null values to DBNull.
                var sqlParam = new List<SqlParameter>
                                   {
                                       new SqlParameter("@UserName", userName)
                                   };

                // FirstOrDefault returns null for an unknown user name, and callers must check for
                // that.
                return BaseDataAccess.Select<UserDetail>(context, "usp_GetUserDetailsByUserName", sqlParam).FirstOrDefault();
            }
        }

        /// <summary>
        /// Defines the GetUserRolesByUserId
        /// </summary>
        /// <param name="userId">The <see cref="Guid"/></param>
        /// <returns>The <see cref="IList{ELRALINRole}"/></returns>
        public static IList<ELRALINRole> GetUserRolesByUserId(Guid userId)
        {
            //do the actual call here.
            using (var context = new ELRALINEntities())
            {
                // The user id is a Guid, unlike the int ids used elsewhere in this layer.
                var sqlParam = new List<SqlParameter>
                                   {
                                       new SqlParameter("@UserId", userId)
                                   };

                // The list is returned as it comes from Select, so an empty list means the user
                // has no roles.
                return BaseDataAccess.Select<ELRALINRole>(context, "usp_GetUserRolesByUserId", sqlParam);
            }
        }

        /// <summary>
        /// The ResetPassword
        /// </summary>
        /// <param name="userId">The <see cref="Guid"/></param>
        /// <param name="passwordSalt">The <see cref="string"/></param>
        public static void ResetPassword(Guid userId, string passwordSalt)
        {
            // A null, empty or whitespace salt does nothing and raises no error, so the caller
            // gets no signal that nothing was reset.
            if (!string.IsNullOrWhiteSpace(passwordSalt))
            {
                using (var context = new ELRALINEntities())
                {
                    var sqlParam = new List<SqlParameter>
                                       {
                                           new SqlParameter("@UserId", userId),
                                           new SqlParameter("@PasswordSalt", passwordSalt),
                                           new SqlParameter("@LastPasswordChangedDate", DateTime.UtcNow)
                                       };
                    // Update executes the procedure, and its result is not checked, so an unknown
                    // user id passes silently.
                    BaseDataAccess.Update(context, "usp_ResetPasswordByUserId", sqlParam);
                }
            }
        }

        /// <summary>
        /// The ResetFirstLogOnForUser
        /// </summary>
        /// <param name="userName">The <see cref="string"/></param>
        public static void ResetFirstLogOnForUser(string userName)
        {
            using (var context = new ELRALINEntities())
            {
                // The user is found by name, not by id. A name that matches no user changes
                // nothing and raises no error.
                var sqlParam = new List<SqlParameter>
                                   {
                                       new SqlParameter("@UserName", userName),
                                   };

                BaseDataAccess.Update(context, "usp_ResetFirstLogonForUser", sqlParam);
            }
        }
    }
}
