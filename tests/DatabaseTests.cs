using System;
using System.Collections.Generic;
using System.Linq;
using ELRALIN.Business;
using ELRALIN.Global;
using ELRALIN.Logging;
using ELRALIN.Model;
using ELRALIN.Resources;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// Log on, roles, logging and the stand-in's parameter paths through the business layer as the programs call it,
    /// against PostgreSQL behind the SQL Server stand-in.
    /// </summary>
    [Collection("Database")]
    public class DatabaseTests
    {
        private const string SuperUser = "superuser";
        private const string FirstPassword = "Welcome@123";

        /// <summary>Signs in as the web application's AccountHelper does; returns the errors.</summary>
        private static List<string> SignIn(string userName, string password)
        {
            var validation = new Validation();
            UserDetail user = Accounts.GetUserDetailsByUserName(validation, userName);
            Assert.NotNull(user);
            Accounts.ValidateLogOn(validation, user, userName, password);
            return validation.Messages;
        }

        /// <summary>Adds a user of school 1 as the user management screen does.</summary>
        private static Guid AddUser(string userName, params int[] roles)
        {
            var validation = new Validation();
            var user = new Model.SchoolUser { UserName = userName, Password = "Abcdef1@", Email = userName + "@elralin.local", Forename = "Db", Surname = userName, SelectedRoles = roles };
            Guid superUserId = Accounts.GetUserDetailsByUserName(null, SuperUser).UserGuid;
            Business.SchoolUser.AddSchoolUser(validation, user, 1, SuperUser, superUserId, ELRALINRole.SuperUser, false);
            Assert.Empty(validation.Errors);
            return user.UserId;
        }

        [Fact]
        public void SeededSuperUserSignsInWithItsFirstPasswordOnlyAndHasTheSuperUserRole()
        {
            UserDetail user = Accounts.GetUserDetailsByUserName(new Validation(), SuperUser);
            Assert.True(user.IsFirstTimeLogOn);
            Assert.Null(user.SchoolId);

            Assert.Equal(new[] { Resource.IncorrectUserNamePassword }, SignIn(SuperUser, "Welcome@124"));
            Assert.Empty(SignIn(SuperUser, FirstPassword));
            Assert.Equal(0, Accounts.GetUserDetailsByUserName(null, SuperUser).FailedPasswordAttemptCount);
            Assert.Equal(new[] { ELRALINRole.SuperUser }, Accounts.RetrieveUserRoles(user.UserGuid).ToArray());
        }

        [Fact]
        public void UnknownUserNameIsRefusedAndLogged()
        {
            var validation = new Validation();
            Assert.Null(Accounts.GetUserDetailsByUserName(validation, "nosuchdbuser"));
            Assert.Equal(new[] { Resource.IncorrectUserNamePassword }, validation.Messages);
            Assert.Equal("1", DatabaseFixture.Sql("select count(*) from InformationLogs where Message like '%nosuchdbuser%'"));
        }

        [Fact]
        public void UserIsLockedOutAfterTheConfiguredFailuresEvenWithTheRightPassword()
        {
            AddUser("dblocked01", (int)ELRALINRole.ExamOfficer);

            Assert.Equal(new[] { Resource.IncorrectUserNamePassword }, SignIn("dblocked01", "Wrong1@a"));
            Assert.Equal(new[] { Resource.IncorrectUserNamePassword2 }, SignIn("dblocked01", "Wrong1@a"));
            SignIn("dblocked01", "Wrong1@a");
            SignIn("dblocked01", "Wrong1@a");
            Assert.Equal(new[] { Resource.TemporaryLock }, SignIn("dblocked01", "Wrong1@a"));

            Assert.True(Accounts.GetUserDetailsByUserName(null, "dblocked01").IsLockedOut);
            Assert.Equal(new[] { Resource.TemporaryLock }, SignIn("dblocked01", "Abcdef1@"));
        }

        [Fact]
        public void LoggerWritesTheInformationRow()
        {
            Guid userId = Guid.NewGuid();
            Logger.LogInformation(ScreenType.Login, "db test information", 1, userId, ELRALINRole.ExamOfficer);

            Assert.Equal(
                string.Format("{0}|1|{1}|3|f|INFO", (int)ScreenType.Login, userId),
                DatabaseFixture.Sql("select ScreenMasterId, ELRALINSchoolId, UserId, RoleType, IsVisibleToAll, LogType from InformationLogs where Message = 'db test information'"));
        }

        [Fact]
        public void TableValuedRolesArriveAndTheGridTotalComesBackAsOutput()
        {
            Guid userId = AddUser("dbgrid01", (int)ELRALINRole.SchoolAdministrator, (int)ELRALINRole.ExamOfficer);
            AddUser("dbgrid02", (int)ELRALINRole.ExamOfficer);
            Assert.Equal(new[] { ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer }, Accounts.RetrieveUserRoles(userId).ToArray());

            var grid = new SmartGridProperties { Page = 1, PageSize = 1, Filter = new GridFilter { Field = "UserName", Operator = "startswith", Value = "dbgrid" } };
            SmartGridResult<Model.SchoolUser> result = Business.SchoolUser.GetSchoolUserList(1, (int)ELRALINRole.SchoolAdministrator, grid);

            Assert.Equal(2, result.TotalRecords);
            Assert.Equal("dbgrid01", Assert.Single(result.SmartGridData).UserName);
        }
    }
}
