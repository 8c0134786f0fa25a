/*
 * Wraps the school-user stored procedures in static methods, and each method opens its own
 * ELRALINEntities context for one call and disposes it before returning. The grid list methods
 * turn the grid's sort and filter settings into SQL text. They pass that text with paging values
 * and read a total-count output parameter next to the returned rows. Bulk operations take user ids
 * as one comma-separated string and hand it on unchanged. Add and edit send the selected roles as
 * a table-valued parameter and run their procedure inside an explicit transaction. No state is
 * kept between calls.
 */
namespace ELRALIN.DataLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Linq;

    using ELRALIN.DataLayer.Common;
    using ELRALIN.Model;

    /// <summary>
    /// Class interacts with database.
    /// </summary>
    public static class SchoolUser
    {
        /// <summary>
        /// Get list of users by userType.
        /// Method uses stored procedure dbo.usp_GetSchoolUserList.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="roleId">user type</param>
        /// <param name="gridOption">Ajax grid properties</param>
        /// <returns>list of users</returns>
        /// <exception cref="ArgumentNullException">gridOptions is null.</exception>
        public static SmartGridResult<Model.SchoolUser> GetSchoolUserList(int schoolId, int roleId, SmartGridProperties gridOption)
        {
            // Checked first because Sort, Filter, Page and PageSize are all read from gridOption
            // below.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // Sort and filter are rendered to strings before any context is opened, so a failure
            // here never touches the database.
            string orderBy = gridOption.Sort.OrderBy();
            string whereClause = gridOption.Filter.WhereClause<Model.SchoolUser>();
            using (ELRALINEntities context = new ELRALINEntities())
            {
                // Output parameter for the total row count across all pages, separate from the one
                // page of rows returned; its starting Value is 0.
                SqlParameter total = new SqlParameter("@TotalCount", SqlDbType.BigInt) { Direction = ParameterDirection.Output, Value = 0 };

                // Names must match the procedure's parameter names; the output parameter sits in
                // the same list as the inputs.
                List<SqlParameter> parameters = new List<SqlParameter>
                {
                    new SqlParameter("@SchoolId", schoolId),
                    new SqlParameter("@RoleId", roleId),
                    total,
                    new SqlParameter("@OrderBy", orderBy),
                    new SqlParameter("@GridWhereClause", whereClause),
                    new SqlParameter("@PageNumber", gridOption.Page),
                    new SqlParameter("@PageSize", gridOption.PageSize)
                };

                // Runs the procedure and maps the rows to Model.SchoolUser; total.Value is read
                // only after this call, once the procedure has run.
                var result = BaseDataAccess.Select<Model.SchoolUser>(context, "usp_GetSchoolUserList", parameters);

                // The count arrives as BigInt, and Convert.ToInt32 throws OverflowException above
                // 2,147,483,647; a total of 57 is passed on as 57.
                return new SmartGridResult<Model.SchoolUser>(
                    result.AsQueryable<Model.SchoolUser>(),
                    Convert.ToInt32(total.Value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Get list of Super users by userType.
        /// Method uses stored procedure dbo.usp_GetSuperUserList.
        /// </summary>
        /// <param name="gridOption">Ajax grid properties</param>
        /// <returns>list of users</returns>
        /// <exception cref="ArgumentNullException">gridOptions is null.</exception>
        public static SmartGridResult<Model.SchoolUser> GetSuperUserList(SmartGridProperties gridOption)
        {
            // Same guard as GetSchoolUserList, since gridOption is dereferenced just below.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            string orderBy = gridOption.Sort.OrderBy();
            string whereClause = gridOption.Filter.WhereClause<Model.SchoolUser>();

            using (ELRALINEntities context = new ELRALINEntities())
            {
                SqlParameter total = new SqlParameter("@TotalCount", SqlDbType.BigInt) { Direction = ParameterDirection.Output, Value = 0 };

                // Same paging and count pattern as GetSchoolUserList but with no school or role
                // filter, so only grid settings reach the procedure.
                List<SqlParameter> parameters = new List<SqlParameter>
                {
                    total,
                    new SqlParameter("@OrderBy", orderBy),
                    new SqlParameter("@GridWhereClause", whereClause),
                    new SqlParameter("@PageNumber", gridOption.Page),
                    new SqlParameter("@PageSize", gridOption.PageSize)
                };

                var result = BaseDataAccess.Select<Model.SchoolUser>(context, "usp_GetSuperUserList", parameters);

                return new SmartGridResult<Model.SchoolUser>(
                    result.AsQueryable<Model.SchoolUser>(),
                    Convert.ToInt32(total.Value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets details of user selected for edit.
        /// Method uses stored procedure dbo.usp_GetSchoolUser.
        /// </summary>
        /// <param name="schoolId">id of school</param>
        /// <param name="roleId">user type</param>
        /// <param name="userId">identifies user to edit</param>
        /// <param name="isProfile">is it normal user profile not admin edit</param>
        /// <returns>school user profile details</returns>
        public static Model.SchoolUser GetSchoolUser(int schoolId, int roleId, Guid userId, bool isProfile)
        {
            using (ELRALINEntities context = new ELRALINEntities())
            {
                // UserId is typed UniqueIdentifier explicitly; isProfile goes in as @UserProfile.
                List<SqlParameter> parameters = new List<SqlParameter>
                {
                    new SqlParameter("@SchoolId", schoolId),
                    new SqlParameter("@RoleId", roleId),
                    new SqlParameter("@UserId", userId) { SqlDbType = SqlDbType.UniqueIdentifier },
                    new SqlParameter("@UserProfile", isProfile)
                };

                // Returns null when the procedure yields no row, and only the first row when it
                // yields several.
                return BaseDataAccess.Select<Model.SchoolUser>(context, "usp_GetSchoolUser", parameters).FirstOrDefault();
            }
        }

        /// <summary>
        /// Deletes one or more users.
        /// Method uses stored procedure dbo.usp_DeleteUsers.
        /// </summary>
        /// <param name="userIds">user ids seperated by comma</param>
        /// <returns>deleted user details</returns>
        public static IList<DeleteSchoolUser> DeleteUsers(string userIds)
        {
            using (ELRALINEntities context = new ELRALINEntities())
            {
                // The comma-separated id string is passed unchanged; its parsing happens in the
                // procedure.
                List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@UserIds", userIds) };
                return BaseDataAccess.Select<DeleteSchoolUser>(context, "usp_DeleteUsers", parameters);
            }
        }

        /// <summary>
        /// Get user details of user ids to be deleted.
        /// Method uses stored procedure dbo.usp_GetUserDetailsByUserIds.
        /// </summary>
        /// <param name="userIds">user ids seperated by comma</param>
        /// <returns>user details</returns>
        public static IList<UserDetail> GetUserDetailsByUserIds(string userIds)
        {
            using (ELRALINEntities context = new ELRALINEntities())
            {
                // Takes the same comma-separated id format as DeleteUsers.
                List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@UserIds", userIds) };
                return BaseDataAccess.Select<UserDetail>(context, "usp_GetUserDetailsByUserIds", parameters);
            }
        }

        /// <summary>
        /// Unlocks one or more user accounts.
        /// Method uses stored procedure dbo.usp_UnlockSelectedUsers.
        /// </summary>
        /// <param name="userIds">user ids seperated by comma</param>
        /// <param name="newPasswords">updated passwords</param>
        public static void UnlockUsers(string userIds, string newPasswords)
        {
            using (ELRALINEntities context = new ELRALINEntities())
            {
                // Both strings are passed unchanged; any splitting or matching of ids to passwords
                // happens in the procedure.
                List<SqlParameter> parameters = new List<SqlParameter>
                {
                    new SqlParameter("@UserIds", userIds),
                    new SqlParameter("@newPasswords", newPasswords)
                };

                // Update returns nothing to this method, so the caller gets no count of unlocked
                // users.
                BaseDataAccess.Update(context, "usp_UnlockSelectedUsers", parameters);
            }
        }

        /// <summary>
        /// Inserts new user.
        /// Method uses stored procedure dbo.usp_InsertSchoolUser.
        /// </summary>
        /// <param name="schoolUser">school user details</param>
        /// <param name="schoolId">user school id</param>
        public static void AddSchoolUser(Model.SchoolUser schoolUser, int schoolId)
        {
            // Guard before schoolUser's properties are read.
            if (schoolUser == null)
            {
                throw new ArgumentNullException("schoolUser");
            }

            // Declared outside the try so the outer catch can see whether a transaction is still
            // open.
            System.Data.Entity.DbContextTransaction transaction = null;
            // Declared outside the try so the finally block can dispose it.
            DataTable rolesDataTable = null;
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();

                parameters.Add(new SqlParameter("@SchoolId", schoolId));
                parameters.Add(new SqlParameter("@UserId", schoolUser.UserId) { SqlDbType = SqlDbType.UniqueIdentifier });

                // A single int column named ID gives the table the shape the dbo.ListInt table
                // type uses, with one row per selected role; roles {2, 5} become two rows.
                rolesDataTable = new DataTable("Roles") { Locale = CultureInfo.InvariantCulture };
                rolesDataTable.Columns.Add("ID", typeof(int));
                foreach (int roleId in schoolUser.SelectedRoles)
                {
                    rolesDataTable.Rows.Add(roleId);
                }

                // Structured with TypeName sends the DataTable as a table-valued parameter; an
                // empty SelectedRoles sends an empty table.
                parameters.Add(new SqlParameter("@RoleId", rolesDataTable)
                {
                    TypeName = "dbo.ListInt",
                    SqlDbType = System.Data.SqlDbType.Structured
                });

                // Names are trimmed before insert, so " Ann " is stored as "Ann"; the size is
                // fixed at 255 characters.
                parameters.Add(new SqlParameter("@Forename", schoolUser.Forename.Trim()) { SqlDbType = SqlDbType.NVarChar, Size = 255 });
                parameters.Add(new SqlParameter("@SurName", schoolUser.Surname.Trim()) { SqlDbType = SqlDbType.NVarChar, Size = 255 });

                // All parameters are built before the context opens, so input errors surface
                // before any connection is made.
                using (ELRALINEntities context = new ELRALINEntities())
                {
                    using (transaction = context.Database.BeginTransaction())
                    {
                        try
                        {
                            // Commit runs only after the procedure returns without throwing.
                            BaseDataAccess.Update(context, "usp_InsertSchoolUser", parameters);
                            transaction.Commit();
                        }
                        catch
                        {
                            // Rolls back, then clears the variable so the outer catch does not
                            // roll back a second time; throw keeps the original exception.
                            transaction.Rollback();
                            transaction = null;
                            throw;
                        }
                    }
                }
            }
            catch
            {
                // Reached also for failures outside the inner try; it rolls back only while a
                // transaction is still assigned.
                if (transaction != null)
                {
                    transaction.Rollback();
                }

                throw;
            }
            finally
            {
                // Runs on success and failure alike, releasing the roles table.
                rolesDataTable.Dispose();
            }
        }

        /// <summary>
        /// Updates existing user.
        /// Method uses stored procedure dbo.usp_UpdateSchoolUser.
        /// </summary>
        /// <param name="schoolUser">school user details</param>
        /// <param name="schoolId">user school id</param>
        public static void EditSchoolUser(Model.SchoolUser schoolUser, int schoolId)
        {
            // Guard before schoolUser's properties are read.
            if (schoolUser == null)
            {
                throw new ArgumentNullException("schoolUser");
            }

            System.Data.Entity.DbContextTransaction transaction = null;
            DataTable rolesDataTable = null;
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();

                parameters.Add(new SqlParameter("@SchoolId", schoolId));
                // Unlike AddSchoolUser, edit also sends UserName and Email, each sized to 512.
                parameters.Add(new SqlParameter("@UserId", schoolUser.UserId) { SqlDbType = SqlDbType.UniqueIdentifier });
                parameters.Add(new SqlParameter("@UserName", schoolUser.UserName) { SqlDbType = SqlDbType.NVarChar, Size = 512 });
                parameters.Add(new SqlParameter("@Email", schoolUser.Email) { SqlDbType = SqlDbType.NVarChar, Size = 512 });

                rolesDataTable = new DataTable("Roles") { Locale = CultureInfo.InvariantCulture };
                rolesDataTable.Columns.Add("ID", typeof(int));
                // Builds the same ListInt-shaped role table as AddSchoolUser, one row per selected
                // role.
                foreach (int roleId in schoolUser.SelectedRoles)
                {
                    rolesDataTable.Rows.Add(roleId);
                }

                parameters.Add(new SqlParameter("@RoleId", rolesDataTable)
                {
                    TypeName = "dbo.ListInt",
                    SqlDbType = System.Data.SqlDbType.Structured
                });

                // Unlike AddSchoolUser, names are sent untrimmed.
                parameters.Add(new SqlParameter("@Forename", schoolUser.Forename) { SqlDbType = SqlDbType.NVarChar, Size = 255 });
                parameters.Add(new SqlParameter("@SurName", schoolUser.Surname) { SqlDbType = SqlDbType.NVarChar, Size = 255 });
                // With a null hash the parameter is left out entirely rather than sent as DBNull.
                if (schoolUser.PasswordHash != null)
                {
                    parameters.Add(new SqlParameter("@PasswordHash", schoolUser.PasswordHash) { SqlDbType = SqlDbType.NVarChar, Size = 256 });
                }

                using (ELRALINEntities context = new ELRALINEntities())
                {
                    using (transaction = context.Database.BeginTransaction())
                    {
                        // Same commit-or-rollback sequence as AddSchoolUser, with the inner catch
                        // clearing transaction after its rollback.
                        try
                        {
                            BaseDataAccess.Update(context, "usp_UpdateSchoolUser", parameters);
                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            transaction = null;
                            throw;
                        }
                    }
                }
            }
            catch
            {
                if (transaction != null)
                {
                    transaction.Rollback();
                }

                throw;
            }
            finally
            {
                // Disposes the role table whether the update succeeded or threw.
                rolesDataTable.Dispose();
            }
        }

        /// <summary>
        /// Deactivates one or more users.
        /// Method uses stored procedure dbo.usp_DeactivateSelectedUsers.
        /// </summary>
        /// <param name="userIds">user ids seperated by comma</param>
        public static void DeactivateUsers(string userIds)
        {
            using (ELRALINEntities context = new ELRALINEntities())
            {
                // The id string goes to the procedure unchanged; nothing is returned.
                List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@UserIds", userIds) };
                BaseDataAccess.Update(context, "usp_DeactivateSelectedUsers", parameters);
            }
        }

        /// <summary>
        /// Activates one or more users.
        /// Method uses stored procedure dbo.usp_ActivateSelectedUsers.
        /// </summary>
        /// <param name="userIds">user ids seperated by comma</param>
        /// <param name="newPasswords">updated passwords</param>
        public static void ActivateUsers(string userIds, string newPasswords)
        {
            using (ELRALINEntities context = new ELRALINEntities())
            {
                // Same two-string shape as UnlockUsers: ids and new passwords are passed as-is.
                List<SqlParameter> parameters = new List<SqlParameter>
                {
                    new SqlParameter("@UserIds", userIds),
                    new SqlParameter("@newPasswords", newPasswords)
                };

                BaseDataAccess.Update(context, "usp_ActivateSelectedUsers", parameters);
            }
        }

        /// <summary>
        /// Activates selected users but disables email.
        /// Method uses stored procedure dbo.usp_ActivateSelectedUsersEmailDisabled.
        /// </summary>
        /// <param name="userIds">user ids seperated by comma</param>
        public static void ActivateUsersEmailDisabled(string userIds)
        {
            using (ELRALINEntities context = new ELRALINEntities())
            {
                // Takes only ids, with no password string, unlike ActivateUsers.
                List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@UserIds", userIds) };
                BaseDataAccess.Update(context, "usp_ActivateSelectedUsersEmailDisabled", parameters);
            }
        }

        /// <summary>
        /// Unlock selected users but disables email.
        /// Method uses stored procedure dbo.usp_UnlockSelectedUsersEmailDisabled.
        /// </summary>
        /// <param name="userIds">user ids seperated by comma</param>
        public static void UnlockSelectedUsersEmailDisabled(string userIds)
        {
            using (ELRALINEntities context = new ELRALINEntities())
            {
                // Takes only ids, with no password string, unlike UnlockUsers.
                List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@UserIds", userIds) };
                BaseDataAccess.Update(context, "usp_UnlockSelectedUsersEmailDisabled", parameters);
            }
        }
    }
}
